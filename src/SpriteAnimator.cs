/*
 * Plays frame-by-frame sprite animations on a SpriteRenderer. Frames advance only when GameLogic
 * raises onUpdateAnimations, not in Unity's own Update. In local mode, time accumulates from
 * Globals.customDt. In globalSync mode, the animator follows GameLogic's shared timer and frame
 * and writes its frame back, so that synced animators stay in step. Play, ForcePlay and PlayFrame
 * choose what is shown, and NextFrame either loops or stops at the last frame.
 */
using System;
using UnityEngine;

public class SpriteAnimator : MonoBehaviour {
	
	[Serializable]
	public class Animation
	{
		public Sprite[] frames;
		public float fps = 60;
	}
	
	public SpriteRenderer spriteRenderer;
	public Animation[] animations;
	public bool globalSync;


	private float _frameDelay;
	private float _frameTimer;
	private Sprite _startFrameSprite;
	
	public bool playing { get; private set; }
	public Animation currentAnimation { get; private set; }
	public int currentAnimationId { get; private set; }
	public int currentFrame { get; private set; }
	public bool loop { get; private set; }

	public int startWithAnimation = -1;
	public bool loopStartAnimation = true;
	
	private void Awake ()
	{
		if(!spriteRenderer)
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
		
		// Remembering the sprite set in the editor lets OnEnable restore it when there is no start
		// animation.
		_startFrameSprite = spriteRenderer.sprite;
		
		// The subscription lasts until OnDestroy, so disabled instances still receive calls; they
		// simply return early because OnDisable clears playing.
		GameLogic.onUpdateAnimations += updateAnimation;
	}

	private void OnEnable()
	{
		if(startWithAnimation >= 0)
		{
			Play(startWithAnimation, loopStartAnimation);
		}
		else
		{
			spriteRenderer.sprite = _startFrameSprite;	
		}
	}

	void OnDisable()
	{
		playing = false;
		currentAnimation = null;
		currentAnimationId = -1;
	}
	
	private void OnDestroy()
	{
		GameLogic.onUpdateAnimations -= updateAnimation;
	}
	
	public void Play(int animId, bool loop = true, int startFrame = 0)
	{
		if(animId >= animations.Length)
		{
			Debug.Log("Trying to play a unexisting animation, number "+animId+", name "+gameObject.name);
		}
		var animation = animations[animId];
		// Calling Play again with the animation that is already running does not restart it; use
		// ForcePlay to restart.
		if (!playing || animation != currentAnimation)
			internalPlay(animId, loop, startFrame);
	}

	public void ForcePlay(int animId, bool loop = true, int startFrame = 0)
	{
		if(animId >= animations.Length)
		{
			Debug.Log("Trying to play a unexisting animation, number "+animId+", name "+gameObject.name);
		}
		internalPlay(animId, loop, startFrame);
	}

	private void internalPlay(int animId, bool loop = true, int startFrame = 0)
	{
		var animation = animations[animId];
		this.loop = loop;
			
		currentAnimation = animation;
		currentAnimationId = animId;
		playing = true;
		// In synced mode, startFrame is ignored and the shared frame is wrapped into this
		// animation's length; for example, global frame 7 with 4 frames gives frame 3.
		currentFrame = globalSync ? Singleton<GameLogic>.Instance.globalFrame % animation.frames.Length : startFrame;
		spriteRenderer.sprite = animation.frames[currentFrame];
		// For example, fps 20 gives a delay of 0.05 seconds per frame.
		_frameDelay = 1.0f / animation.fps;
		_frameTimer = globalSync ? Singleton<GameLogic>.Instance.globalTimer : 0;
	}

	public void PlayFrame(int animId, int frame)
	{
		var animation = animations[animId];
		
		currentAnimation = animation;
		currentAnimationId = animId;
		// The frame shown here stays fixed because updateAnimation returns early while playing is
		// false.
		playing = false;
		currentFrame = frame;
		spriteRenderer.sprite = animation.frames[currentFrame];
	}

	public void PlayFrameByPos(int animId, float animPos)
	{
		var animation = animations[animId];
		// Maps a position from 0 to 1 across the frames; with 8 frames, 0.5 gives frame 4, and 1.0
		// gives 8, which is clamped to 7.
		int frame = (int)(animPos * animation.frames.Length);
		frame = Mathf.Clamp(frame, 0, animation.frames.Length-1);
		PlayFrame(animId, frame); 
	}

	public void updateAnimation()
	{	if(!playing)
			return;
		if(globalSync)
		{
			// Synced mode advances at most one frame per call, however much time has passed.
			if(Singleton<GameLogic>.Instance.globalTimer > _frameTimer + _frameDelay)
			{
				_frameTimer = Singleton<GameLogic>.Instance.globalTimer;
				NextFrame (currentAnimation);
				spriteRenderer.sprite = currentAnimation.frames[currentFrame];
				Singleton<GameLogic>.Instance.globalFrame = currentFrame;
			}
		}
		else
		{
			_frameTimer += Globals.customDt;
			
			// Local mode catches up on every frame that is due. For example, with a delay of 0.05
			// and an accumulated 0.12, it advances two frames and carries 0.02 over.
			while(_frameTimer >= _frameDelay)
			{
				_frameTimer -= _frameDelay;
				NextFrame (currentAnimation);
				
				spriteRenderer.sprite = currentAnimation.frames[currentFrame];
			}
		}
	}

	public bool IsPlaying(int animId)
	{
		// This stays true after a non-looping animation has finished, because only playing is
		// cleared then; only OnDisable clears currentAnimation.
		return currentAnimation != null && currentAnimationId == animId;
	}

	private void NextFrame (Animation animation)
	{
		currentFrame++;
		
		if(currentFrame >= animation.frames.Length)
		{
			if(loop)
			{
				currentFrame = 0;
			}
			else
			{
				currentFrame = animation.frames.Length-1;
				playing = false;
			}
		}
		
	}
	
	public int GetFacing()
	{
		// Mathf.Sign returns 1 for a scale of 0, so a zero scale counts as facing right.
		return (int)Mathf.Sign(spriteRenderer.transform.localScale.x);
	}
	
	public void FlipTo(float dir) {
		if(dir < 0)	
			spriteRenderer.transform.localScale = new Vector3(-1,1,1);
		else
			spriteRenderer.transform.localScale = new Vector3(1,1,1);
	}

	public void FlipTo(Vector3 position) {
		// Faces left only when the target is strictly left of this object; a target at the same x
		// faces right.
		float direction = position.x - transform.position.x;
		if(direction < 0)	
			spriteRenderer.transform.localScale = new Vector3(-1,1,1);
		else
			spriteRenderer.transform.localScale = new Vector3(1,1,1);
	}
}
