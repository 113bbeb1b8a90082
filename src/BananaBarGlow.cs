/*
 * Plays the assigned clip through the shared SoundManager instance when called.
 */
using UnityEngine;

public class BananaBarGlow : MonoBehaviour
{
    public AudioClip audio;

    public void playBananaBarGlowSound()
    {
        Singleton<SoundManager>.Instance.playSound(audio, false);
    }
}
