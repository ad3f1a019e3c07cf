/*
 * Shows or hides a shared new-award badge from the stored "newAward" flag. NewShopItemNotification
 * registers its own GameObject in a static field in Awake, and the indicator toggles that object
 * in Start, so the badge's Awake has to run first; a missing badge is logged and ignored. When the
 * flag is set, the badge is hidden again on game start and, with HApi in use, on item activation,
 * which also clears the flag.
 */
using UnityEngine;


using HFramework.API;
using HFramework.Utils.PlayerPrefs;

public class NewShopItemNotification : MonoBehaviour
{
    public static GameObject ItemNotification;

    private void Awake()
    {
        ItemNotification = gameObject;
    }
}

namespace ChooChoo
{
    public class NewShopItemIndicator : MonoBehaviour
    {
        private void Start()
        {
            // A missing key and a stored false both hide the badge and return before any
            // subscription is made.
            if (HPlayerPrefs.HasKey("newAward"))
            {
                var isNewAward = HPlayerPrefs.GetBool("newAward", false);
                if (!isNewAward)
                {
                    DisableItself();
                    return;
                }

                EnableItself();
            }
            else
            {
                DisableItself();
                return;
            }

            if (GameController.Instance.UseHApi)
            {
                HApi.Economy.OnCustomizationItemActivated += OnItemActivated;
            }
            GameController.Instance.OnGameStart += DisableItself;
        }


        private void OnItemActivated(CustomizationID id)
        {
            // Clearing the flag keeps the badge hidden on later starts.
            HPlayerPrefs.SetBool("newAward", false);
            DisableItself();
        }

        private void EnableItself()
        {
            if (NewShopItemNotification.ItemNotification == null)
            {
                Debug.Log("NewItemNotification is null");
                return;
            }
            NewShopItemNotification.ItemNotification.SetActive(true);
            Debug.Log("Notification icon enabled");
        }

        private void DisableItself()
        {
            if (NewShopItemNotification.ItemNotification == null)
            {
                Debug.Log("NewItemNotification is null");
                return;
            }

            NewShopItemNotification.ItemNotification.SetActive(false);
            Debug.Log("Notification icon disabled");
        }

        private void DisableItself(CustomizationID id)
        {
            DisableItself();
        }

        void OnDestroy()
        {
            // Any exception from HApi while unsubscribing during teardown is caught and ignored.
            try {
            HApi.Economy.OnCustomizationItemActivated -= OnItemActivated;
            }
            catch
            {

            }
        }
    }
}
