/*
 * Stores named groups of replacement meshes and applies one of them, chosen by group name and
 * index, to a target renderer. The lookup takes the first Meshs with a matching name and forwards
 * to one of its MeshCells. That cell swaps either through skinned-mesh renderers or through whole
 * GameObjects via AvatarTool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TestDemos
{

    public class TestEquipHolder : MonoBehaviour
    {
        [System.Serializable]
        public class Meshs
        {
            public string name;
            public List<MeshCell> meshCells;

            public void SetMesh(GameObject rootObj, Renderer renderer, int index)
            {
                // An index outside meshCells throws instead of being ignored.
                meshCells[index].SetMesh(rootObj, renderer);
            }
        }
        [System.Serializable]
        public class MeshCell
        {
            public Renderer renderer;
            public bool useSkinnedMeshrendrer;
            public bool useMaterials;
            public List<Material> materials;
            public void SetMesh(GameObject rootObj, Renderer renderer)
            {
                // The as-casts yield null when a renderer is not a SkinnedMeshRenderer.
                if (useSkinnedMeshrendrer)
                {
                    AvatarTool.ChangeMeshWithRenderer(rootObj, renderer as SkinnedMeshRenderer, this.renderer as SkinnedMeshRenderer);
                }
                else
                {
                    AvatarTool.ChangeMesh(renderer.gameObject, this.renderer.gameObject);
                }
            }
        }

        public List<Meshs> meshsList = new List<Meshs>();

        public void SetMesh(GameObject rootObj, Renderer renderer, string name, int index)
        {
            var meshs = meshsList.Find(x => x.name == name);
            // An unknown group name is ignored silently.
            if (meshs != null)
            {
                meshs.SetMesh(rootObj, renderer, index);
            }
        }
    }
}
