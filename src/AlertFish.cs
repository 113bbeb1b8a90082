/*
 * A fish that waits until it is on screen, then swims at a fixed horizontal speed while bobbing on
 * a sine wave. When the player comes within 7 units, it screams and, after a countdown, spawns an
 * eel just past the camera's right edge at the fish's starting height. reset chooses the speed and
 * wave shape and points onUpdate at startUpdate. onInit records the spawn position, so it has to
 * run after the fish is placed. Update forwards to whichever handler onUpdate holds, and touching
 * an object tagged Eel returns the fish through StoreIntoPool.
 */
using UnityEngine;

public class AlertFish : BKObject
{
    public AudioClip _eelSound;

    public Animator animator;
    private Vector2 _position;
    private Vector2 _velocity;
    private float _timer;
    private float _storeVelocity;
    private float _frequency;
    private float _amplitude;
    private float _originalHeight;
    private float _aguillaAttackTime;
    private bool _screaming;
    private bool _eelSpawned;

    private delegate void UpdateDelegate(float dt);
    private UpdateDelegate onUpdate;

    #region Unity callbacks
    public override void reset()
    {
        base.reset();
        _velocity = new Vector2(0, 0);
        // The speed is set 1.2 below the player's desired velocity; a desired velocity of 6 gives
        // 4.8. It is applied only when startUpdate switches state.
        _storeVelocity = Singleton<GameLogic>.Instance.mainChar.getDesiredVelocity() - 1.2f;
        _frequency = Random.Range(0.16f, 0.28f);
        _amplitude = Random.Range(0.1f, 0.2f);
        _timer = 0;

        onUpdate = startUpdate;

        // Seconds counted with customDt, and only while the player is in range, before the eel
        // appears.
        _aguillaAttackTime = 1.35f;
        _screaming = false;
        _eelSpawned = false;
        animator.SetTrigger(GameLogic.ResetHash);
    }

    public override void onInit()
    {
        _position = new Vector2(_cachedTransform.position.x, _cachedTransform.position.y);
        _originalHeight = _position.y;
    }

    void Update()
    {
        float dt = Globals.customDt;
        if (onUpdate != null)
            onUpdate(dt);
    }

    void startUpdate(float dt)
    {
        // Until the fish is left of the camera's right edge, nothing moves it, because startUpdate
        // never writes the position.
        if (_position.x < Singleton<BKCamera>.Instance.cameraRight)
        {
            onUpdate = activedUpdate;
            _velocity = new Vector2(_storeVelocity, 0);
        }
    }

    void activedUpdate(float dt)
    {
        float charX = Singleton<GameLogic>.Instance.mainChar.getPosition().x;
        // The difference is negative once the player has passed the fish, so that case also counts
        // as in range. A fish at x 20 and a player at x 14 gives 6, which starts the countdown.
        if (!_eelSpawned && _position.x - charX < 7)
        {
            _aguillaAttackTime -= dt;
            if (!_screaming)
            {
                animator.SetTrigger(GameLogic.RedFishHash);
                Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.RedFishScream);
                _screaming = true;
            }
            if (_aguillaAttackTime <= 0)
            {
                // The extra 0.4 places the eel just outside the visible area.
                float rightLimit = Singleton<BKCamera>.Instance.cameraRight + 0.4f;
                PoolManager.Instance.spawnObject(BKId.ANGUILLA, new Vector3(rightLimit, _originalHeight), true);
                Singleton<SoundManager>.Instance.playSound(_eelSound, false);
                _eelSpawned = true;
            }
        }

        _timer += dt;
        // _frequency divides time, so the period is 2π·_frequency; 0.2 gives about 1.26 s per bob.
        float yOffset = Mathf.Sin(_timer / _frequency) * _amplitude;
        // y is rebuilt from _originalHeight every frame rather than added to, so the bobbing
        // cannot drift; only x takes the velocity.
        _position.y = _originalHeight + yOffset;
        _position += (_velocity * dt);
        _cachedTransform.position = _position;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Eel"))
        {
            StoreIntoPool();
        }
    }
    #endregion
}
