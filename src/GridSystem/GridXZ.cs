using System;
using UnityEngine;

namespace RenviRia.IXVALIN.GridSystem
{

    /// <summary>
    /// A flat width by height grid on the XZ plane, where cell (x,z) starts at origin plus (x,0,z)
    /// times cellSize.
    /// </summary>
    public class GridXZ<TGridObject>
    {
        private int gridWidth = default;
        private int gridHeight = default;
        private float cellSize = default;
        private Vector3 originPosition = default;

        private TGridObject[,] gridArray = default;


        public float CellSize()
        {
            return cellSize;
        }

        public GridXZ(int gridWidth, int gridHeight, float cellSize, Vector3 originPosition, GameObject cellTexturePrefab, Transform textureParent, Func<GridXZ<TGridObject>, int, int, GameObject, Transform, TGridObject> createGridObject)
        {
            this.gridWidth = gridWidth;
            this.gridHeight = gridHeight;
            this.cellSize = cellSize;
            this.originPosition = originPosition;

            gridArray = new TGridObject[gridWidth, gridHeight];

            for (int x = 0; x < gridArray.GetLength(0); x++)
            {
                for (int z = 0; z < gridArray.GetLength(1); z++)
                {
                    // Each cell is built by the factory that was passed in, column by column, with
                    // x in the outer loop.
                    gridArray[x, z] = createGridObject(this, x, z, cellTexturePrefab, textureParent);
                }
            }
        }

        #region gets

        /// <summary>
        /// Returns the x and z grid tile on the map from a world position.
        /// </summary>
        /// <param name="worldPosition">The world position to find the x and z coordinates for.</param>
        /// <param name="x">The result x position as a referance point.</param>
        /// <param name="z">The result z position as a referance point.</param>
        public void GetXZ(Vector3 worldPosition, out int x, out int z)
        {
            // Flooring keeps negative offsets correct: with cellSize 2, an x offset of -0.5 gives
            // cell -1, not 0.
            x = Mathf.FloorToInt((worldPosition - originPosition).x / cellSize);
            z = Mathf.FloorToInt((worldPosition - originPosition).z / cellSize);
        }

        /// <summary>
        /// Returns the grid object at x and z. Grid Pos.
        /// </summary>
        /// <param name="x">The x position of the grid.</param>
        /// <param name="z">The z position of the grid.</param>
        public TGridObject GetGridObject(int x, int z)
        {
            // Outside the grid this gives default, which is null for reference types, and callers
            // must check for it.
            if (x >= 0 && z >= 0 && x < gridWidth && z < gridHeight)
            {
                return gridArray[x, z];
            }
            else
            {
                return default(TGridObject);
            }
        }

        /// <summary>
        /// Returns the world position from a x and z position.
        /// </summary>
        /// <param name="x">The x position of the grid.</param>
        /// <param name="z">The z position of the grid.</param>
        /// <returns>Returns a space in the world position.</returns>
        public Vector3 GetWorldPosition(int x, int z)
        {
            // This is the cell's corner, not its centre: cell (3,4) with size 2 and a zero origin
            // gives (6,0,8).
            return new Vector3(x, 0, z) * cellSize + originPosition;
        }

        /// <summary>
        /// Returns the world position from x and z middle square.
        /// </summary>
        /// <returns>Returns a space in the world position.</returns>
        public Vector3 ReturnMiddleSquarePosition()
        {
            // Integer division rounds down, so a width of 5 gives column 2 and a width of 4 also
            // gives column 2.
            int middleX = gridWidth / 2;
            int middleZ = gridHeight / 2;

            return GetWorldPosition(middleX, middleZ);
        }


        /// <summary>
        /// Returns a position that is in the world position.
        /// </summary>
        /// <param name="worldMousePosition">The world position to snap to the origin point of its grid square.</param>
        /// <returns>Returns the grid position of the x and z position.</returns>
        public Vector3 ReturnGridWorldPosition(Vector3 worldMousePosition)
        {
            // Snaps to the cell corner; positions off the grid still give a corner outside it, as
            // no bounds are checked.
            GetXZ(worldMousePosition, out int x, out int z);

            return GetWorldPosition(x, z);
        }
        #endregion 
    }

}
