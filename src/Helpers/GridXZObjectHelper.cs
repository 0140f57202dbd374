/*
 * Returns the grid cell under the mouse, or null if nothing is hit. A hit on a placed object's
 * base takes priority, and the cell is read from that object's parent PlaceablePrefab. Otherwise a
 * grid-tile hit lets BuildObjectManager resolve the cell on the current grid.
 */
using RenviRia.IXVALIN.Enums;
using RenviRia.IXVALIN.GridSystem;
using RenviRia.IXVALIN.MapCreator;
using RenviRia.IXVALIN.Raycast;
using UnityEngine;

namespace RenviRia.IXVALIN.Helpers
{
    public class GridXZObjectHelper : MonoBehaviour
    {
        public static GridXZObject ReturnCurrentGridObject(BuildObjectManager buildObjectManager,
            RaycastManager raycasterManager, GridCreationManager gridCreationManager)
        {
            GridXZObject currentGridXZObject = null;

            var transform = raycasterManager.ReturnRaycastHitTransform(RaycastTargets.PlaceableObjectBase);

            if (transform != null)
            {
                currentGridXZObject = transform.GetComponentInParent<RenviRia.IXVALIN.PlaceableObject.PlaceablePrefab>().GridXZObject();
            }
            else if (raycasterManager.ReturnRaycastHitTransform(RaycastTargets.GridTile))
            {
                // Only whether the tile raycast hit matters here; its transform is not used.
                currentGridXZObject = buildObjectManager.ReturnCurrentGridObject(gridCreationManager.ReturnGrid());
            }

            return currentGridXZObject;
        }
    }
}
