/*
 * Singleton that holds the run's started and over flags and broadcasts their changes. StartGame
 * fires OnGameStart once and, when UseHApi is set, reports the start to HApi; with AutoStart it
 * runs one second after Start. GameOver raises OnGameOver only when the flag actually changes, and
 * HApi's continue event calls GameOver(false) to clear it.
 */
using DG.Tweening;
using HFramework.API;
using UnityEngine;
using UnityEngine.Events;

namespace ChooChoo
{
    public class GameController : MonoBehaviour
    {
        public static GameController Instance;

        public bool AutoStart;

        public BlockWorld CollisionBlock;

        public UnityAction<bool> OnGameOver;
        public System.Action OnGameStart;

        public bool UseHApi = true;

        public bool IsGameOver { get; private set; }

        public bool IsGameStarted { get; private set; }

        private void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);

            Init();
        }

        private void Init()
        {
            IsGameOver = false;
            IsGameStarted = false;
        }

        private void Start()
        {
            // Paired with the unsubscribe in OnDestroy, so a destroyed controller is not called on
            // continue.
            HApi.Gameplay.OnGameContinue += OnContinue;
            if (AutoStart)
                StartCoroutine(StartAfterDelay());
        }

        private void OnDestroy()
        {
            HApi.Gameplay.OnGameContinue -= OnContinue;
        }

        private void OnContinue()
        {
            GameOver(false);
        }

        private System.Collections.IEnumerator StartAfterDelay()
        {
            yield return new WaitForSeconds(1f);
            StartGame();
        }

        public void StartGame()
        {
            // A second call, such as a manual start after the auto-start coroutine, is ignored.
            if (IsGameStarted)
                return;
            OnGameStart?.Invoke();

            if (UseHApi)
                HApi.Gameplay.StartGame();
            IsGameStarted = true;
        }

        public void GameOver(bool isGameOver)
        {
            // Ghost mode ignores every call; otherwise a repeat of the current state, such as two
            // collisions in a row both passing true, is dropped so listeners and HApi hear each
            // change once.
            if (Settings.Instance.DevMenu.GhostMode || IsGameOver == isGameOver)
                return;
            IsGameOver = isGameOver;

            // Only a loss reaches HApi; GameOver(false) from a continue just resets the flag and
            // notifies listeners.
            if (UseHApi && IsGameOver)
                HApi.Gameplay.LoseGame();

            if (OnGameOver != null)
                OnGameOver(isGameOver);
        }
    }
}
