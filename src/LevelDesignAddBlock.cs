/*
 * Button handler that asks DesignSchemeManager for a new block, then shifts itself 200 local units
 * up.
 */
using UnityEngine;

namespace ChooChoo
{
    public class LevelDesignAddBlock : MonoBehaviour
    {
        private Vector3 currentPosition;

        public void Click()
        {
            DesignSchemeManager.Instance.SpawnBlock();
            currentPosition = transform.localPosition;
            currentPosition.y += 200f;
            transform.localPosition = currentPosition;
        }
    }
}
