/*
 * Button handler that applies its rail Type to DesignSchemeManager's active slots.
 */
using UnityEngine;

namespace ChooChoo
{
    public class LevelDesignButton : MonoBehaviour
    {
        public Rail.Type Type;

        public void Click()
        {
            DesignSchemeManager.Instance.SetTypeOfActiveSlots(Type);
        }
    }
}
