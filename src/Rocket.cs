/*
 * A rocket pickup. It shows an area-specific model only when PowerupManager allows it and the
 * character is not on an animal; otherwise it leaves the spawn list. When picked, it starts its
 * animation, puts the character in the Rocket state and hooks a per-frame update. That update
 * carries the rocket along with the character until the rocket reaches the top of the camera, then
 * restores the Normal state.
 */
using UnityEngine;

public class Rocket : Pickup
{
	public Animator _animator;
	
	public ParticleSystem ps1, ps2, ps3;

	public Transform rocketTransform;
	public GameObject jungleRocket, beachRocket;
	
	public AudioClip rocketSound;

	protected override void onAwake() 
	{
		// The particle renderers are put on the Foreground layer with order 1.
		ps1.GetComponent<Renderer>().sortingLayerName = "Foreground";
		ps2.GetComponent<Renderer>().sortingLayerName = "Foreground";
		ps3.GetComponent<Renderer>().sortingLayerName = "Foreground";
		
		ps1.GetComponent<Renderer>().sortingOrder = 1;
		ps2.GetComponent<Renderer>().sortingOrder = 1;
		ps3.GetComponent<Renderer>().sortingOrder = 1;
	}

	public override void reset() 
	{
		// Both models are hidden before the base reset, so onInit decides which one to show.
		jungleRocket.SetActive(false);
		beachRocket.SetActive(false);
		
		base.reset();
	}

	public override void onInit() 
	{
		base.onInit();

		if (Singleton<PowerupManager>.Instance.canShowRocket() &&
		    !Singleton<GameLogic>.Instance.mainChar.isOnAnimal())
		{
            switch (Singleton<GameLogic>.Instance.activeArea.type)
            {
                case eArea.BEACH:
                    jungleRocket.SetActive(true);
                    break;
                case eArea.JUNGLE:
                    beachRocket.SetActive(true);
                    break;
            }
        }
		else
		{
			// not possible to spawn the rocket if the area doesn't match
			Singleton<SpawnManager>.Instance.removeFromList(this);
		}
	}

	protected override void onPick()
	{
		if (_mainChar.isAlive())
		{
			if (!_mainChar.isOnCheeta() && !_mainChar.isOnAnimal())
			{
				// Picking the rocket up while dead, on the cheeta or on an animal has no effect.
				_animator.SetTrigger(GameLogic.ActionHash);

				// The rocket is hooked into GameLogic.onUpdate here and unhooked either on
				// reaching the top or in onStore.
				GameLogic.onUpdate += updateRocket;
				_mainChar.hideNormalGorilla();
				_mainChar.setPlayerState(MainCharacter.PlayerState.Rocket);
				
				Singleton<SoundManager>.Instance.playSound(rocketSound,true);

                // achievement
                GameStats.addValue(Stats.GRABBED_ROCKETS, 1);
            }
		}
	}

	public override void objectUpdate() 
	{
		if( !checkUpdate() )
		{
			return;
		}
	}

	private void updateRocket()
	{
		// The rocket moves horizontally at the character's speed, so it stays with the character
		// while the animation carries rocketTransform upward.
		_position.x += _mainChar.horizontalVelocity * Globals.customDt;
		_cachedTransform.position = _position;
				
		float yMax = Singleton<BKCamera>.Instance.cameraBounds.max.y;

		// Flight ends the first frame the animated rocketTransform reaches the top of the camera
		// bounds.
		if( rocketTransform.position.y >= yMax)
		{
			Singleton<ObjectManager>.Instance.setGlow(rocketTransform.position);

			GameLogic.onUpdate -= updateRocket;
			_mainChar.setPlayerState(MainCharacter.PlayerState.Normal);
		}
	}

	public override void onStore()
	{
		base.onStore();
				
		// Unhooking here stops a pooled rocket from updating after it is stored. Removing a
		// handler that was never added does nothing.
		GameLogic.onUpdate -= updateRocket;
	}
}
