/*
 * Serves as the base for pooled obstacles. reset restores live visuals, the collider and the
 * animator. onPlayerHit runs destruction: it disables the collider, swaps sprites, drops bananas,
 * plays effects and sounds, slows the player, and switches area for cave and pipe entrances.
 * countObstacleStat records collision stats keyed by bkId once per life. hitSomething is an empty
 * hook for subclasses.
 */
using UnityEngine;
public class Obstacle : BKObject {

	public GameObject liveSprite;
	public GameObject deathSprite;
	public bool explode = true;
	/// <summary>
	/// The number of bananas dropped on a hit. It is split into at most 5 clusters.
	/// </summary>
	public int bananas;
	public bool killonHit;
	
	/// <summary>
	/// Any value above zero is passed to the main character's slowHit on a hit.
	/// </summary>
	public float _slowOnHit;
	public AudioClip _destructionSound;
	public FastSoundsManager.FastSounds destructionSoundId;
	public Animator _animator;
	public SpriteAnimator spriteAnimator;
	public GameObject _particles;
	public Vector2 _particleOffset;
	public bool _shakeOnExplode = true;
	
	public bool isCrab;
	public bool hitFromAllDirections = false;
	public ReactionTypes _hitReactionType;
	/// <summary>
	/// Set by the first countObstacleStat call and cleared in reset, so each life is counted once.
	/// </summary>
	private bool alreadyCollided;
	
	public override void reset() {
		base.reset();
		if (deathSprite != null) {
			deathSprite.SetActive(false);	
		}
		if (liveSprite != null) {
			liveSprite.SetActive(true);
		}
		if (collider2D != null) {
			// onPlayerHit disables the collider, so without this a reused pooled obstacle could
			// not be hit again.
			collider2D.enabled = true;	
		}
		if (_animator != null) {
			_animator.SetTrigger(GameLogic.ResetHash);
		}
		alreadyCollided = false;
	}
	
	public virtual void onPlayerHit(bool hasExtraLives = false) {
		// Disabling the collider first stops further trigger contacts until reset.
		collider2D.enabled = false;
		if (liveSprite != null) {
			liveSprite.SetActive(false);	
		}
		if (deathSprite != null) {
			deathSprite.SetActive(true);	
		}
		if (isCrab) {
			// A dead crab particle appears only when the player tackles or has extra lives.
			if (Singleton<GameLogic>.Instance.mainChar.isTackling() || hasExtraLives) {
				Singleton<ParticleManager>.Instance.addDeadCrab(transform.position);
			}
		}
		if (bananas > 0) {
			// Bananas drop unless killonHit is set. Banana rocks and banana-dash tackles drop them
			// anyway.
			if (!killonHit || bkId == BKId.BANANA_ROCK || (Singleton<PowerupManager>.Instance.hasBananaDash() && Singleton<GameLogic>.Instance.mainChar.isTackling())) {
				int clusters = bananas;
				int bananasPerCluster = 1;
				int remainder = 0;
				// At most 5 clusters: 12 bananas give 5 clusters of 2, and the first two get one
				// more each.
				if (clusters > 5) {
					bananasPerCluster = bananas/5;
					remainder = bananas%5;
					clusters = 5;
				}
				// With 5 bananas or fewer, each banana gets its own cluster. Example: 3 bananas
				// give 3 clusters of 1.
				for (int i = 0; i < clusters; i++) {
					Vector3 dirRand = Random.insideUnitSphere;
					Singleton<ObjectManager>.Instance.onPickBanana(_cachedTransform.position + dirRand*.2f, bananasPerCluster + (i < remainder ? 1 : 0), true);
				}
				// These stats count whenever banana dash is owned, even if the drop came from
				// killonHit being false.
				if (Singleton<PowerupManager>.Instance.hasBananaDash()) {
					GameStats.addValue(Stats.GRABBED_BANANAS_DASH, bananas);
					GameStats.addValue(Stats.USED_BANANA_DASH, 1);
				}
			}
		}
		if (explode) {
			if (_shakeOnExplode) {
				// If both explode and _particles are set, this shake and the one at the particle
				// step both run.
				Singleton<BKCamera>.Instance.doShake(2.0f, 0.133333f);	
			}
			Singleton<ParticleManager>.Instance.Explosion(transform.position, type);
		}
		if (_destructionSound != null) {
			Singleton<SoundManager>.Instance.playSound(_destructionSound);		
		}
		if (destructionSoundId != FastSoundsManager.FastSounds.None) {
			Singleton<FastSoundsManager>.Instance.playFastSound(destructionSoundId);
		}
		if(_slowOnHit > 0)
		{
			Singleton<GameLogic>.Instance.mainChar.slowHit(_slowOnHit);
		}
		if (_animator) {
			_animator.SetTrigger(GameLogic.ActionHash);
		}
		if (spriteAnimator) {
			spriteAnimator.Play(0, false, 0);	
		}
		if (_particles != null) {
			Vector3 pos = transform.position + new Vector3(_particleOffset.x, _particleOffset.y);
			Singleton<ParticleManager>.Instance.addParticle(_particles, pos);	
			if (_shakeOnExplode) {
				Singleton<BKCamera>.Instance.doShake(2.0f, 0.133333f);
			}
		}
		// Cave and pipe entrances switch area only when the player tackles or has extra lives.
		if (bkId == BKId.CAVE) {
			if (Singleton<GameLogic>.Instance.mainChar.isTackling() || hasExtraLives) {
			 	Singleton<GameLogic>.Instance.switchArea(eArea.CAVE);
				Singleton<ParticleManager>.Instance.addShockwave(transform.position);
				Singleton<ParticleManager>.Instance.addCaveEntranceRocks(transform.position);
				Singleton<ParticleManager>.Instance.addBananaShower(transform.position);
			}
		}
		if (bkId == BKId.PIPE) {
			if (Singleton<GameLogic>.Instance.mainChar.isTackling() || hasExtraLives) {
				Singleton<GameLogic>.Instance.switchArea(eArea.UNDERWATER);
				Singleton<ParticleManager>.Instance.addShockwave(transform.position);
			}
		}
	}

	public enum ReactionTypes
	{
		None = 0,
		AlwaisBreak = 1,
		HeightBreak = 2,
		Unbreakable = 3,
		MustJump = 4
	}
	
	public void countObstacleStat(bool obstacleDestroyed) {
		// Types not listed in the switch record nothing but still mark the obstacle as collided.
		// Example: a destroyed ROCK adds COLLISION_WITH_ROCKS plus the generic counts.
		if (alreadyCollided) {
			return;	
		}
		alreadyCollided = true;
		switch (bkId) {
		case BKId.AZTEC_HAND:
		case BKId.HALF_TREE:
		case BKId.SIDE_TREE:
		case BKId.AZTEC:
		case BKId.AZTEC_KING:
		case BKId.PLANE:
		case BKId.MINE_TRAIL:
		case BKId.BEACH_CACTUS:
		case BKId.BEACH_SKULL:
		case BKId.BEACH_SKULL2:
		case BKId.BEACH_SKULL3:
		case BKId.BEACH_WALL:
		case BKId.BEACH_SMALL_WALL:
		case BKId.BEACH_ROCK:
			addGenericCount(obstacleDestroyed);
			break;
		case BKId.TOMB:
			// This checks the player state at call time, so the death must already be set for the
			// wall stat to count.
			if (Singleton<GameLogic>.Instance.mainChar.getMoveState() == MoveController.PlayerStates.Dead) {
				GameStats.addValue(Stats.COLLISION_WITH_WALL, 1);	
			}
			addGenericCount(obstacleDestroyed);
			break;
		case BKId.BANANA_ROCK:
			if (obstacleDestroyed) {
				GameStats.addValue(Stats.COLLISION_WITH_BANANA_ROCKS, 1);
			}
			addGenericCount(obstacleDestroyed);
			break;
		case BKId.ROCK:
			if (obstacleDestroyed) {
				GameStats.addValue(Stats.COLLISION_WITH_ROCKS, 1);
			}
			addGenericCount(obstacleDestroyed);
			break;
		case BKId.CAVE_ROCK:
			if (obstacleDestroyed) {
				GameStats.addValue(Stats.COLLISION_WITH_ROCKS, 1);
			}
			addGenericCount(obstacleDestroyed);
			break;
		case BKId.SPIKE:
			if (obstacleDestroyed) {
				GameStats.addValue(Stats.COLLISION_WITH_STALACTITAS, 1);
			}
			addGenericCount(obstacleDestroyed);
			break;
		case BKId.DINOSAUR:
			if (obstacleDestroyed) {
				GameStats.addValue(Stats.COLLISION_WITH_DINOSAURS, 1);
			}
			addGenericCount(obstacleDestroyed);
			break;
		case BKId.PIG_ROCK:
			// Pig rocks, webs, slow barrels, castles and bushes skip the generic counts.
			GameStats.addValue(Stats.COLLISION_WITH_HOG_ROCKS, 1);
			break;
		case BKId.PIG_BIG_ROCK:
			GameStats.addValue(Stats.COLLISION_WITH_HOG_ROCKS, 1);
			break;
		case BKId.SPIDER_WEB:
			GameStats.addValue(Stats.COLLISION_WITH_WEBS, 1);
			break;
		case BKId.SLOW_BARREL:
			GameStats.addValue(Stats.COLLISION_WITH_SLOWBARREL, 1);
			if (!Singleton<GameLogic>.Instance.mainChar.isOnCheeta()) {
				// A slow barrel gives one banana unless the player rides the cheetah.
				Singleton<ObjectManager>.Instance.onPickBanana(_cachedTransform.position, 1, true);
			}
			break;
		case BKId.BEACH_CASTLE:
			GameStats.addValue(Stats.COLLISION_WITH_BEACH_CASTLE, 1);
			break;
		case BKId.BEACH_COCO:
			if (Singleton<GameLogic>.Instance.mainChar.getMoveState() == MoveController.PlayerStates.Dead) {
				GameStats.addValue(Stats.DEATH_BY_BEACH_COCONUT, 1);	
			}
			if (obstacleDestroyed) {
				GameStats.addValue(Stats.COLLISION_WITH_BEACH_COCONUT, 1);
			}
			addGenericCount(obstacleDestroyed);
			break;
		case BKId.BEACH_CRAB_STATIC:
			GameStats.addValue(Stats.COLLISION_WITH_CRABS, 1);
			addGenericCount(obstacleDestroyed);
			break;		
		case BKId.BEACH_CRAB_JUMP:
			GameStats.addValue(Stats.COLLISION_WITH_CRABS, 1);
			addGenericCount(obstacleDestroyed);
			break;		
		case BKId.BEACH_CRAB_WALK:
			GameStats.addValue(Stats.COLLISION_WITH_CRABS, 1);
			addGenericCount(obstacleDestroyed);
			break;	
		case BKId.BEACH_BUSH:
			GameStats.addValue(Stats.COLLISION_WITH_BEACH_BUSH, 1);
			break;
		default:
			break;
		}
	}

	private void addGenericCount (bool obstacleDestroyed) {
		// Nothing is counted while on the cheetah. A tackle counts whether or not the obstacle was
		// destroyed.
		if (Singleton<GameLogic>.Instance.mainChar.isOnCheeta()) {
			return;	
		}
		GameStats.addValue(Stats.COLLISION_WITH_OBSTACLES, 1);
		if (obstacleDestroyed) {
			GameStats.addValue(Stats.DESTROYED_OBSTACLES, 1);
		}
		if (Singleton<GameLogic>.Instance.mainChar.isTackling()) {
			GameStats.addValue(Stats.TACKLED_OBSTACLES, 1);
		}
	}
	
	/// <summary>
	/// The default does nothing. MovingObjectTrigger calls it on trigger enter and on every stay
	/// step, so overrides run repeatedly during contact.
	/// </summary>
	public virtual void hitSomething(Collider2D collider) {
		
	}
}
