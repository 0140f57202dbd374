using RenviRia.IXVALIN.Enums;

using System.Collections.Generic;
using UnityEngine;
using RenviRia.IXVALIN.PlaceableObject;
using RenviRia.IXVALIN.Helpers;


namespace RenviRia.IXVALIN.GridSystem
{
    /// <summary>
    /// One grid cell, holding a shared GridHolder for each layer it is on and the origin of the
    /// object that covers it.
    /// </summary>
    public class GridXZObject
    {
        private GridXZ<GridXZObject> _gridXZ = default;

        private GameObject _cellTexturePrefab = default;

        private Vector2Int _originPosition = default;

        private int _x = default;
        private int _z = default;

        /// <summary>
        /// Cells covered by a multi-cell object share the same GridHolder instance for that layer.
        /// </summary>
        public Dictionary<PlaceableBuildLayer, GridHolder> BuildingLibrary = new Dictionary<PlaceableBuildLayer, GridHolder>();

        public GridXZObject(GridXZ<GridXZObject> gridXZ, int x, int z, GameObject cellTexturePrefab, Transform textureParent)
        {
            _gridXZ = gridXZ;
            _x = x;
            _z = z;

            // With no prefab given, the cell has no visual and passes a null texture on to its
            // holders.
            if(cellTexturePrefab != null)
            {
                _cellTexturePrefab = CustomInstantiate.Instantiate(cellTexturePrefab, textureParent, gridXZ.GetWorldPosition(x, z), Quaternion.identity);
            }
        }

        #region gets
        public GridXZ<GridXZObject> GridXZ()
        {
            return _gridXZ;
        }

        public int X()
        {
            return _x;
        }

        public int Z()
        {
            return _z;
        }
        #endregion

        #region Building System

       
        /// <summary>
        /// Builds a our object on the invoking grid X z position.
        /// </summary>
        /// <param name="mapPlaceable">The scriptable data relating to the map placeable object.</param>
        /// <param name="placeableDir">The direction the object should face.</param>
        /// <param name="placeableBuildLayer">Which layer to build on.</param>
        /// <param name="placeableBuildSlot">Which slot to place in the grid.</param>
        /// <param name="location">The location to build the object.</param>
        /// <param name="rotation">The rotation the object should be built in.</param>
        /// <returns>The built object, or null if it could not be built.</returns>
        public GameObject BuildPlaceable(MapPlaceable mapPlaceable, PlaceableDIR placeableDir, PlaceableBuildLayer placeableBuildLayer,
                                         PlaceableBuildSlot placeableBuildSlot,
                                         Vector3 location, Quaternion rotation)
        {
            // A fresh holder is only stored through OverrideDataInALlPositions, so a failed build
            // leaves no entry behind.
            GridHolder gridHolder = BuildingLibrary.ContainsKey(placeableBuildLayer) ? BuildingLibrary[placeableBuildLayer]
                                                                                     : new GridHolder();

            switch (placeableBuildSlot)
            {
                
                case PlaceableBuildSlot.BASE:
                    // The build is refused if any cell under the footprint already has something
                    // in this slot on this layer.
                    if (ReturnCurrentObject(mapPlaceable, placeableDir, placeableBuildLayer, PlaceableBuildSlot.BASE) != null) return null;
                    if (mapPlaceable.canBePlacedOnBase == false) return null;

                    gridHolder.SetBaseData(mapPlaceable, _cellTexturePrefab, placeableDir, PlaceableBuildSlot.BASE, location, rotation);

                    // This spreads the holder to every footprint cell that has none yet on this
                    // layer, and marks this cell as their origin.
                    OverrideDataInALlPositions(mapPlaceable, placeableDir, new Vector2Int(_x, _z), placeableBuildLayer, gridHolder);

                    return gridHolder.BasePrefab;

                case PlaceableBuildSlot.EDGE:
                    if (ReturnCurrentObject(mapPlaceable, placeableDir, placeableBuildLayer, PlaceableBuildSlot.EDGE) != null) return null;

                    if (mapPlaceable.canBePlacedOnEdge == false) return null;

                    gridHolder.SetBaseData(mapPlaceable, _cellTexturePrefab, placeableDir, PlaceableBuildSlot.EDGE, location, rotation);

                    OverrideDataInALlPositions(mapPlaceable, placeableDir, new Vector2Int(_x, _z), placeableBuildLayer, gridHolder);

                    // This assumes SetBaseData has added an EdgeWalls entry for this direction.
                    return gridHolder.EdgeWalls[placeableDir].EdgeWallPrefab;
                    

                case PlaceableBuildSlot.MIDDLE:
                    if (ReturnCurrentObject(mapPlaceable, placeableDir, placeableBuildLayer, PlaceableBuildSlot.MIDDLE) != null) return null;
                    if (mapPlaceable.canBePlacedInMiddle == false) return null;

                    gridHolder.SetBaseData(mapPlaceable, _cellTexturePrefab, placeableDir, PlaceableBuildSlot.MIDDLE, location, rotation);

                    OverrideDataInALlPositions(mapPlaceable, placeableDir, new Vector2Int(_x, _z), placeableBuildLayer, gridHolder);

                    return gridHolder.MiddlePrefab;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Destroys a placeable object that is using this grid x z objects position.
        /// </summary>
        /// <param name="mapPlaceable">The object to remove from the grid position.</param>
        /// <param name="placeableDir">The direction the object is currently in.</param>
        /// <param name="placeableBuildLayer">The layer the object has been built on.</param>
        /// <param name="placeableBuildSlot">What type of object is it: edge, base or middle.</param>
        public bool DestroyPlaceable(MapPlaceable mapPlaceable, PlaceableDIR placeableDir, PlaceableBuildLayer placeableBuildLayer,
                                     PlaceableBuildSlot placeableBuildSlot)
        {
            GridHolder gridHolder = BuildingLibrary.ContainsKey(placeableBuildLayer) ? BuildingLibrary[placeableBuildLayer]
                                                                                     : new GridHolder();

            switch (placeableBuildSlot)
            {
                case PlaceableBuildSlot.BASE:
                    // Removal is only skipped when the footprint is empty and the item can use
                    // this slot; an item that cannot use it goes on to DestroyData.
                    if (ReturnCurrentObject(mapPlaceable, placeableDir, placeableBuildLayer, PlaceableBuildSlot.BASE) == null
                        && mapPlaceable.canBePlacedOnBase) return false;

                    gridHolder.DestroyData(PlaceableBuildSlot.BASE, placeableDir);
                    return true;

                case PlaceableBuildSlot.EDGE:
                    if (ReturnCurrentObject(mapPlaceable, placeableDir, placeableBuildLayer, PlaceableBuildSlot.EDGE) == null 
                        && mapPlaceable.canBePlacedOnEdge) return false;

                    gridHolder.DestroyData(PlaceableBuildSlot.EDGE, placeableDir);
                    return true;

                case PlaceableBuildSlot.MIDDLE:
                    if (ReturnCurrentObject(mapPlaceable, placeableDir, placeableBuildLayer, PlaceableBuildSlot.MIDDLE) == null
                        && mapPlaceable.canBePlacedInMiddle) return false;

                    gridHolder.DestroyData(PlaceableBuildSlot.MIDDLE, placeableDir);
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first placeable object a grid overliaps with.
        /// </summary>
        /// <param name="mapPlaceable">The object to check the grid slot with.</param>
        /// <param name="placeableDir">The direction that object is currently in.</param>
        /// <param name="placeableBuildLayer">The build layer which the object is placed in.</param>
        /// <returns>Returns a placeable prefab, which is the first place overlaping object.</returns>
        public PlaceablePrefab ReturnCurrentPlaceablePrefab(MapPlaceable mapPlaceable, PlaceableDIR placeableDir, PlaceableBuildLayer placeableBuildLayer)
        {
            GameObject basePlaceablePrefab = ReturnCurrentObject(mapPlaceable, placeableDir, placeableBuildLayer, PlaceableBuildSlot.BASE);
            GameObject edgePlaceablePrefab = ReturnCurrentObject(mapPlaceable, placeableDir, placeableBuildLayer, PlaceableBuildSlot.EDGE);
            GameObject middlePlaceablePrefab = ReturnCurrentObject(mapPlaceable, placeableDir, placeableBuildLayer, PlaceableBuildSlot.MIDDLE);

            if (basePlaceablePrefab != null && mapPlaceable.canBePlacedOnBase) return basePlaceablePrefab.GetComponent<PlaceablePrefab>();
            if (edgePlaceablePrefab != null && mapPlaceable.canBePlacedOnEdge) return edgePlaceablePrefab.GetComponent<PlaceablePrefab>();
            if (middlePlaceablePrefab != null && mapPlaceable.canBePlacedInMiddle) return middlePlaceablePrefab.GetComponent<PlaceablePrefab>();

            return null;
        }

        /// <summary>
        /// Returns the current data that was found on grid objects.
        /// </summary>
        /// <param name="mapPlaceable">The object to check where there is currently overlaping objects.</param>
        /// <param name="placeableDir">The direction the object is currently in.</param>
        /// <param name="placeableBuildLayer">The build layer to check.</param>
        /// <param name="placeableBuildSlot">The slot to check: edge, base or middle.</param>
        private GameObject ReturnCurrentObject(MapPlaceable mapPlaceable, PlaceableDIR placeableDir, PlaceableBuildLayer placeableBuildLayer,
                                               PlaceableBuildSlot placeableBuildSlot)
        {
            // Returns the first occupied slot found in footprint order, so one hit anywhere blocks
            // the whole footprint.
            List<Vector2Int> overlapPositions = mapPlaceable.GetGridPositionList(new Vector2Int(_x, _z), placeableDir);

            foreach (Vector2Int position in overlapPositions)
            {
                GridXZObject gridXZObject = _gridXZ.GetGridObject(position.x, position.y);
                if(gridXZObject == null) continue;
                if(gridXZObject.BuildingLibrary.ContainsKey(placeableBuildLayer) == false) continue;
                switch (placeableBuildSlot)
                {
                    case PlaceableBuildSlot.BASE:
                        if(gridXZObject.BuildingLibrary[placeableBuildLayer].BasePrefab == null) break;
                        return gridXZObject.BuildingLibrary[placeableBuildLayer].BasePrefab;

                    case PlaceableBuildSlot.EDGE:
                        // The break only leaves the switch, so the search goes on to the next
                        // footprint cell.
                        if(gridXZObject.BuildingLibrary[placeableBuildLayer].EdgeWalls.ContainsKey(placeableDir) == false) 
                        {
                            break;
                        }
                        return gridXZObject.BuildingLibrary[placeableBuildLayer].EdgeWalls[placeableDir].EdgeWallPrefab;

                    case PlaceableBuildSlot.MIDDLE:
                        if(gridXZObject.BuildingLibrary[placeableBuildLayer].MiddlePrefab == null) break;
                        return gridXZObject.BuildingLibrary[placeableBuildLayer].MiddlePrefab;
                }
            }

            return null;
        }

        /// <summary>
        /// Overrides graded objects so they reference the origin point on the grid.
        /// </summary>
        /// <param name="mapPlaceable">The object to override.</param>
        /// <param name="placeableDir">The direction the object is currently in.</param>
        /// <param name="origin">The position the middle of the object is currently placed at.</param>
        private void OverrideDataInALlPositions(MapPlaceable mapPlaceable, PlaceableDIR placeableDir, Vector2Int origin,
                                                PlaceableBuildLayer placeableBuildLayer, GridHolder gridHolder)
        {
            List<Vector2Int> overlapPositions = mapPlaceable.GetGridPositionList(origin, placeableDir);

            foreach (Vector2Int position in overlapPositions)
            {
                GridXZObject gridXZObject = _gridXZ.GetGridObject(position.x, position.y);
                if(gridXZObject == null) continue;
                // Cells that already have a holder on this layer keep it, so two objects may hold
                // different holders across a footprint.
                if(gridXZObject.BuildingLibrary.ContainsKey(placeableBuildLayer) == false)
                {
                    gridXZObject.BuildingLibrary[placeableBuildLayer] = gridHolder;
                }
                // The origin is rewritten even for cells that kept their old holder.
                gridXZObject._originPosition = origin;
            }
        }
        #endregion
    }
}
