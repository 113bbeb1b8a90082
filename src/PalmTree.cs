/*
 * Runs a palm platform that bounces a falling player upward from its top. When canFall is set, the
 * tree tilts as it nears the camera's left edge and throws banana particles once.
 */
using UnityEngine;

public class PalmTree : Platform {
	
	private const float _screenLimit = 1.6f;
	
	public Animator _animator;
	public bool canFall;
	private bool throwParticles = true;
	
	private void OnTriggerEnter2D( Collider2D other ){
		if (other.gameObject.CompareTag( "Player" ) && Singleton<GameLogic>.Instance.mainChar.isFalling()) {
			// The player is moved onto the collider's top before the forced jump, so the bounce
			// always starts from the treetop.
			Singleton<GameLogic>.Instance.mainChar.forceMoveToHeight(collider2D.bounds.max.y);
			Singleton<GameLogic>.Instance.mainChar.forceJump(1.3f, 1.6f);
			_animator.SetTrigger(GameLogic.ActionHash);
			Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.PalmTreeBounce);
			GameStats.addValue(Stats.BOUNCES_TREETOP, 1);
		}
	}
	
	public override void onInit() {
		_cachedTransform.rotation = Quaternion.Euler(Vector3.zero);
		// Clearing rotation and the particle flag lets a reused pooled tree stand upright and
		// throw again.
		throwParticles = true;
	}
	
	void Update() {
		if (!canFall) {
			return;
		}
		float xLimit = Singleton<BKCamera>.Instance.cameraLeft;
		// Tilting starts within 1.6 units of the camera's left edge.
		if (_cachedTransform.position.x < xLimit + _screenLimit) {
			if (throwParticles && canFall) {
				throwParticles = false;
				Singleton<ParticleManager>.Instance.addPalmBananaParticle(_cachedTransform.position + new Vector3(0, 2, 0));
			}
			float hitDistance = _cachedTransform.position.x - xLimit - _screenLimit;
			// The angle works out to hitDistance × 5.833°. Example: 0.6 units past the threshold
			// gives −3.5°.
			float rotateTreeAngle = hitDistance / 240.0f * 28.0f * 100.0f / 2.0f;
			_cachedTransform.rotation = Quaternion.Euler(new Vector3(0, 0, rotateTreeAngle));
	
		}
	}
}
