/*
 * Merges all skinned meshes under a root into one SkinnedMeshRenderer on the root itself. Each
 * child renderer adds its mesh to a combine list. It also adds its bones, remapped by name to
 * transforms under the root, to one shared bone list. The children are then deactivated, and the
 * root gets the combined mesh, the bone list and the first renderer's material.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombieSkinned {


    public static void Combine(GameObject gameObject)
    {
        // A root that already has a SkinnedMeshRenderer is left as it is, which also stops a
        // second combine.
        if (gameObject.GetComponent<SkinnedMeshRenderer>())
        { 
            return;
        }
        var root = gameObject;

        List<CombineInstance> combineInstances = new List<CombineInstance>();
        Material material = null;
        List<Transform> meshBones = new List<Transform>();
        List<Vector2[]> meshUV = new List<Vector2[]>();
        int vertices = 0;



        SkinnedMeshRenderer[] renderers = root.GetComponentsInChildren<SkinnedMeshRenderer>();
        Transform[] baseBones = root.GetComponentsInChildren<Transform>();

        for (int i = 0; i < renderers.Length; i++)
        {
            SkinnedMeshRenderer smr = renderers[i];

            if (material == null)
            {
                material = smr.sharedMaterial;
            }

            for (int s = 0; s < smr.sharedMesh.subMeshCount; s++)
            {
                CombineInstance ci = new CombineInstance();
                ci.mesh = smr.sharedMesh;
                ci.subMeshIndex = s;
                ci.transform = smr.transform.localToWorldMatrix;
                combineInstances.Add(ci);
            }

            int meshBonesBeginIndex = meshBones.Count;
            foreach (Transform meshBone in smr.bones)
            {
                // Bones are matched by name, and the first match under the root wins; a bone with
                // no match is left out of the list.
                foreach (Transform baseBone in baseBones)
                {
                    if (baseBone.name != meshBone.name)
                        continue;
                    meshBones.Add(baseBone);
                    break;
                }
            }

            meshUV.Add(smr.sharedMesh.uv);

            vertices += smr.sharedMesh.uv.Length;

            int meshBonesEndIndex = meshBones.Count;
            // The bone block is repeated once for each extra submesh, so 20 bones and 3 submeshes
            // append 60 entries.
            for (int j = 1; j < smr.sharedMesh.subMeshCount; j++)
            {
                for (int k = meshBonesBeginIndex; k < meshBonesEndIndex; k++)
                {
                    meshBones.Add(meshBones[k]);
                }
            }
            smr.gameObject.SetActive(false);
        }

        SkinnedMeshRenderer r = root.AddComponent<SkinnedMeshRenderer>();
        r.sharedMesh = new Mesh();
        // Submeshes are merged into one and the stored transforms are ignored, so every mesh keeps
        // its own local vertex positions.
        r.sharedMesh.CombineMeshes(combineInstances.ToArray(), true, false);
        r.bones = meshBones.ToArray();
        r.material = material;
    }
}
