/*
 * Gives static access to the inspector-filled list of placeables. INSTANCE is null until Awake
 * runs, so calling either static method earlier throws a NullReferenceException.
 */
using UnityEngine;
using System.Collections.Generic;
using RenviRia.IXVALIN.Enums;

namespace RenviRia.IXVALIN.PlaceableObject
{
    public class PlaceableObjectLibrary : MonoBehaviour
    {
        public static PlaceableObjectLibrary INSTANCE;

        [Header("Placeable Object Library")]
        [SerializeField] 
        private List<MapPlaceable> mapPlaceableMap = new List<MapPlaceable>();

        private void Awake()
        {
            INSTANCE = this;
        }

        /// <summary>
        /// Returns the live list, so changes made by a caller alter the library itself.
        /// </summary>
        public static List<MapPlaceable> ReturnPlaceableLibrary()
        {
            return INSTANCE.mapPlaceableMap;
        }
        
        /// <summary>
        /// Builds a new list holding only the entries of the given category, in library order. It
        /// is empty when none match.
        /// </summary>
        public static List<MapPlaceable> ReturnPlaceableLibrary(PlaceableObjectType placeableObjectType)
        {
            List<MapPlaceable> mapPlaceableLib = new List<MapPlaceable>();
            foreach (var mapPlaceable in INSTANCE.mapPlaceableMap)
            {
                if (mapPlaceable.placeableObjectType == placeableObjectType)
                {
                    mapPlaceableLib.Add(mapPlaceable);
                }
            }

            return mapPlaceableLib;
        }
    }
}
