/*
 * One-member contract for a service that plays a given AudioClip.
 */
using UnityEngine;

namespace GameFramework
{
    public interface IAudioService
    {
        void Play(AudioClip audioClip);
    }
}
