/*
 * Button handler that removes the Block found on its own object or nearest parent from
 * DesignSchemeManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ChooChoo
{
    public class LevelDesignRemoveBlock : MonoBehaviour
    {
        private Block block;

        private void Start()
        {
            block = gameObject.GetComponentInParent<Block>();
        }

        public void Click()
        {
            DesignSchemeManager.Instance.RemoveBlock(block);
        }
    }
}
