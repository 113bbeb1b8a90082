using System;
using UnityEngine;

/// <summary>
/// Throws the reward of the mission at position index when enabled. Start times are spread over one
/// third of a second.
/// </summary>
public class ThrowObject : MonoBehaviour
{
	public int index;

	public void OnEnable()
	{
		Mission mission = MissionManager.getCurrentMissions(false)[index];
		int num = mission._rewardValue;
		if (mission._heartType)
		{
			int num2 = 1;
			float num3 = 0f;
			// One heart is thrown for each point of reward, so the number of throws grows with the
			// value.
			for (int i = 0; i < mission._rewardValue; i++)
			{
				System.Random random = ThreadSafeRandom.ThisThreadsRandom;
				Singleton<GuiFunctionality>.Instance.getBananaThrower().throwHeart(base.gameObject, num2, (float)random.Next(8, 15) / 100f, num3);
				num3 += 0.33333334f / (float)mission._rewardValue;
			}
		}
		else
		{
			float num4 = 10f;
			// Bananas always come in 10 throws of reward/10 each, using integer division. For
			// example, a reward of 95 throws only 90.
			int num5 = num / (int)num4;
			float num6 = 0f;
			for (int j = 0; j < num4; j++)
			{
				System.Random random2 = ThreadSafeRandom.ThisThreadsRandom;
				Singleton<GuiFunctionality>.Instance.getBananaThrower().throwBanana(base.gameObject, num5, (float)random2.Next(8, 15) / 100f, num6);
				num6 += 0.33333334f / (float)num4;
			}
		}
	}
}
