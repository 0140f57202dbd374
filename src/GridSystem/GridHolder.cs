/*
 * Tracks what is built on one grid cell in three slots: a base piece, one edge wall per
 * PlaceableDIR, and a middle piece. SetBaseData spawns a placeable's prefab into a slot and stores
 * both its data and the spawned GameObject. DestroyData destroys a slot's GameObject and nulls its
 * data. Clearing the base also clears the middle piece and every edge wall.
 */
using RenviRia.IXVALIN.Enums;
using RenviRia.IXVALIN.GridSystem;
using RenviRia.IXVALIN.Helpers;
using System.Collections.Generic;
using UnityEngine;

namespace RenviRia.IXVALIN.GridSystem
{
    public class GridHolder
    {
        /// <summary>
        /// Null when the cell has no base; set by SetBaseData and nulled by DestroyData for the
        /// BASE slot.
        /// </summary>
        public MapPlaceable BaseMapPlaceable;
        public GameObject BasePrefab;
        public PlaceableDIR BaseDirection;

        public Dictionary<PlaceableDIR, EdgeWall> EdgeWalls = new();

        public MapPlaceable MiddleMapPlaceable;
        public GameObject MiddlePrefab;
        public PlaceableDIR MiddleDirection;

        public void SetBaseData(MapPlaceable mapPlaceable, GameObject cellTexturePrefab,
            PlaceableDIR placeableDir, PlaceableBuildSlot placeableBuildSlot, Vector3 location, Quaternion rotation)
        {
            // With no base yet, new pieces are parented under the cell texture. After that they go
            // under the base, and destroying a parent in Unity also removes its children.
            var transform = BasePrefab == null ? cellTexturePrefab.transform : BasePrefab.transform;

            switch (placeableBuildSlot)
            {
                case PlaceableBuildSlot.BASE:
                    BaseMapPlaceable = mapPlaceable;
                    BasePrefab = CustomInstantiate.Instantiate(mapPlaceable.placeablePrefab, transform,
                        location, rotation);

                    BaseDirection = placeableDir;
                    break;
                case PlaceableBuildSlot.EDGE:
                    EdgeWall edgeWall = new()
                    {
                        MapPlaceableObject = mapPlaceable,
                        EdgeWallPrefab = CustomInstantiate.Instantiate(mapPlaceable.placeablePrefab, transform, location, rotation),
                    };
                    // Walls are keyed by direction, so a second wall on the same side replaces the
                    // stored record.
                    EdgeWalls[placeableDir] = edgeWall;
                    break;
                case PlaceableBuildSlot.MIDDLE:
                    MiddleMapPlaceable = mapPlaceable;
                    MiddlePrefab = CustomInstantiate.Instantiate(mapPlaceable.placeablePrefab, transform,
                        location, rotation);

                    MiddleDirection = placeableDir;
                    break;
            }
        }

        /// <summary>
        /// For EDGE, a wall must have been stored for placeableDir at some point, or the dictionary
        /// indexer throws KeyNotFoundException.
        /// </summary>
        public void DestroyData(PlaceableBuildSlot placeableBuildSlot, PlaceableDIR placeableDir)
        {
            if (placeableBuildSlot == PlaceableBuildSlot.MIDDLE
                || placeableBuildSlot == PlaceableBuildSlot.BASE)
            {
                GameObject.Destroy(MiddlePrefab);
                MiddleMapPlaceable = null;
            }

            if (placeableBuildSlot == PlaceableBuildSlot.EDGE)
            {
                GameObject.Destroy(EdgeWalls[placeableDir].EdgeWallPrefab);
                // The key stays in EdgeWalls; only its data is nulled.
                EdgeWalls[placeableDir].MapPlaceableObject = null;
            }

            if (placeableBuildSlot == PlaceableBuildSlot.BASE)
            {
                foreach (var edgeWall in EdgeWalls)
                {
                    GameObject.Destroy(edgeWall.Value.EdgeWallPrefab);
                    edgeWall.Value.MapPlaceableObject = null;
                }
                GameObject.Destroy(BasePrefab);
                BaseMapPlaceable = null;
            }
        }
    }

    /// <summary>
    /// Pairs a placed wall's data with its spawned GameObject.
    /// </summary>
    public class EdgeWall
    {
        public MapPlaceable MapPlaceableObject;
        public GameObject EdgeWallPrefab;
    }
}
