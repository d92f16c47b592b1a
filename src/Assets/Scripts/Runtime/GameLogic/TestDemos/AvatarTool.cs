/*
 * Swaps one object's look for another's: plain meshes take the source's shared mesh and materials
 * directly, while skinned meshes first remap the source's bone list onto same-named transforms
 * under a given root.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 换装工具
/// </summary>
public static class AvatarTool
{
    /// <summary>
    /// 替换普通网格
    /// </summary>
    public static void ChangeMesh(GameObject target, GameObject source)
    {
        target.GetComponent<MeshFilter>().sharedMesh = source.GetComponent<MeshFilter>().sharedMesh;
        target.GetComponent<Renderer>().sharedMaterials = source.GetComponent<Renderer>().sharedMaterials;
    }

    /// <summary>
    /// 替换蒙皮网格，骨骼按名字在rootObj下重新查找
    /// </summary>
    public static void ChangeMeshWithRenderer(GameObject rootObj, SkinnedMeshRenderer target, SkinnedMeshRenderer source)
    {
        Transform[] allBones = rootObj.GetComponentsInChildren<Transform>();
        List<Transform> bones = new List<Transform>();
        foreach (var bone in source.bones)
        {
            // Takes the first active transform with that name, rootObj included; a missing name
            // adds null, so order still matches the mesh's bone indices.
            bones.Add(System.Array.Find(allBones, x => x.name == bone.name));
        }
        // Bones are assigned before the mesh.
        target.bones = bones.ToArray();
        target.sharedMesh = source.sharedMesh;
        target.sharedMaterials = source.sharedMaterials;
    }
}
