/*
 * Merges the meshes of this object and all its children into one new mesh on its own MeshFilter,
 * converting each into this object's local space, then hides the source objects and draws the
 * result with the material of the first filter found. It runs in Awake, before the object is first
 * rendered.
 */
using UnityEngine;

namespace ChooChoo
{
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
    public class MeshCombiner : MonoBehaviour
    {
        private MeshFilter combinedMeshFilter;

        private MeshRenderer meshRenderer;

        private void Awake()
        {
            meshRenderer = gameObject.GetComponent<MeshRenderer>();

            var meshFilters = GetComponentsInChildren<MeshFilter>();
            var combiners = new CombineInstance[meshFilters.Length];
            for (var i = 0; i < meshFilters.Length; i++)
            {
                combiners[i].mesh = meshFilters[i].sharedMesh;
                // Brought into this object's space, as the combined mesh is drawn with its transform.
                combiners[i].transform = transform.worldToLocalMatrix * meshFilters[i].transform.localToWorldMatrix;
                // Hiding the sources leaves only the merged mesh drawn; this object's own filter
                // is in the list, so it is deactivated too.
                meshFilters[i].gameObject.SetActive(false);
            }

            combinedMeshFilter = gameObject.GetComponent<MeshFilter>();
            combinedMeshFilter.mesh = new Mesh();
            combinedMeshFilter.mesh.CombineMeshes(combiners);
            meshRenderer.material = meshFilters[0].gameObject.GetComponent<MeshRenderer>().material;
            // Reactivates this object after the loop switched it off, so the combined mesh shows.
            gameObject.SetActive(true);
        }
    }
}
