/*
 * Serializable level definition that hands out block presets one at a time. NextBlockPreset
 * initialises on its first call, lets ChangeLevelIfNeeded raise OnLevelChanged, then walks the
 * current preset's blocks; when they run out it picks the next preset, or a random tunnel preset
 * when the TunnelChecker says so, and calls itself again. The TunnelChecker setter pushes
 * TunnelInterval into the checker, and TunnelTime reads it, so it has to be assigned before a
 * preset runs out. Score thresholds and the base score go through Score.Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChooChoo
{
    [Serializable]
    public class Level
    {
        public Action OnLevelChanged;
        [SerializeField] private float levelChangeScore;

        [SerializeField] private float levelBaseScore;
        [SerializeField] private bool infiniteLoop;

        [SerializeField] public List<LevelPreset> LevelPresets;

        [SerializeField] public bool Randomized;

        public int TunnelInterval;
        public List<LevelPreset> TunnelPresets;

        [SerializeField] private float levelHighScoreLimit = -1;

        private TunnelChecker tunnelChecker;

        public LevelPreset CurrentPreset { get; private set; }

        private int blockUntilNextTunnel;

        private int currentBlockPresetIndex;
        private int currentLevelPresetIndex;

        private bool initiated;

        /// <summary>
        /// Deals preset indices 0..Count-1 without repeats until each preset has been drawn once.
        /// </summary>
        private NumberProvider randomNumberProvider;

        public TunnelChecker TunnelChecker
        {
            get => tunnelChecker;
            set
            {
                tunnelChecker = value;
                tunnelChecker.SetTunnelInterval(TunnelInterval);
            }
        }

        private void Init()
        {
            CurrentPreset = LevelPresets[currentLevelPresetIndex];
            // Built once from the list's size at the first call, so presets added later are never
            // drawn in randomized mode.
            randomNumberProvider = new NumberProvider(0, LevelPresets.Count - 1);
            initiated = true;
        }

        public BlockPreset NextBlockPreset()
        {
            if (!initiated)
                Init();
            ChangeLevelIfNeeded();

            // Reaching Count means every block was handed out: with 3 blocks the calls return
            // indices 0, 1, 2 and the fourth call switches preset.
            if (currentBlockPresetIndex == CurrentPreset.BlockPresets.Count)
            {
                currentBlockPresetIndex = 0;
                currentLevelPresetIndex = (currentLevelPresetIndex + 1) % LevelPresets.Count;

                // A tunnel preset replaces a normal one when the checker says so.
                // currentLevelPresetIndex still advances, so unshuffled order skips a preset; past the
                // list end it wraps to the first.
                CurrentPreset = TunnelTime()
                    ? TunnelPresets[UnityEngine.Random.Range(0, TunnelPresets.Count)]
                    : LevelPresets[Randomized ? randomNumberProvider.NextNumber() : currentLevelPresetIndex];

                // The recursive call returns the first block of the new preset; a preset with no
                // blocks is passed over straight away.
                return NextBlockPreset();
            }

            var blockPreset = CurrentPreset.BlockPresets[currentBlockPresetIndex++];
            // Every returned block is set to Summer, whatever temperature it held.
            blockPreset.Temperature = GroundTemperature.Summer;
            return blockPreset;
        }

        private void ChangeLevelIfNeeded()
        {
            if (infiniteLoop)
                return;

            // Checked when the preset has a single block or at index Count-2: with 5 blocks this
            // is the call that hands out index 3. It fires if the last preset of an unshuffled run
            // is playing or the score allows a change, and only with a listener attached.
            if (CurrentPreset.BlockPresets.Count == 1 ||
                currentBlockPresetIndex ==
                CurrentPreset.BlockPresets.Count - 2)
                if (currentLevelPresetIndex == LevelPresets.Count - 1 && !Randomized ||
                    Score.Instance.LevelCanBeChangedForScore(levelChangeScore))
                    if (OnLevelChanged != null)
                    {
                        // Resetting here makes the next preset switch advance from 0 to 1.
                        currentLevelPresetIndex = 0;
                        OnLevelChanged();
                    }
        }

        public bool TunnelTime()
        {
            return tunnelChecker.IsTunnelTime();
        }

        public bool HighScoreThresholdReached(int score)
        {
            // A negative limit, the default -1, turns the threshold off.
            if (levelHighScoreLimit < 0)
                return false;

            if (score >= levelHighScoreLimit)
            {
                Debug.Log("Threshold = " + levelHighScoreLimit);
                return true;
            }

            return false;
        }

        public void ActivateBaseScore()
        {
            Score.Instance.SetBaseScore(levelBaseScore);
        }

        /// <summary>
        /// Counts the blocks from the first preset up to and including the first tunnel preset.
        /// </summary>
        public int BlocksUntilNextTunnel()
        {
            // If no preset is flagged as a tunnel, the loop never breaks and the result is the
            // block count of every preset.
            blockUntilNextTunnel = 0;
            foreach (var preset in LevelPresets)
            {
                blockUntilNextTunnel += preset.BlockPresets.Count;
                if (preset.IsTunnel)
                    break;
            }

            return blockUntilNextTunnel;
        }
    }
}
