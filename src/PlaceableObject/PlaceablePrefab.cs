/*
 * Component on each placeable instance. SetData records the cell, placeable, layer, slot and
 * direction the instance occupies, and the getters expose these for destroying. Every frame,
 * Update applies the material mapped to the current build state to all child MeshRenderers. It
 * also disables child MeshColliders while in the Ghost state. GhostObjectManager switches the
 * state between Normal, Selected and Ghost.
 */
using RenviRia.IXVALIN.Dictionary;
using RenviRia.IXVALIN.Enums;
using RenviRia.IXVALIN.GridSystem;
using RenviRia.IXVALIN.MapCreator;
using UnityEngine;

namespace RenviRia.IXVALIN.PlaceableObject
{
    public class PlaceablePrefab : MonoBehaviour
    {
        private GridXZObject _gridXZObject;
        private MapPlaceable _mapPlaceable;
        
        [Header("Material States")]
        [SerializeField] 
        private CurrentPlaceableBuildStateDictionary currentPlaceableBuildStateDictionary;
        
        [SerializeField] 
        private CurrentPlaceableBuildState currentPlaceableBuildState;

        [Header("Build Layer")]
        [SerializeField] 
        private PlaceableBuildLayer placeableBuildLayer;

        [Header("Placeable Build Slot")]
        [SerializeField] 
        private PlaceableBuildSlot placeableBuildSlot;
        
        [Header("Placeable Build Direction")]
        [SerializeField] 
        private PlaceableDIR placeableDir;

        private void Update()
        {
            // If the current state has no entry in the dictionary, neither the materials nor the
            // colliders are touched that frame.
            if (!currentPlaceableBuildStateDictionary.ContainsKey(currentPlaceableBuildState))
            {
                return;
            }
            
            foreach (var meshRenderer in GetComponentsInChildren<MeshRenderer>())
            {
                meshRenderer.material = currentPlaceableBuildStateDictionary[currentPlaceableBuildState];
            }

            foreach (var meshCollider in GetComponentsInChildren<MeshCollider>())
            {
                // In the Ghost state the preview's mesh colliders are off, so raycasts and physics
                // do not hit them. Every other state turns them back on.
                meshCollider.enabled = currentPlaceableBuildState != CurrentPlaceableBuildState.GhostBuilding;
            }
        }
        
        /// <summary>
        /// Also resets the state to NormalBuilding, so a freshly built object stops showing any
        /// ghost look it was spawned with.
        /// </summary>
        public void SetData(PlaceableBuildLayer placeableBuildLayer, BuildPlaceableObjectClass buildPlaceableObjectClass)
        {
            this.placeableBuildLayer = placeableBuildLayer;
            placeableBuildSlot = buildPlaceableObjectClass.PlaceableBuildSlot;
            _gridXZObject = buildPlaceableObjectClass.GridXZObject;
            _mapPlaceable = buildPlaceableObjectClass.MapPlaceable;
            placeableDir = buildPlaceableObjectClass.PlaceableDir;
            SetCurrentPlaceableBuildState(CurrentPlaceableBuildState.NormalBuilding);
        }

        public void SetCurrentPlaceableBuildState(CurrentPlaceableBuildState currentPlaceableBuildState)
        {
            this.currentPlaceableBuildState = currentPlaceableBuildState;
        }
        
        /// <summary>
        /// These getters return the values set by SetData. The two private fields stay null until
        /// SetData is called.
        /// </summary>
        public GridXZObject GridXZObject()
        {
            return _gridXZObject;
        }
        
        public MapPlaceable MapPlaceable()
        {
            return _mapPlaceable;
        }

        public PlaceableBuildLayer PlaceableBuildLayer()
        {
            return placeableBuildLayer;
        }
        
        public PlaceableBuildSlot PlaceableBuildSlot()
        {
            return placeableBuildSlot;
        }
        
        public PlaceableDIR PlaceableDIR()
        {
            return placeableDir;
        }
    }
}
