/*
 * Ends the run through GameController when a collider tagged "Player" enters this object's
 * trigger.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ChooChoo
{
    public class ObstacleCollision : MonoBehaviour
    {
        private const string playerTag = "Player";

        private void OnTriggerEnter(Collider other)
        {
            if (!other.tag.Equals(playerTag))
                return;
            GameController.Instance.GameOver(true);
        }
    }
}
