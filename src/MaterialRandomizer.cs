/*
 * On Start, gives this object's MeshRenderer one material picked at random from Materials, leaving
 * the renderer unchanged when the list is empty.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace ChooChoo
{
    public class MaterialRandomizer : MonoBehaviour
    {
        public List<Material> Materials;

        private MeshRenderer meshRenderer;

        private void Start()
        {
            meshRenderer = gameObject.GetComponent<MeshRenderer>();
            if (Materials.Count > 0)
                meshRenderer.material = Materials[Random.Range(0, Materials.Count)];
        }
    }
}
