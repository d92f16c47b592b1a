/*
 * Keyboard test harness that swaps equipment meshes on a TestActor through TestEquipHolder. Each
 * frame Update polls ChangeWeapon, where keys Q to T pick weapon variants 0 to 4 on the first
 * renderer. ChangeArmor and ChangeHorse follow the same pattern: keys A to G and Z to B pick
 * variants under the Armor and Horse group names, on the second and third renderers.
 */
using UnityEngine;

namespace TestDemos
{
    public class Test : MonoBehaviour
    {
        /// <summary>
        /// Holder whose named mesh groups supply the variants.
        /// </summary>
        public TestEquipHolder equipHolder;
        public TestActor testActor;

        // Update is called once per frame
        void Update()
        {
            ChangeWeapon();
        }


        private void ChangeWeapon()
        {
            // If several keys are pressed in the same frame, each applies in order, so the highest
            // index is applied last.
            if (Input.GetKeyDown(KeyCode.Q))
            {
                // The group name must match a Meshs.name in the holder, or nothing changes; the
                // index must lie within that group's meshCells.
                equipHolder.SetMesh(testActor.gameObject, testActor.meshRenderers[0], "Weapon", 0);
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                equipHolder.SetMesh(testActor.gameObject, testActor.meshRenderers[0], "Weapon", 1);
            }
            if (Input.GetKeyDown(KeyCode.E))
            {
                equipHolder.SetMesh(testActor.gameObject, testActor.meshRenderers[0], "Weapon", 2);
            }
            if (Input.GetKeyDown(KeyCode.R))
            {
                equipHolder.SetMesh(testActor.gameObject, testActor.meshRenderers[0], "Weapon", 3);
            }
            if (Input.GetKeyDown(KeyCode.T))
            {
                equipHolder.SetMesh(testActor.gameObject, testActor.meshRenderers[0], "Weapon", 4);
            }
        }

        private void ChangeArmor()
        {
            // Armor variants go to meshRenderers[1], so the actor needs at least two renderers.
            if (Input.GetKeyDown(KeyCode.A))
            {
                equipHolder.SetMesh(testActor.gameObject, testActor.meshRenderers[1], "Armor", 0);
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                equipHolder.SetMesh(testActor.gameObject, testActor.meshRenderers[1], "Armor", 1);
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                equipHolder.SetMesh(testActor.gameObject, testActor.meshRenderers[1], "Armor", 2);
            }
            if (Input.GetKeyDown(KeyCode.F))
            {
                equipHolder.SetMesh(testActor.gameObject, testActor.meshRenderers[1], "Armor", 3);
            }
            if (Input.GetKeyDown(KeyCode.G))
            {
                equipHolder.SetMesh(testActor.gameObject, testActor.meshRenderers[1], "Armor", 4);
            }
        }

        private void ChangeHorse()
        {
            // Horse variants go to meshRenderers[2], which needs at least three renderers.
            if (Input.GetKeyDown(KeyCode.Z))
            {
                equipHolder.SetMesh(testActor.gameObject, testActor.meshRenderers[2], "Horse", 0);
            }
            if (Input.GetKeyDown(KeyCode.X))
            {
                equipHolder.SetMesh(testActor.gameObject, testActor.meshRenderers[2], "Horse", 1);
            }
            if (Input.GetKeyDown(KeyCode.C))
            {
                equipHolder.SetMesh(testActor.gameObject, testActor.meshRenderers[2], "Horse", 2);
            }
            if (Input.GetKeyDown(KeyCode.V))
            {
                equipHolder.SetMesh(testActor.gameObject, testActor.meshRenderers[2], "Horse", 3);
            }
            if (Input.GetKeyDown(KeyCode.B))
            {
                equipHolder.SetMesh(testActor.gameObject, testActor.meshRenderers[2], "Horse", 4);
            }
        }
    }
}
