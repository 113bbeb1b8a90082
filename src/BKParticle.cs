/*
 * A particle that returns itself to ParticlePoolManager after particleTime seconds of game time,
 * counting down inside GameLogic.onGameUpdate while enabled.
 */
using UnityEngine;

public class BKParticle : MonoBehaviour
{
    public BKParticleId bkParticleId;
    public int instances = 5;
    public float particleTime = 2.0f;
    private float _timer;
    #region Unity callbacks
    void OnEnable()
	{
		// The timer restarts on every enable, so a reused particle gets its full lifetime.
		_timer = particleTime;
		GameLogic.onGameUpdate += updateParticle;
	}
	
	void OnDisable()
	{
		GameLogic.onGameUpdate -= updateParticle;
	}
    #endregion

    void updateParticle()
    {
        _timer -= Globals.customDt;
        if (_timer <= 0)
        {
            ParticlePoolManager.Instance.store(gameObject);
        }
    }
}
