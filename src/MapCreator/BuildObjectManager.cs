/*
 * Places and removes placeables on the grid cell under the mouse, using the placeable and
 * direction currently chosen in the GhostObjectManager on the same GameObject.
 * BuildPlaceableObject finds the hovered cell and computes a world position and rotation. It then
 * asks the cell to build in the BASE, EDGE and MIDDLE slots in that order and stops at the first
 * slot that yields an object. The outcome is returned as a BuildPlaceableObjectClass.
 * DestroyPlaceableObject looks up the existing prefab that matches the ghost's placeable,
 * direction and layer on the hovered cell, and removes it through that prefab's own stored cell.
 */
using UnityEngine;
using RenviRia.IXVALIN.Helpers;
using RenviRia.IXVALIN.PlaceableObject;
using RenviRia.IXVALIN.Enums;
using RenviRia.IXVALIN.GridSystem;
using RenviRia.IXVALIN.Mouse;
using RenviRia.IXVALIN.Raycast;

namespace RenviRia.IXVALIN.MapCreator
{
    [RequireComponent(typeof(RaycastManager))]
    [RequireComponent(typeof(GhostObjectManager))]
    public class BuildObjectManager : MonoBehaviour
    {
        /// <summary>
        /// Raycasts the mouse against grid tiles, converts the hit point to cell indices with
        /// GetXZ, and returns whatever the grid holds at those indices.
        /// </summary>
        public GridXZObject ReturnCurrentGridObject(GridXZ<GridXZObject> gridXZ)
        {
            Vector3 mouseWorldPosition = GetComponent<RaycastManager>().GetMouseWorldPosition(RaycastTargets.GridTile);
            gridXZ.GetXZ(mouseWorldPosition, out int x, out int z);
            return gridXZ.GetGridObject(x, z);
        }

        /// <summary>
        /// The placeable and direction come from the ghost's fields, not from parameters, so the
        /// ghost selection must be set before this is called.
        /// </summary>
        public BuildPlaceableObjectClass BuildPlaceableObject(
            PlaceableBuildLayer placeableBuildLayer,
            GridCreationManager gridCreationManager)
        {
            GhostObjectManager ghostObjectManager = GetComponent<GhostObjectManager>();
            MapPlaceable placeableToBuild = ghostObjectManager.ghostMapPlaceable;
            PlaceableDIR placeableDir = ghostObjectManager.ghostPlaceableDir;

            // The hovered cell is resolved through the helper, which is given this component and
            // the raycaster. The mouse point itself is sampled again just below.
            GridXZObject gridXZObject =
                GridXZObjectHelper.ReturnCurrentGridObject(GetComponent<BuildObjectManager>(), GetComponent<RaycastManager>(), gridCreationManager);
            
            Vector3 mouseWorldPosition = GetComponent<RaycastManager>().GetMouseWorldPosition(RaycastTargets.GridTile);
            Vector3 buildOffset = PlaceableBuildLayerHelper.ReturnBuildOffset(placeableBuildLayer);
            // Combines the raw mouse point, the hovered cell, the grid, the layer's height offset,
            // the placeable's footprint and its direction. GhostObjectManager uses the same
            // computation, so a built object lands where the preview was shown.
            Vector3 buildPos = PlaceableObjectHelper.ReturnNewPosition(mouseWorldPosition, gridXZObject, gridCreationManager.ReturnGrid(), buildOffset, placeableToBuild, placeableDir);
            Quaternion buildRotation = PlaceableObjectHelper.ReturnNewRotation(placeableDir);

            GameObject baseObject = gridXZObject.BuildPlaceable(
                placeableToBuild,
                placeableDir,
                placeableBuildLayer,
                PlaceableBuildSlot.BASE,
                buildPos,
                buildRotation
            );
            
            // Slot order decides the result: if the cell accepts the placeable in BASE, EDGE and
            // MIDDLE are never tried.
            if (baseObject != null)
            {
                return new BuildPlaceableObjectClass(PlaceableBuildSlot.BASE, baseObject, gridXZObject, placeableToBuild, placeableDir);
            }
            
            GameObject edgeObject = gridXZObject.BuildPlaceable(
                placeableToBuild,
                placeableDir,
                placeableBuildLayer,
                PlaceableBuildSlot.EDGE,
                buildPos,
                buildRotation
            );
            
            if (edgeObject != null)
            {
                return new BuildPlaceableObjectClass(PlaceableBuildSlot.EDGE, edgeObject, gridXZObject, placeableToBuild, placeableDir);
            }
            
            GameObject middleObject = gridXZObject.BuildPlaceable(
                placeableToBuild,
                placeableDir,
                placeableBuildLayer,
                PlaceableBuildSlot.MIDDLE,
                buildPos,
                buildRotation
            );
            
            if (middleObject != null)
            {
                return new BuildPlaceableObjectClass(PlaceableBuildSlot.MIDDLE, middleObject, gridXZObject, placeableToBuild, placeableDir);
            }

            // NONE with a null object means no slot accepted the placeable. Callers must check the
            // slot or the object before using it; the cell, placeable and direction are still
            // filled in.
            return new BuildPlaceableObjectClass(PlaceableBuildSlot.NONE, null, gridXZObject, placeableToBuild, placeableDir);
        }

        /// <summary>
        /// Returns false when the hovered cell has no prefab matching the ghost's placeable,
        /// direction and layer. Otherwise it returns whatever the cell's DestroyPlaceable reports.
        /// </summary>
        public bool DestroyPlaceableObject(PlaceableBuildLayer placeableBuildLayer, GridCreationManager gridCreationManager)
        {
            GhostObjectManager ghostObjectManager = GetComponent<GhostObjectManager>();
            MapPlaceable placeableToBuild = ghostObjectManager.ghostMapPlaceable;
            PlaceableDIR placeableDir = ghostObjectManager.ghostPlaceableDir;
            
            GridXZObject gridXZObject =
                GridXZObjectHelper.ReturnCurrentGridObject(GetComponent<BuildObjectManager>(), GetComponent<RaycastManager>(), gridCreationManager);

            PlaceablePrefab placeablePrefab =
                gridXZObject.ReturnCurrentPlaceablePrefab(placeableToBuild, placeableDir, placeableBuildLayer);

            if (placeablePrefab == null)
            {
                return false;
            }

            // The cell, placeable and slot are read from the found prefab, not from the hovered
            // cell or the ghost. The direction, however, is the ghost's current one.
            return placeablePrefab.GridXZObject().DestroyPlaceable(placeablePrefab.MapPlaceable(), placeableDir, placeableBuildLayer,
                placeablePrefab.PlaceableBuildSlot());
        }
    }

    /// <summary>
    /// Plain result of a build attempt. PlaceablePrefab.SetData copies its slot, cell, placeable
    /// and direction onto the spawned object.
    /// </summary>
    public class BuildPlaceableObjectClass
    {
        public PlaceableBuildSlot PlaceableBuildSlot;
        public GameObject BaseObject;
        public GridXZObject GridXZObject;
        public MapPlaceable MapPlaceable;
        public PlaceableDIR PlaceableDir;

        public BuildPlaceableObjectClass(PlaceableBuildSlot placeableBuildSlot, GameObject baseObject, GridXZObject gridXZObject, MapPlaceable mapPlaceable, PlaceableDIR placeableDir)
        {
            PlaceableBuildSlot = placeableBuildSlot;
            BaseObject = baseObject;
            GridXZObject = gridXZObject;
            MapPlaceable = mapPlaceable;
            PlaceableDir = placeableDir;
        }
    }
}
