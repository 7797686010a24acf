/*
 * An editor placeholder that becomes a game object. PrepareGameModeGO instantiates the prefab at
 * the scheme's position, adds the scheme's rotation and multiplies in its scale. Subclasses then
 * configure the instance through PrepareGameModeInstance. AdjustPositionByRaycastDown is a
 * separate call that drops an instance onto the nearest qualifying surface.
 */
using UnityEngine;

namespace Maps.Schemes
{
  public class Scheme : MonoBehaviour
  {
    public const string PREFABS_DIRECTORY_NAME = "Schemes";

    [Header("Editor's visualisation config")]
    public string schemeName;
    public bool visualiseIn3D;
    public bool snapToGrid;
    public SpriteRenderer editorSpriteRenderer;
    public float forceY;
    public int levelEditorSortOrder;
    public bool dontRaycastToGround;
    
    [Header("Game Mode configuration")]
    public GameObject prefab;

    [Range(0.1f, 26f)]
    public float width = 25;
    [Range(0.1f, 26f)]
    public float height = 25;

    /// <summary>
    /// int.MaxValue sets bits 0 to 30, so every layer except 31 is included.
    /// </summary>
    public LayerMask raycastPositionLayerMask = int.MaxValue;
    
    public string editorSpritePath =>
      "Assets/Schemes/EditorSprites/" + schemeName + ".png";
    
    public GameObject PrepareGameModeGO()
    {
      var instance = SpawnPrefabAndConfigureTransform();
      PrepareGameModeInstance(instance);

      return instance;
    }

    GameObject SpawnPrefabAndConfigureTransform()
    {
      var instance = GameObject.Instantiate(prefab);
      instance.transform.position = transform.position;
      // Euler angles are added, so a prefab at 90° in Y under a scheme at 45° ends at 135°.
      instance.transform.eulerAngles += transform.eulerAngles;
      instance.transform.localScale = new Vector3(
        instance.transform.localScale.x * transform.lossyScale.x,
        instance.transform.localScale.y * transform.lossyScale.y,
        instance.transform.localScale.z * transform.lossyScale.z
        );

      return instance;
    }

    public void AdjustPositionByRaycastDown(GameObject instanceGO)
    {
      if (dontRaycastToGround || instanceGO == null) return; // skip raycasting

      var instanceTransform = instanceGO.transform;

      // The ray starts 100 above and is 100 long, so it reaches only down to the original height;
      // ground lower than that gives no hit.
      instanceTransform.position += Vector3.up * 100;
      var raycastResults = Physics.RaycastAll(instanceTransform.position,
        Vector3.down, 100, raycastPositionLayerMask.value, QueryTriggerInteraction.Ignore);
      
      // RaycastAll results are not sorted by distance, so they are sorted here and the nearest
      // qualifying hit is used.
      System.Array.Sort(raycastResults, (a, b) => a.distance.CompareTo(b.distance));
      foreach (var raycastResult in raycastResults)
      {
        // Skips hits on the instance's own colliders, which share its root transform.
        if (raycastResult.transform.root != instanceTransform)
        {
          instanceTransform.position = raycastResult.point + Vector3.up * 0.01f;
          return;
        }
      }

      // With no usable hit, the instance ends up at height 0.
      instanceTransform.position = new Vector3(instanceTransform.position.x, 0, instanceTransform.position.z);
    }

    /// <summary>
    /// Empty hook; overriding subclasses set their fields first and then call base.
    /// </summary>
    protected virtual void PrepareGameModeInstance(GameObject instance)
    {
    }
  }
}
