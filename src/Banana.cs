/*
 * A collectible banana. Each reset shows either the golden or the normal model, depending on the
 * power-up multiplier. While the magnet is active and the character is not on the rocket, the
 * banana homes in once it is within range. Rainbow bananas can start hidden and already consumed.
 * When picked, a rainbow banana bursts into ten bananas and a normal one gives one.
 */
using System;
using UnityEngine;

public class Banana : Pickup
{
	private const int COLORED_BANANA_NUMBER = 10;
	private const float MAGNET_DISTANCE = 1.8f;

	public AudioClip goldenBananaSound;

	Vector2 _velocity;
	
	bool _magnetized;
	public bool isRainbow;
    
    public GameObject normalModel;
    public GameObject goldenModel;

	public override void reset() 
	{
        // The golden model is used only when it exists and the multiplier is above 1.
        // spriteRenderer is swapped before base.reset runs, so the base re-enables the renderer of
        // whichever model is showing.
        if (goldenModel != null && Singleton<PowerupManager>.Instance.getPowerUpBananaMultiplier() > 1)
        {
            goldenModel.SetActive(true);
            normalModel.SetActive(false);

            spriteRenderer = goldenModel.GetComponent<SpriteRenderer>();
        }
        else
        {
            if (goldenModel != null)
            {
                goldenModel.SetActive(false);
            }

            normalModel.SetActive(true);

            spriteRenderer = normalModel.GetComponent<SpriteRenderer>();
        }
        
        base.reset();
		spriteRenderer.enabled = true;
    }

	public override void onInit() 
	{
		base.onInit();
		
		_velocity = new Vector2(0.0f, 0.0f);
		_magnetized = false;
		
		// Setting _picked makes checkPick ignore this banana until the next onInit, so a hidden
		// rainbow banana can never be collected.
		if (isRainbow && !Singleton<PowerupManager>.Instance.canShowRainbowBanana())
		{
			spriteRenderer.enabled = false;
			_picked = true;
		}
	}

	public override void objectUpdate() 
	{
		if( !checkUpdate() )
		{
			return;
		}
		
		if( _mainChar.isMagnetActive() && !_mainChar.isOnRocket() )
		{
			float customDeltaTime = Globals.customDt;
			
			Vector2 mainCharacterPos = _mainChar.getPosition();
			Vector2 direction = mainCharacterPos - _position;
			direction.y += Constants.GORRILA_CENTER_HEIGHT;
			direction.Normalize();
			
			float diffX = mainCharacterPos.x - _position.x;
			float diffY = mainCharacterPos.y - _position.y;
			// The squared distance is compared against 1.81 squared, which avoids a square root.
			float magnetDistance = 1.81f;
			
			// Once magnetized, the banana keeps homing even if the character moves out of range.
			if( _magnetized || diffX*diffX + diffY*diffY < magnetDistance * magnetDistance )
			{
				if (_mainChar.isOnTurtle()) 
				{
					// On the turtle the pull speed is 14 * 2 * 1.2 = 33.6, and otherwise 7 * 2 *
					// 1.2 = 16.8. The character's desired velocity is added to x so the banana can
					// catch up.
					_velocity = direction * 14f * 2f * 1.2f;
					_velocity.x += _mainChar.getDesiredVelocity();
				} 
				else 
				{
					_velocity = direction * 7f * 2f * 1.2f;
					_velocity.x += _mainChar.getDesiredVelocity();
				}

                if (!_mainChar.isAlive())
                {
                    _velocity.Set(0f, 0f);
                }

				_magnetized = true;
			}

			// The banana only moves while the magnet branch runs, so without a magnet it stays
			// where it spawned.
			_position += _velocity * customDeltaTime;
			_cachedTransform.position = _position;
		}
	}

	/// <summary>
	/// checkPick has already set _picked, so returning early here leaves the banana visible but it
	/// will not be picked again until re-initialised.
	/// </summary>
	protected override void onPick()
	{
		// don't collect when on the rocket
		if (Singleton<GameLogic>.Instance.mainChar.isOnRocket())
		{
			return;
		}
		
		// don't collect when on the cheeta
		if( Singleton<GameLogic>.Instance.mainChar.isOnCheeta() )
		{
			return;
		}
		
		if (isRainbow)
		{
			for( int i = 0; i < COLORED_BANANA_NUMBER; i+=1 )
			{
				float xValue = UnityEngine.Random.Range(-1.0f,1.0f);
				float yValue = UnityEngine.Random.Range(-1.0f,1.0f);
				
				// Ten bananas worth 3 each make a rainbow pickup worth 30 in total.
				Singleton<ObjectManager>.Instance.onPickBanana( _cachedTransform.position + new Vector3(xValue,yValue,0),  3, true);
			}

            // achievement and quests
            GameStats.addValue(Stats.GRABBED_RAINBOW_BANANAS, 1);
            if (Singleton<GameLogic>.Instance.currentAreaType == eArea.UNDERWATER) 
			{
                GameStats.addValue(Stats.GRABBED_RAINBOW_BANANAS_UNDERWATER, 1);
            }
			
			Singleton<SoundManager>.Instance.playSound(goldenBananaSound);
		}
		else
		{
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.PickBanana);
			Singleton<ObjectManager>.Instance.onPickBanana( _cachedTransform.position, 1, true);
		}
		spriteRenderer.enabled = false;		
	}
}
