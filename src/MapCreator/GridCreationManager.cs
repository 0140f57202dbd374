/*
 * Holds the inspector settings for the main grid and builds it in CreateGrid. ReturnGrid returns
 * null until CreateGrid has run, so the build and ghost code depends on CreateGrid being called
 * first.
 */
using RenviRia.IXVALIN.GridSystem;
using UnityEngine;

namespace RenviRia.IXVALIN.MapCreator
{
    public class GridCreationManager : MonoBehaviour
    {
        [Header("Grid Settings")]
        [SerializeField] 
        private Vector3 originPosition;

        [SerializeField] 
        private GameObject cellTexturePrefab;
        
        [SerializeField] 
        private int mainGridWidth;

        [SerializeField] 
        private int mainGridHeight;

        [SerializeField] 
        private float mainGridCellSize;

        private GridXZ<GridXZObject> _mainGridXZ;
        
        public GridXZ<GridXZObject> ReturnGrid()
        {
            return _mainGridXZ;
        }
        
        public void CreateGrid()
        {
            // The factory creates one GridXZObject per cell and passes it the grid, its x and z
            // indices, and the GameObject and Transform the grid supplies.
            _mainGridXZ = new GridXZ<GridXZObject>(mainGridWidth, mainGridHeight, mainGridCellSize, originPosition, cellTexturePrefab, transform,
                (GridXZ<GridXZObject> grid, int x, int z, GameObject g, Transform t) => new GridXZObject(grid, x, z, g, t));
        }
    }
}
