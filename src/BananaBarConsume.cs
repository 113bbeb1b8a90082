/*
 * Plays the assigned clip through the shared SoundManager instance when called.
 */
using UnityEngine;

public class BananaBarConsume : MonoBehaviour
{
    public AudioClip audio;

    public void playBananaBarConsumeSound()
    {
        Singleton<SoundManager>.Instance.playSound(audio, false);
    }
}
