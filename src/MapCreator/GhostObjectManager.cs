/*
 * Keeps a preview ("ghost") of the placeable chosen for building and moves it to the cell under
 * the mouse. SetGhostBuilding changes the choice and destroys the current preview instance. The
 * next UpdateGhostBuildingVisual spawns the new prefab and then positions it with the same math
 * BuildObjectManager uses for building. If the hovered cell already holds a matching placed
 * prefab, the preview is hidden and that prefab is marked Selected; otherwise the preview is shown
 * in the Ghost state. _lastPlaceablePrefab remembers the highlighted prefab, so the highlight is
 * reset to Normal on the next update.
 */
using UnityEngine;
using RenviRia.IXVALIN.Enums;
using RenviRia.IXVALIN.GridSystem;
using RenviRia.IXVALIN.Helpers;
using RenviRia.IXVALIN.PlaceableObject;
using RenviRia.IXVALIN.Raycast;

namespace RenviRia.IXVALIN.MapCreator
{
    [RequireComponent(typeof(BuildObjectManager))]
    [RequireComponent(typeof(RaycastManager))]
    public class GhostObjectManager : MonoBehaviour
    {
        /// <summary>
        /// A null ghostMapPlaceable means nothing is picked. BuildObjectManager reads these three
        /// fields directly.
        /// </summary>
        public MapPlaceable ghostMapPlaceable;
        public GameObject ghostGameObject;
        public PlaceableDIR ghostPlaceableDir;

        /// <summary>
        /// The placed prefab currently shown as Selected, or null when none is highlighted.
        /// </summary>
        private PlaceablePrefab _lastPlaceablePrefab;
        
        public void SetGhostBuilding(MapPlaceable mapPlaceable)
        {
            // The field is not cleared here. UpdateGhostBuildingVisual spawns the new prefab once
            // Unity reports the destroyed reference as null.
            if (ghostGameObject != null)
            {
                Destroy(ghostGameObject);
            }
            
            ghostMapPlaceable = mapPlaceable;
        }

        /// <summary>
        /// Ignored while no preview instance exists. The direction persists across SetGhostBuilding
        /// calls.
        /// </summary>
        public void RotateGhostBuilding(bool negativeRotation)
        {
            if (ghostGameObject == null)
            {
                return;
            }

            ghostPlaceableDir = PlaceableDIRHelper.GetNextDirection(ghostPlaceableDir, negativeRotation);
        }

        /// <summary>
        /// Until a placeable is picked, only drops the last highlight; spawns the ghost on first
        /// use, then moves it and sets its look.
        /// </summary>
        public void UpdateGhostBuildingVisual(PlaceableBuildLayer placeableBuildLayer, GridCreationManager gridCreationManager)
        {
            if (ghostMapPlaceable == null)
            {
                if (_lastPlaceablePrefab != null)
                {
                    _lastPlaceablePrefab.SetCurrentPlaceableBuildState(CurrentPlaceableBuildState.NormalBuilding);
                    _lastPlaceablePrefab = null;
                }
                return;
            }
            
            if (ghostGameObject == null)
            {
                // Spawned as a child of this transform at the origin.
                // UpdateGhostPositionAndRotation moves it to the hovered cell straight after.
                ghostGameObject = CustomInstantiate.Instantiate(ghostMapPlaceable.placeablePrefab, transform, Vector3.zero, Quaternion.identity);
            }
            
            var gridXZObject = GridXZObjectHelper.ReturnCurrentGridObject(GetComponent<BuildObjectManager>(), GetComponent<RaycastManager>(), gridCreationManager);
            
            Vector3 mouseWorldPosition = GetComponent<RaycastManager>().GetMouseWorldPosition(RaycastTargets.GridTile);
            
            UpdateGhostPositionAndRotation(gridXZObject, gridCreationManager, placeableBuildLayer, mouseWorldPosition);
            UpdateGhostMaterial(placeableBuildLayer, gridXZObject);
        }

        private void UpdateGhostMaterial(PlaceableBuildLayer placeableBuildLayer, GridXZObject gridXZObject)
        {
            if (gridXZObject == null)
            {
                return;
            }

            PlaceablePrefab ghostPlaceablePrefab = ghostGameObject.GetComponent<PlaceablePrefab>();

            // The previous highlight is reset first so that at most one prefab stays Selected. If
            // the same prefab is still hovered, the lookup below sets it back to Selected in the
            // same call.
            if (_lastPlaceablePrefab != null)
            {
                _lastPlaceablePrefab.SetCurrentPlaceableBuildState(CurrentPlaceableBuildState.NormalBuilding);
            }
            PlaceablePrefab prefab = gridXZObject.ReturnCurrentPlaceablePrefab(
                ghostMapPlaceable,
                ghostPlaceableDir,
                placeableBuildLayer
            );
            // A matching placed prefab takes over the preview's role: the ghost is hidden and the
            // existing object is highlighted instead.
            if (prefab != null)
            {
                ghostGameObject.SetActive(false);
                prefab.SetCurrentPlaceableBuildState(CurrentPlaceableBuildState.SelectedBuilding);
                _lastPlaceablePrefab = prefab;
            }
            else
            {
                ghostGameObject.SetActive(true);
                ghostPlaceablePrefab.SetCurrentPlaceableBuildState(CurrentPlaceableBuildState.GhostBuilding);
                _lastPlaceablePrefab = null;
            }
        }

        /// <summary>
        /// Mirrors the position and rotation computation in
        /// BuildObjectManager.BuildPlaceableObject, so the preview matches the build result.
        /// </summary>
        private void UpdateGhostPositionAndRotation(GridXZObject gridXZObject, GridCreationManager gridCreationManager, PlaceableBuildLayer placeableBuildLayer, Vector3 mouseWorldPosition)
        {
            Vector3 buildOffset = PlaceableBuildLayerHelper.ReturnBuildOffset(placeableBuildLayer);
            
            Vector3 pos = PlaceableObjectHelper.ReturnNewPosition(mouseWorldPosition, gridXZObject, gridCreationManager.ReturnGrid(), buildOffset, ghostMapPlaceable, ghostPlaceableDir);
            Quaternion rot = PlaceableObjectHelper.ReturnNewRotation(ghostPlaceableDir);

            TransformMover.INSTANCE.MoveTransform(MoveType.WorldPosition, ghostGameObject.transform, pos, true);
            TransformRotator.INSTANCE.RotateTransform(RotationType.WorldPosition, ghostGameObject.transform, rot, true);
        }
    }
}
