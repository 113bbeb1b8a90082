/*
 * On enable, animates the reward of the mission at this index. A heart reward throws one heart per
 * reward point; a banana reward is split across ten throws. Start delays are spread evenly over a
 * third of a second, and each throw gets a random value from 0.08 to 0.14.
 */
using System;
using UnityEngine;

public class ThrowObject : MonoBehaviour
{
	public int index;

	public void OnEnable()
	{
		Mission mission = MissionManager.getCurrentMissions(false)[index];
		int reward = mission._rewardValue;
		if (mission._heartType)
		{
			int heartsPerThrow = 1;
			float delay = 0f;
			for (int i = 0; i < mission._rewardValue; i++)
			{
				Singleton<GuiFunctionality>.Instance.getBananaThrower().throwHeart(gameObject, heartsPerThrow, ThreadSafeRandom.ThisThreadsRandom.Next(8, 15) / 100f, delay);
				delay += 1f / 3f / mission._rewardValue;
			}
		}
		else
		{
			int throws = 10;
			// Integer division drops the remainder: a reward of 25 gives 2 per throw, 20 in total.
			int bananasPerThrow = reward / throws;
			float delay = 0f;
			for (int j = 0; j < throws; j++)
			{
				Singleton<GuiFunctionality>.Instance.getBananaThrower().throwBanana(gameObject, bananasPerThrow, ThreadSafeRandom.ThisThreadsRandom.Next(8, 15) / 100f, delay);
				delay += 1f / 3f / throws;
			}
		}
	}
}
