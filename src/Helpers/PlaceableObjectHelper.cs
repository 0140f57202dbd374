/*
 * Computes the world position and rotation for placing a piece. The position starts at the given
 * cell, or at the grid cell under the mouse when no cell is passed, or at the raw mouse point if
 * the piece does not snap. The direction's footprint offset times the cell size and the layer
 * offset are then added.
 */
using RenviRia.IXVALIN.Enums;
using RenviRia.IXVALIN.GridSystem;
using UnityEngine;

namespace RenviRia.IXVALIN.Helpers
{
    public class PlaceableObjectHelper
    {
        public static Vector3 ReturnNewPosition(Vector3 mouseWorldPosition,
            GridXZObject gridXZObject, GridXZ<GridXZObject> gridXZ, Vector3 levelOffset, 
            MapPlaceable mapPlaceable, PlaceableDIR placeableDir)
        {
            Vector3 placeableFound = gridXZObject == null ? gridXZ.ReturnGridWorldPosition(mouseWorldPosition)
                : gridXZObject.GridXZ().GetWorldPosition(gridXZObject.X(), gridXZObject.Z());

            Vector3 currentPosition = mapPlaceable.snapToGrid == false ? mouseWorldPosition : placeableFound;

            Vector2Int placeableOffset = PlaceableDIRHelper.GetRotationOffset(placeableDir, mapPlaceable);

            // The cell size comes from the cell's own grid when a cell is passed.
            float cellSize = gridXZObject == null ? gridXZ.CellSize() : gridXZObject.GridXZ().CellSize();

            Vector3 newPosition = currentPosition +
                new Vector3(placeableOffset.x, 0, placeableOffset.y) * cellSize + levelOffset;

            return newPosition;
        }

        public static Quaternion ReturnNewRotation(PlaceableDIR placeableDir)
        {
            return Quaternion.Euler(0, PlaceableDIRHelper.GetRotationAngle(placeableDir), 0);
        }
    }
}
