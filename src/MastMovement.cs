using DG.Tweening;
using UnityEngine;
using Ease = DG.Tweening.Ease;
using Random = UnityEngine.Random;

namespace ChooChoo
{
    /// <summary>
    /// Swings the mast about y by random steps, chaining a new tween when each one finishes.
    /// </summary>
    public class MastMovement : MonoBehaviour
    {
        /// <summary>
        /// Hides Component.transform with a cached reference.
        /// </summary>
        private Transform transform;
        [SerializeField] private float maxRotation = 45f;
        [SerializeField] private float maxRotationChange = 10f;

        [SerializeField] private float rotationTime = 1f;

        private void Awake()
        {
            transform = gameObject.GetComponent<Transform>();
        }

        private void Start()
        {
            Rotate();
        }

        private void Rotate()
        {
            var delta = Random.Range(-maxRotationChange, maxRotationChange);

            var rotation = transform.localRotation.eulerAngles;
            // Reverses the step if it would leave the range. Euler angles come back as 0–360, so y is
            // brought into -180..180 first for a negative tilt to pass this test.
            if (rotation.y > 180f)
                rotation.y -= 360f;
            if (rotation.y + delta < maxRotation && rotation.y + delta > -maxRotation)
                rotation.y += delta;
            else
                rotation.y -= delta;

            transform
                .DOLocalRotate(rotation, rotationTime)
                .SetEase(Ease.InOutQuart)
                .OnComplete(Rotate);
        }
    }
}
