/*
 * Plays the assigned clip through the shared SoundManager instance when called.
 */
using UnityEngine;

public class BananaBarNew : MonoBehaviour
{
    public AudioClip audio;

    public void playBananaBarNewSound()
    {
        Singleton<SoundManager>.Instance.playSound(audio, false);
    }
}
