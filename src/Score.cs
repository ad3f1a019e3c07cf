using UnityEngine;

namespace ChooChoo
{
    public enum Modificator
    {
        Score,
        ScoreGolden
    }

    /// <summary>
    /// Singleton that keeps the running score of the run.
    /// </summary>
    public class Score : MonoBehaviour
    {
        public static Score Instance;

        [SerializeField] private float goldenMultiplier = 5f;

        private float baseScore = 1f;
        private float score;

        private void Awake()
        {
            if (Instance == null)
                Instance = this;
            else
                Destroy(gameObject);
        }

        /// <summary>
        /// Adds the base score, times the golden multiplier for ScoreGolden, and returns the amount
        /// added.
        /// </summary>
        public float AddScore(Modificator modificator)
        {
            var amount = modificator == Modificator.ScoreGolden ? baseScore * goldenMultiplier : baseScore;
            score += amount;
            return amount;
        }

        public void SetBaseScore(float value)
        {
            baseScore = value;
        }

        public bool LevelCanBeChangedForScore(float levelChangeScore)
        {
            return score >= levelChangeScore;
        }
    }
}
