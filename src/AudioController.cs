using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ChooChoo.Audio
{
    public enum SoundType
    {
        Collectible,
        CollectibleSuper,
        SwitchWarning
    }

    /// <summary>
    /// Singleton that plays the clip of a sound type on the AudioSource of its object.
    /// </summary>
    public class AudioController : MonoBehaviour
    {
        public static AudioController Instance;

        /// <summary>
        /// One clip for each SoundType, in its order.
        /// </summary>
        public List<AudioClip> Clips;

        private void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);
        }

        public AudioSource PlaySound(SoundType type)
        {
            var source = GetComponent<AudioSource>();
            source.clip = Clips[(int)type];
            source.Play();
            return source;
        }

        public void PlaySoundWithDelay(SoundType type, float delay)
        {
            StartCoroutine(PlayAfterDelay(type, delay));
        }

        private IEnumerator PlayAfterDelay(SoundType type, float delay)
        {
            yield return new WaitForSeconds(delay);
            PlaySound(type);
        }
    }
}
