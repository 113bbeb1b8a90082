/*
 * Moves an underwater crocodile that chases the main character. Each game update it eases its
 * horizontal velocity toward a target from setVelocity, lerps its height toward the character's,
 * and plays bite, attack and final-attack animations. setVelocity adds catch-up speed when it is
 * far left of the camera centre and clamps it just behind the character. checkFinalAttack starts
 * the killing bite when the two overlap. reset, run from OnEnable, caches the character before
 * updates start.
 */
using UnityEngine;

public class WaterCrocodile : Singleton<WaterCrocodile> {
	public Animator animator;

	private bool _visible;
	private Vector2 _position;
	private Vector2 _velocity;
	private float _desiredVelocity;
	private float _timeToAttackTheAir;
	private const float TIME_FOR_BITING = 15f;
	private const float ATTACK_ANIM_LENGTH = 1f;
	private bool _attacking;
	private Vector3 _headPosition = new Vector3(0f, 0f);
	private float _attackingTimer;
	
	private bool _finalAttacking;
	private bool _canDistanceAttackAgain;
	private bool _onScreenMode;
	
	private const float CROCODILE_OFFSCREEN_ACCELERATION = 0.9f;
	private const float CROCODILE_GORILA_MARGIN = 0.6f;
	private const float CROCODILE_ONSCREEN_ACCELERATION = 0.048f;
	
	private bool _boosted;
	private MainCharacter _mainChar = null;
	private float _ignoreHitTimer = 0f;
	
	private int SwimTriggerHash;
	private int BiteTriggerHash;
	private int AttackTriggerHash;

	private bool _enteredDangerZone;

	protected override void onAwake(){
		SwimTriggerHash = Animator.StringToHash("SwimTrigger");
		BiteTriggerHash = Animator.StringToHash("BiteTrigger");
		AttackTriggerHash = Animator.StringToHash("AttackTrigger");
	}

	void OnEnable(){
		reset();
		GameLogic.onGameUpdate += updateWaterCrocodile;
	}

	void OnDisable(){
		GameLogic.onGameUpdate -= updateWaterCrocodile;
	}

	public void reset(){
		_mainChar = Singleton<GameLogic>.Instance.mainChar;
		_velocity.Set(0f, 0f);
		_visible = false;
		// Starts 5 units left of the camera centre, the boundary at which setVelocity counts it as
		// on screen.
		_position.Set(Singleton<BKCamera>.Instance.cameraCenterX - 5f, 0f);
		transform.position = _position;
		setVelocity(0f);
		_desiredVelocity = 0f;
		_timeToAttackTheAir = TIME_FOR_BITING;
		_attacking = false;

		_finalAttacking = false;
		_canDistanceAttackAgain = false;
		_onScreenMode = false;
		_boosted = false;
		_enteredDangerZone = false;
	}

	public void setVisible(bool visible){
		_visible = visible;
		if(!_visible){ animator.SetTrigger(SwimTriggerHash); }
	}

	public void updateWaterCrocodile(){
		float dt = Globals.customDt;
		
		// _attackingTimer keeps counting between attacks; each attack method resets it to 0.
		_attackingTimer += dt;
		_ignoreHitTimer -= dt;

		updateDesiredVelocity(dt);
		checkFinalAttack();
		
		// Since reset sets this to TIME_FOR_BITING, the first update bites at once, then again
		// every 15 seconds whenever no attack is running.
		_timeToAttackTheAir += dt;
		if(_timeToAttackTheAir >= TIME_FOR_BITING && !_attacking){
			_timeToAttackTheAir = 0f;
			bites();
		}
		
		// Negative distance means the crocodile is behind the character.
		float distance = _position.x - _mainChar.getPosition().x;
		float diff = _desiredVelocity - _velocity.x;
		
		// The first update on a stream plays an attack. Then, between 0.16 and 0.66 s into it,
		// velocity is snapped: 0.8 to 1.4 units behind runs 1.2 slower than the character, farther
		// behind matches its speed.
		if(_mainChar.isOnStream()){
			if(!_boosted){
				attack();
				_boosted = true;
			}
			else{
				if(_attackingTimer >= 0.16f && _attackingTimer < 0.66f){
					if(distance > -1.4f && distance < -0.8f){
						_velocity.x = _mainChar.horizontalVelocity - 1.2f;
					}
					else if(distance < -1.4f){
						_velocity.x = _mainChar.horizontalVelocity;
					}
				}
			}
		}
		else{
			_boosted = false;
		}
		
		
		
		// The position only advances while the crocodile is less than 2 units ahead of the
		// character.
		if(distance < 2f){
			_position += _velocity * dt;
		}
		
		// The danger zone is anything closer than 0.6 behind the character; dropping back out of
		// it after entering counts one escape.
		if(distance < -CROCODILE_GORILA_MARGIN){
			if(_enteredDangerZone){
				_enteredDangerZone = false;
				GameStats.addValue(Stats.ESCAPED_CROC_DANGER_ZONE, 1);
			}
		}
		else{
			if(!_enteredDangerZone){
				_enteredDangerZone = true;
			}
		}

		// Eases toward the target at 3 per second, or 18 when boosted. With a gap of 1 and dt
		// 1/60, that adds 0.05, or 0.3 when boosted. Gaps under 0.002 snap directly.
		if(Mathf.Abs(diff) < 0.002f){
			_velocity.x = _desiredVelocity;
		}
		else{
			if(!_boosted){
				_velocity.x += diff * 3f * dt;
			}
			else{
				_velocity.x += diff * 18f * dt;
			}
		}
		
		float desiredY = _mainChar.getPosition().y;
		// A vertical gap above 2.4 triggers one snap; coming back within 2.4 rearms it.
		if(Mathf.Abs(desiredY - _position.y) > 2.4f){
			if(!_attacking && _canDistanceAttackAgain){
				attack();
				GameStats.addValue(Stats.CROCK_UNDERWATER_SNAPS, 1);
				_canDistanceAttackAgain = false;
			}
		}
		else{
			_canDistanceAttackAgain = true;
		}
		
		// Vertical follow rate rises with metres travelled. An ongoing attack lowers it to 0.005,
		// and a final attack overrides both with 0.25.
		float meters = GameStats.getMeters();
		float speed = 0.01f;
		if(meters >= 1601f){
			speed = 0.05f;
		}else if(meters >= 800 && meters <= 1600f){
			speed = 0.03f;
		}
		
		if(_attacking){
			speed = 0.005f;
		}
		
		if(_finalAttacking){
			speed = 0.25f;
		}
		
		// The rate is tuned per 60 fps frame, so it is scaled by dt × 60 to keep the catch-up
		// similar at other frame rates.
		speed *= dt * 60f;
		_position.y = Mathf.Lerp(_position.y, desiredY, speed);
		
		if(_attacking){
			// The bite sound and bittenByCrocodile run on every update from 0.66 s until the
			// attack ends at 1 s.
			if(_finalAttacking && _attackingTimer >= 0.66f){
				Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.CrocodileBite2);
				_mainChar.bittenByCrocodile();
			}
			
			if(_attackingTimer >= ATTACK_ANIM_LENGTH){
				_attacking = false;
				_finalAttacking = false;
			}
			
		}

		// Drawn 0.1 above the simulated height.
		transform.position = new Vector3 (_position.x, _position.y + 0.1f);
	}
	
	public void finalAttack(){
		// The guard keeps repeated overlaps from restarting the animation or counting extra bites.
		if(_finalAttacking){
			return;
		}
		_finalAttacking = true;
		_attacking = true;
		_attackingTimer = 0f;
		animator.SetTrigger(AttackTriggerHash);
		GameStats.addValue(Stats.CROCK_BITES, 1);
	}
	
	public void attack(){
		_attacking = true;
		_attackingTimer = 0f;
		animator.SetTrigger(AttackTriggerHash);
	}

	public void bites(){
		_attacking = true;
		_attackingTimer = 0f;
        animator.SetTrigger(BiteTriggerHash);
	}

	/// <summary>
	/// Checked in order: on a turtle adds 2.2; more than 6.4 left of centre adds 6; between 5 and
	/// 6.4 adds 0.9; otherwise on-screen mode. Within 0.6 of the character, it is placed 0.58
	/// behind and matches the character's speed.
	/// </summary>
	public void setVelocity(float newHorizontalVelocity){
		float cameraCenterX = Singleton<BKCamera>.Instance.cameraCenterX;
		
		_onScreenMode = false;
		if(_mainChar.isOnTurtle()){
			newHorizontalVelocity += 2.2f;
		}else if(_position.x < cameraCenterX - 6.4f){
			newHorizontalVelocity += 6f;
		}else if(_position.x < cameraCenterX - 5f) {
			newHorizontalVelocity += CROCODILE_OFFSCREEN_ACCELERATION;
		}else{
			_onScreenMode = true;
		}

		if(_position.x + CROCODILE_GORILA_MARGIN > _mainChar.getPosition().x){
			newHorizontalVelocity = _mainChar.horizontalVelocity;
			_position.x = _mainChar.getPosition().x - (CROCODILE_GORILA_MARGIN - 0.02f);
		}

		_desiredVelocity = newHorizontalVelocity;
	}

	public void collideWithWaterEnemy(){
		GameStats.addValue(Stats.CROCODILE_COLLISION_WITH_OBSTACLE, 1);
		Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.SolidHit);
		Singleton<ParticleManager>.Instance.addHitParticle(_headPosition, transform);
		
		// The effects always play, but slowing needs on-screen mode, no final attack and the 0.1 s
		// cooldown to have run out. At 1500 m a velocity of 10 becomes 7.
		if(_ignoreHitTimer > 0f || _finalAttacking || !_onScreenMode){
			return;
		}

		float meters = GameStats.getMeters();

		float reduction = 0f;

        if (meters >= 2000f)
        {
			reduction = 0.9f;
        }else if(meters >= 1000f){
			reduction = 0.7f;
		}else{
			reduction = 0.5f;
		}
		
		_velocity.x *= reduction;
		_ignoreHitTimer = 0.1f; 
	}
	
	public void checkFinalAttack(){
		Vector2 gorillaPosition = _mainChar.getPosition();
		// Triggers when the crocodile is within 0.6 behind, or ahead of, the character and within
		// 0.4 vertically, unless the character is on a turtle.
		if(_position.x + CROCODILE_GORILA_MARGIN > gorillaPosition.x && _position.y < gorillaPosition.y + 0.4f && _position.y > gorillaPosition.y - 0.4f &&
		   !_mainChar.isOnTurtle()){
			finalAttack();
		} 	
	}
	
	private void updateDesiredVelocity(float dt){
		if(!_mainChar.isOnTurtle()){
			// The extra 0.048 lets it slowly creep up on a character not riding a turtle.
			setVelocity(_mainChar.getDesiredVelocity() + CROCODILE_ONSCREEN_ACCELERATION);
		}
		else{
			setVelocity(_mainChar.getDesiredVelocity());
		}
	}

	public bool IsFinalAttacking(){
		return _finalAttacking;
	}
}
