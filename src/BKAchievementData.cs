/*
 * Holds one achievement's service id, type and step counts. It starts at 0 of 100 steps as an
 * unlockable, and progress is read and written through completedSteps.
 */
using UnityEngine;

public class BKAchievementData
{

	public string id;
	public double completedSteps;
	public double numberOfSteps;
	public BKAchievementType type;

	public BKAchievementData()
	{
		this.id = null;
		this.completedSteps = 0;
		this.numberOfSteps = 100;
		this.type = BKAchievementType.UNLOCKABLE;
	}

    public double getProgress()
    {
        return this.completedSteps;
    }

    public void setProgress(double value)
    {
        this.completedSteps = value;
    }

}
