/*
 * ScriptableObject describing one placeable: its category, prefab, allowed slot flags, library
 * icon, footprint, music type and grid snapping. GetGridPositionList expands the footprint into
 * the cell coordinates it covers for a given direction.
 */
using System.Collections.Generic;
using RenviRia.IXVALIN.Enums;
using UnityEngine;

namespace RenviRia.IXVALIN
{
    public class MapPlaceable : ScriptableObject
    {
        [Header("Placeable Object Type")]
        public PlaceableObjectType placeableObjectType;
        
        [Header("Placeable Prefab")]
        public GameObject placeablePrefab;
        public bool canBePlacedOnBase;
        
        public bool canBePlacedOnEdge;
        
        public bool canBePlacedInMiddle;
        
        public bool canBePlacedAtHigherLevels;

        [Header("GUI")]
        public Sprite librarySprite;
        
        [Header("Grid Settings")]
        public int width;

        public int height;

        /// <summary>
        /// For Down and Up the footprint is width by height; for Left and Right the two are
        /// swapped. Example: width 2, height 3, offset (5,5), Up gives
        /// (5,5),(5,6),(5,7),(6,5),(6,6),(6,7), while Left gives x 5..7 by z 5..6. Any other
        /// direction value falls into the default branch and is treated like Down and Up.
        /// </summary>
        public List<Vector2Int> GetGridPositionList(Vector2Int offset, PlaceableDIR placeableDir)
        {
            List<Vector2Int> gridPositionList = new List<Vector2Int>();
            switch (placeableDir)
            {
                default:
                case PlaceableDIR.Down:
                case PlaceableDIR.Up:
                    for (int x = 0; x < width; x++)
                    {
                        for (int z = 0; z < height; z++)
                        {
                            gridPositionList.Add(offset + new Vector2Int(x, z));
                        }
                    }
                    break;
                case PlaceableDIR.Left:
                case PlaceableDIR.Right:
                    for (int x = 0; x < height; x++)
                    {
                        for (int z = 0; z < width; z++)
                        {
                            gridPositionList.Add(offset + new Vector2Int(x, z));
                        }
                    }
                    break;
            }
            
            return gridPositionList;
        }

        [Header("Music Settings")]
        public MusicType musicType;

        [Header("Placeable Settings")]
        public bool snapToGrid = true;
    }
}
