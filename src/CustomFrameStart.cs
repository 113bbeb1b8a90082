/*
 * When enabled, restarts the Animator's current layer-0 state at a normalized time: either random,
 * or startFrame / totalFrames (for example 12 / 24 gives 0.5).
 */
using UnityEngine;

public class CustomFrameStart : MonoBehaviour {
	
	public Animator m_animator;

	public float m_startFrame;
	public float m_totalFrames;

	public bool randomStart;

	void OnEnable () {
		m_animator = GetComponent<Animator>();

		float normalizedTime = 0f;

		if(randomStart)
		{
			normalizedTime = Random.value;
		}
		else
		{
			normalizedTime = m_startFrame/m_totalFrames;
		}

		// The state is identified by the tag hash of whatever layer 0 is currently in, and
		// normalizedTime runs from 0 to 1 across that state.
		m_animator.Play(m_animator.GetCurrentAnimatorStateInfo(0).tagHash, 0, normalizedTime);
	}
}
