/*
 * Singleton controller for the gameplay screen UI. On Start it requests a banner ad, hides the
 * switch warning and subscribes to SwitchController, so the warning appears on entering a switch
 * area, with its sound 0.1 seconds later, and hides on leaving it. The first-touch prompt stays
 * visible until HandleFirstTouch passes the touch to CustomInput. Other callers toggle the track
 * switch panel and route high-score or custom text to DynamicMessage.
 */
using TMPro;
using ChooChoo.Audio;
using UnityEngine;
using UnityEngine.UI;
using HFramework.API;
using HFramework.Utils.PlayerPrefs;

namespace ChooChoo
{
    public class GUIController : MonoBehaviour
    {
        public static GUIController Instance;
        public DynamicMessage DynamicMessage;
        public GameObject FirstTouch;

        public System.Action OnTrackSwitchUiToggle;
        public GameObject SwitchWarning;
        private TrackSwitchUI trackSwitchUi;

        private void Awake()
        {
            // A later instance destroys its own GameObject, so Instance stays the first one
            // awakened.
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);
        }

        private void Start()
        {
            SdkMgr.instance.ShowAd(AdType.Banner);
            trackSwitchUi = gameObject.GetComponentInChildren<TrackSwitchUI>();
            SwitchWarning.SetActive(false);
            SwitchController.Instance.OnSwitchAreaEntered += () =>
            {
                Debug.Log("Switch warning show");
                SwitchWarning.SetActive(true);
                AudioController.Instance.PlaySoundWithDelay(SoundType.SwitchWarning, 0.1f);
            };

            SwitchController.Instance.OnSwitchAreaExited += () => { SwitchWarning.SetActive(false); };

            FirstTouch.SetActive(true);
        }

        public void ShowTrackSwitchToggle()
        {
            // Toggles the parent of the TrackSwitchUI found in Start, not that component's own
            // object.
            trackSwitchUi.transform.parent.gameObject.SetActive(true);
        }

        public void HideTrackSwitchToggle()
        {
            trackSwitchUi.transform.parent.gameObject.SetActive(false);
        }

        public void ShowHighScoreMessage()
        {
            DynamicMessage.Show();
        }

        public void ShowCustomMessage(string msg)
        {
            DynamicMessage.Show(msg);
        }

        public void HandleFirstTouch()
        {
            CustomInput.Instance.TouchInput.FirstTouch();
            FirstTouch.SetActive(false);
        }
    }
}
