/*
 * Pauses and resumes the assigned Animator by switching its enabled flag off and on.
 */
using UnityEngine;

public class animationEvents : MonoBehaviour
{
    public Animator _animator;

    public void pauseAnimator()
    {
        _animator.enabled = false;
    }

    public void unpauseAnimator()
    {
        _animator.enabled = true;
    }
}
