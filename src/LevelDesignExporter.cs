/*
 * Converts every block in DesignSchemeManager, in order, to a BlockPreset, wraps the list in a
 * LevelDesignPreset and saves it through DesignSchemeLoader under LevelNameText's text; with that
 * field unassigned, Export does nothing.
 */
using System.Collections.Generic;
using ChooChoo;
using UnityEngine;
using UnityEngine.UI;

namespace ChooChoo
{
    public class LevelDesignExporter : MonoBehaviour
    {
        public Text LevelNameText;

        public void Export()
        {
            if (LevelNameText == null)
                return;

            var presets = new List<BlockPreset>();
            foreach (var block in DesignSchemeManager.Instance.Blocks)
                presets.Add(block.ToBlockPreset());

            var design = new LevelDesignPreset(presets);

            DesignSchemeLoader.Instance.SaveLevel(design, LevelNameText.text);
        }
    }
}
