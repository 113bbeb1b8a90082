/*
 * When enabled, plays the configured SpriteAnimator animation from startFrame, or from a random
 * frame in the range 0 to totalFrames - 1.
 */
using UnityEngine;

public class CustomFrameStartSpriteSheet : MonoBehaviour
{	
	public SpriteAnimator spriteAnimator;
	public int animationId;
	public int startFrame;
	public int totalFrames;

	public bool randomStart;

	void OnEnable () 
	{
		int actualFrameStar = startFrame;
		if(randomStart)
		{
			actualFrameStar = Random.Range(0, totalFrames);
		}

		spriteAnimator.Play(animationId, true, actualFrameStar);
	}
}
