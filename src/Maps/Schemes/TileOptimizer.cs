/*
 * Merges many small static meshes under a root transform into fewer combined meshes, all within
 * the constructor. First it collects qualifying descendants, then groups them by their first five
 * materials. For each group with two or more members, it packs the meshes into batches that stay
 * under the vertex limit and builds one combined GameObject per batch under the root. Finally it
 * removes the originals. The lists and dictionary are filled in that order and read by the next
 * step, so the three calls must run in sequence.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Maps.Schemes
{
    public class TileOptimizer
    {
        /// <summary>
        /// Cap on the summed vertex count of one combined mesh. It matches the range of the default
        /// 16-bit index format, which the new meshes built below keep.
        /// </summary>
        private const int MAX_VERTICES_PER_COMBINED_MESH = 65535;

        /// <summary>
        /// Data captured for each object that passes the filters: its mesh, its materials, its
        /// world matrix at scan time, and the object itself so it can be removed after combining.
        /// </summary>
        private class InterestingEntity
        {
            public Mesh mesh;
            public Material[] sharedMaterials;
            public Matrix4x4 transformMatrix;
            public GameObject gameObject;
        }

        /// <summary>
        /// Used as a dictionary key. Default struct equality compares the five material fields, so
        /// objects with the same materials in the same slots fall into one group. Materials past
        /// the fifth slot are not part of the key.
        /// </summary>
        private struct SharedDataToCombine
        {
            public Material sharedMaterial0;
            public Material sharedMaterial1;
            public Material sharedMaterial2;
            public Material sharedMaterial3;
            public Material sharedMaterial4;

            /// <summary>
            /// Copies up to five materials and pads the unused slots with null. Example: an entity
            /// with materials [A, B] gives slots A, B, null, null, null.
            /// </summary>
            public static SharedDataToCombine FromEntity(InterestingEntity entity)
            {
                // Materials
                Material[] materialsArray = new Material[5];
                for (int i = 0; i < 5; i++)
                {
                    if (entity.sharedMaterials.Length > i)
                    {
                        materialsArray[i] = entity.sharedMaterials[i];
                    }
                    else
                    {
                        materialsArray[i] = null;
                    }
                }

                return new SharedDataToCombine()
                {
                    sharedMaterial0 = materialsArray[0],
                    sharedMaterial1 = materialsArray[1],
                    sharedMaterial2 = materialsArray[2],
                    sharedMaterial3 = materialsArray[3],
                    sharedMaterial4 = materialsArray[4],
                };
            }

            /// <summary>
            /// Returns only the leading run of non-null slots and stops at the first null. Example:
            /// slots A, B, null, null, null give [A, B], while A, null, C gives [A].
            /// </summary>
            public Material[] GetSharedMaterialsArray()
            {
                List<Material> materialsList = new List<Material>();

                if (sharedMaterial0 != null) {
                    materialsList.Add(sharedMaterial0);
                    
                    if (sharedMaterial1 != null) {
                        materialsList.Add(sharedMaterial1);
                        
                        if (sharedMaterial2 != null) {
                            materialsList.Add(sharedMaterial2);
                            
                            if (sharedMaterial3 != null) {
                                materialsList.Add(sharedMaterial3);
                                
                                if (sharedMaterial4 != null) {
                                    materialsList.Add(sharedMaterial4);
                                }
                            }
                        }
                    }
                }

                return materialsList.ToArray();
            }
        }

        /// <summary>
        /// The searched hierarchy's root, and the parent of every combined object that is created.
        /// </summary>
        private Transform rootTransform;
        private List<InterestingEntity> interestingEntities;

        /// <summary>
        /// Groups of entities keyed by their material set; filled by
        /// SplitEntitiesIntoSharedDataDict and read by CombineSharedDataEntities.
        /// </summary>
        private Dictionary<SharedDataToCombine, List<InterestingEntity>> sharedDataToEntities;

        private int meshSaveIndex;

        public TileOptimizer(Transform transform, bool askForMeshSavePlace = false, string savePlace = "")
        {
            rootTransform = transform;

            interestingEntities = new List<InterestingEntity>();
            // Must run before the split, which reads interestingEntities.
            FindInterestingEntities();

            sharedDataToEntities = new Dictionary<SharedDataToCombine, List<InterestingEntity>>();
            SplitEntitiesIntoSharedDataDict();

            CombineSharedDataEntities(askForMeshSavePlace, savePlace);
        }

        void FindInterestingEntities()
        {
            // GetComponentsInChildren includes the root itself by default, so the root can become
            // an entity; the deletion step handles that case separately.
            Transform[] allTransforms = rootTransform.gameObject.GetComponentsInChildren<Transform>();

            foreach (Transform transform in allTransforms)
            {
                MeshFilter meshFilter = transform.GetComponent<MeshFilter>();

                Renderer[] renderers = transform.GetComponents<Renderer>();
                // Only logs; scanning continues and GetComponent below picks up just one of the
                // renderers.
                if (renderers != null && renderers.Length > 1)
                {
                    Debug.LogError("There shouldn't be more than one Renderer on gameObject with MeshFilter! (for combining purposes)");
                }

                Renderer renderer = transform.GetComponent<Renderer>();

                // Trees are not combined
                if (transform.gameObject.name.Contains("Tree") || transform.gameObject.name.Contains("tree"))
                {
                    // Any object whose name contains "Tree" or "tree" is skipped, together with
                    // the checks below.
                    continue;
                }

                //Is static?
                if (!transform.gameObject.isStatic)
                {
                    continue;
                }

                // Does it have mesh filter?
                if (meshFilter == null || meshFilter.sharedMesh == null || !meshFilter.sharedMesh.isReadable)
                {
                    // CombineMeshes reads vertex data on the CPU, so meshes that are not readable
                    // are left as they are.
                    continue;
                }

                // Does it have shared material?
                if (renderer == null || renderer.sharedMaterials == null || renderer.sharedMaterials.Length == 0)
                {
                    continue;
                }

                // Does it have collider?
                if (transform.GetComponent<Collider>() != null)
                {
                    // Objects with a collider are kept separate, so their collider stays attached
                    // to their own transform.
                    continue;
                }

                // Is it interesting to us? - Hurray! -------------------
                InterestingEntity entity = new InterestingEntity();
                entity.mesh = meshFilter.sharedMesh;
                entity.sharedMaterials = renderer.sharedMaterials;
                // World matrix at scan time. The combined vertices are baked into world space, and
                // the new object keeps the world origin when parented, so the merged geometry
                // appears where the originals stood.
                entity.transformMatrix = transform.localToWorldMatrix;
                entity.gameObject = transform.gameObject;

                interestingEntities.Add(entity);
            }
        }

        void SplitEntitiesIntoSharedDataDict()
        {
            foreach (InterestingEntity entity in interestingEntities)
            {
                SharedDataToCombine sharedData = SharedDataToCombine.FromEntity(entity);

                if (!sharedDataToEntities.ContainsKey(sharedData))
                {
                    // First entity with this material set starts a new list.
                    sharedDataToEntities[sharedData] = new List<InterestingEntity>();
                }

                sharedDataToEntities[sharedData].Add(entity);
            }
        }

        void CombineSharedDataEntities(bool askForMeshSavePlace, string savePlace)
        {
            foreach (KeyValuePair<SharedDataToCombine, List<InterestingEntity>> kv in sharedDataToEntities)
            {
                if (kv.Value.Count <= 1) {
                    // A group of one is neither combined nor deleted; the continue also skips the
                    // deletion loop.
                    continue;
                }

                // Works on a copy because the loop below empties it, while kv.Value is still
                // needed for the deletion step.
                List<InterestingEntity> entities = new List<InterestingEntity>(kv.Value);

                // check for too many vertices and split them up into lists
                var listsPerMesh = new List<List<InterestingEntity>>();
                listsPerMesh.Add(new List<InterestingEntity>());
                var vertexCount = 0;

                while (entities.Count > 0)
                {
                    var ent = entities[0];
                    entities.RemoveAt(0);

                    vertexCount += ent.mesh.vertexCount;
                    // When adding a mesh reaches the limit, a new list starts with that mesh, unless
                    // the current list is still empty.
                    // Example: 40000, 30000 and 20000 vertices give the lists [40000] and [30000,
                    // 20000] (70000 ≥ 65535, then 30000 + 20000 = 50000).
                    if (vertexCount >= MAX_VERTICES_PER_COMBINED_MESH && listsPerMesh[listsPerMesh.Count - 1].Count > 0)
                    {
                        listsPerMesh.Add(new List<InterestingEntity>());
                        // The new list starts counting from the mesh that overflowed the previous
                        // one.
                        vertexCount = ent.mesh.vertexCount;
                    }
                    // A single mesh at or above the limit still gets added, alone in its own list.
                    listsPerMesh[listsPerMesh.Count - 1].Add(ent);
                }


                // actually combine them now, which can result in multiple calls if the mesh exceed 65535 vertices
                foreach (var listPerMesh in listsPerMesh)
                {
                    // One CombineInstance per entity in this batch, each carrying its mesh and
                    // world matrix.
                    CombineInstance[] combine = new CombineInstance[listPerMesh.Count];
                    for (int i = 0; i < listPerMesh.Count; i++)
                    {
                        var entity = listPerMesh[i];
                        combine[i] = new CombineInstance();
                        combine[i].mesh = entity.mesh;
                        combine[i].transform = entity.transformMatrix;
                    }

                    #region Create GameObject
                    GameObject newGO = new GameObject("Combined Mesh");
                    newGO.transform.SetParent(rootTransform);

                    MeshFilter meshFilter = newGO.AddComponent<MeshFilter>();
                    MeshRenderer meshRenderer = newGO.AddComponent<MeshRenderer>();
                    // Takes the leading non-null materials of the key, so the combined object has
                    // as many submeshes as that array has entries.
                    meshRenderer.sharedMaterials = kv.Key.GetSharedMaterialsArray();
                    // Shadow casting and receiving are switched off on every combined object,
                    // whatever the originals used.
                    meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    meshRenderer.receiveShadows = false;

                    Mesh mesh = new Mesh();
                    // Merges the submesh of each material from every instance into one, applying
                    // each instance's matrix, then keeps those as one submesh per material.
                    Material[] materials = meshRenderer.sharedMaterials;
                    CombineInstance[] combinePerMaterial = new CombineInstance[materials.Length];
                    for (int m = 0; m < materials.Length; m++)
                    {
                        for (int i = 0; i < combine.Length; i++)
                        {
                            // Selects submesh m of every source mesh for this pass.
                            combine[i].subMeshIndex = m;
                        }
                        combinePerMaterial[m].mesh = new Mesh();
                        // mergeSubMeshes true with useMatrices true: all instances' submesh m is
                        // flattened into one world-space mesh.
                        combinePerMaterial[m].mesh.CombineMeshes(combine, true, true);
                    }
                    // The transforms of combinePerMaterial are never set, so useMatrices must be
                    // false; mergeSubMeshes false keeps one submesh per material, in the same
                    // order as the materials.
                    mesh.CombineMeshes(combinePerMaterial, false, false);

                    meshFilter.sharedMesh = mesh;
                    #endregion

                    // Marks the new object static, as the originals had to be to be picked up.
                    newGO.isStatic = true;
                }

                // Delete combined entities
                foreach (InterestingEntity entity in kv.Value)
                {
                    // Deletes every member of the group, across all of its batches.
                    if (entity.gameObject != rootTransform.gameObject)
                    {
                        // Children are gathered first, because reparenting changes the transform's
                        // child list during enumeration.
                        List<Transform> children = new List<Transform>();
                        foreach (Transform child in entity.gameObject.transform)
                        {
                            children.Add(child);
                        }

                        foreach (Transform child in children)
                        {
                            // worldPositionStays true keeps each child at its world position once
                            // its parent is gone.
                            child.SetParent(rootTransform, true);
                        }

                        Common.Utils.Misc.ContextIndependendDestroy(entity.gameObject);
                    }
                    else
                    {
                        // The root itself is never destroyed; only its mesh filter and renderer are
                        // removed.
                        foreach (Component oldComponent in entity.gameObject.GetComponents<Component>())
                        {
                            if (oldComponent is MeshFilter || oldComponent is Renderer)
                                Common.Utils.Misc.ContextIndependendDestroy(oldComponent);
                        }
                    }
                }
            }
        }
    }
}
