/*
 * Collectible that, when a "Player"-tagged collider enters its trigger, disables its collider,
 * attaches itself to the player, plays a sound, adds score through Score for its Modificator and
 * can show the gained score as a floating message. With the collect animation on it is destroyed
 * half a second later, otherwise at once. The golden variant also plays a ring and a
 * score-indicator animation and uses the super collectible sound.
 */
using System.Collections;
using ChooChoo.Audio;
using UnityEngine;

namespace ChooChoo
{
    public class PowerUp : MonoBehaviour
    {
        private const string PlayerTag = "Player";

        private const string ANIM_COLLECTED_NAME = "CollectibleCollected";

        private const string ANIM_RING_COLLECTED_NAME = "StarRingCollected";

        private const string ANIM_SCORE_INDICATOR = "StarScoreAmount";

        /// <summary>
        /// One shared WaitForSeconds reused by every instance's destroy coroutine.
        /// </summary>
        private static readonly WaitForSeconds wait = new WaitForSeconds(.5f);

        private Animator anim;

        private Animator animRing;

        private AudioSource audioSource;

        private Collider coll;

        private Animator scoreIndicator;

        public Modificator Modificator;

        public bool PlayAnimationOnCollect = true;

        public bool ShowMessageOnCollect;

        private void Start()
        {
            anim = gameObject.GetComponentInChildren<Animator>();

            if (Modificator.Equals(Modificator.ScoreGolden))
            {
                // The golden variant takes its ring animator from child 1 and its score indicator
                // from child 2 of this transform.
                animRing = this.transform.GetChild(1).gameObject.GetComponent<Animator>();
                scoreIndicator = this.transform.GetChild(2).gameObject.GetComponent<Animator>();
            }

            coll = gameObject.GetComponent<BoxCollider>();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!other.tag.Equals(PlayerTag))
                return;

            // Disabling the collider first keeps a second trigger during the half-second delay
            // from scoring again.
            coll.enabled = false;
            // Parenting to the player makes the collect animation follow it.
            transform.SetParent(other.transform);
            audioSource = AudioController.Instance.PlaySound(DetermineSoundType());
            var score = Score.Instance.AddScore(Modificator);

            if (ShowMessageOnCollect)
                InGameMessageManager.Instance.ShowMessage(score.ToString(), transform.position, 5f);

            if (PlayAnimationOnCollect)
            {
                anim.Play(ANIM_COLLECTED_NAME);
                if (animRing != null)
                {
                    animRing.Play(ANIM_RING_COLLECTED_NAME);
                    scoreIndicator.Play(ANIM_SCORE_INDICATOR);
                }
            }
            else
            {
                Destroy(gameObject);
                return;
            }

            PrettyDestroy();
        }

        private void PrettyDestroy()
        {
            StartCoroutine(DestroyAfterDelay());
        }

        private IEnumerator DestroyAfterDelay()
        {
            yield return wait;
            Destroy(gameObject);
        }

        private SoundType DetermineSoundType()
        {
            if (Modificator.Equals(Modificator.ScoreGolden))
                return SoundType.CollectibleSuper;
            return SoundType.Collectible;
        }
    }
}
