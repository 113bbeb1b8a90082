using UnityEngine;

/// <summary>
/// The underwater area: the crocodile chases the swimmer only here, a sign marks where it waits,
/// and the end of a turtle ride clears the enemies on screen.
/// </summary>
public class UnderWater : Area
{
	public delegate void simpleDelegate();
	public static event simpleDelegate onTurtleEnd;

	public GameObject crocodile;
	public GameObject crocodileSign;
	public AudioClip _electrocution;
	public AudioClip _pickingUpTurtle;

	[HideInInspector]
	public int streamCounter;

	public override void setAreaActive(bool active)
	{
		base.setAreaActive(active);
		streamCounter = 0;
		crocodile.SetActive(active);
		crocodile.GetComponent<WaterCrocodile>().setVisible(active);
	}

	public void setCrocodileSignPosition(Vector2 position)
	{
		crocodileSign.transform.position = position;
	}

	public void endTurtle()
	{
		if (onTurtleEnd != null)
			onTurtleEnd();
	}
}
