/*
 * Plays each requested clip through the single Unity AudioSource given at construction, using
 * PlayOneShot so overlapping clips don't cut each other off.
 */
using UnityEngine;

namespace GameFramework
{
    public class SimpleAudioService : IAudioService
    {
        private readonly AudioSource _audioSource;

        public SimpleAudioService(AudioSource audioSource)
        {
            _audioSource = audioSource;
        }

        public void Play(AudioClip audioClip)
        {
            _audioSource.PlayOneShot(audioClip);
        }
    }
}
