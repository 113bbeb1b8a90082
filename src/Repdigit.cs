/*
 * Completes when a profile distanceTotal event carries an increaseOrSetValue made of two or more
 * identical digits, such as 44 or 777; the total argument is ignored.
 */
using UnityEngine;

public class Repdigit : BKAchievement
{

	public Repdigit(string outerID) : base(outerID, 1.0)
	{
	}

	private void checkAchievement(ProfileData type, int total, int increaseOrSetValue)
	{
		// Single-digit values are skipped. For 333 every digit matches the first, so the
		// achievement completes; for 334 it does not.
		if (increaseOrSetValue > 9)
		{
			char[] chars = increaseOrSetValue.ToString().ToCharArray();
			char firstChar = chars[0];
			bool foundOtherDigit = false;
			// The flag turns true on a mismatch; for 121, the 2 sets it and stops the loop.
			for (int i = 0; !foundOtherDigit && i < chars.Length; i++)
			{
				char currentChar = chars[i];
				if (firstChar != currentChar)
				{
					foundOtherDigit = true;
				}
			}

			if (!foundOtherDigit)
            {
				completeAchievement();
            }
		}
	}

	public override void registerEvents()
	{
		ProfileManager.registerEvent(ProfileData.distanceTotal, checkAchievement);
	}

	public override void unregisterEvents()
	{
		ProfileManager.unregisterEvent(ProfileData.distanceTotal, checkAchievement);
	}
}
