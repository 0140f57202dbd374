/*
 * Translates a facing direction into a Y rotation angle, a footprint offset and the neighbouring
 * direction. The angles are Down 0, Left 90, Up 180 and Right 270. GetNextDirection without
 * negative follows that same order, wrapping Right back to Down. Unlisted values behave as Down.
 */
using RenviRia.IXVALIN.Enums;
using UnityEngine;

namespace RenviRia.IXVALIN.Helpers
{
    public class PlaceableDIRHelper
    {
        public static int GetRotationAngle(PlaceableDIR placeableDir)
        {
            switch (placeableDir)
            {
                case PlaceableDIR.Down:
                default:
                    return 0;
                case PlaceableDIR.Left:
                    return 90;
                case PlaceableDIR.Up:
                    return 180;
                case PlaceableDIR.Right:
                    return 270;
            }
        }

        /// <summary>
        /// Under Unity's Y rotation, a width × height footprint swings out of the positive X/Z
        /// quadrant. This cell offset shifts the origin so the footprint lands back there; for
        /// example, width 2 and height 3 facing Up gives (2, 3).
        /// </summary>
        public static Vector2Int GetRotationOffset(PlaceableDIR placeableDir, MapPlaceable mapPlaceable)
        {
            switch (placeableDir)
            {
                default:
                case PlaceableDIR.Down:
                    return new Vector2Int(0, 0);
                case PlaceableDIR.Left:
                    // Facing Left, the footprint spans X 0..height and Z −width..0, so the origin
                    // moves width cells along Z.
                    return new Vector2Int(0, mapPlaceable.width);
                case PlaceableDIR.Up:
                    return new Vector2Int(mapPlaceable.width, mapPlaceable.height);
                case PlaceableDIR.Right:
                    return new Vector2Int(mapPlaceable.height, 0);
            }
        }

        /// <summary>
        /// With negative set, the cycle runs the opposite way: Down → Right → Up → Left → Down.
        /// </summary>
        public static PlaceableDIR GetNextDirection(PlaceableDIR currentPlaceableDir, bool negative)
        {
            switch (currentPlaceableDir)
            {
                case PlaceableDIR.Down:
                default:
                    if (!negative)
                    {
                        return PlaceableDIR.Left;
                    }
                    else
                    {
                        return PlaceableDIR.Right;
                    }
                    
                case PlaceableDIR.Left:
                    if (!negative)
                    {
                        return PlaceableDIR.Up;
                    }
                    else
                    {
                        return PlaceableDIR.Down;
                    }
                    
                case PlaceableDIR.Up:
                    if (!negative)
                    {
                        return PlaceableDIR.Right;
                    }
                    else
                    {
                        return PlaceableDIR.Left;
                    }
                    
                case PlaceableDIR.Right:
                    if (!negative)
                    {
                        return PlaceableDIR.Down;
                    }
                    else
                    {
                        return PlaceableDIR.Up;
                    }
            }
        }

        /// <summary>
        /// Scales the cell offset by cellSize and adds it to vector3, putting the offset's y on the
        /// Z axis. With cellSize 10, a 2 × 3 piece facing Up adds (20, 0, 30).
        /// </summary>
        public static Vector3 GetRotationOffset(PlaceableDIR placeableDir, 
            MapPlaceable mapPlaceable, Vector3 vector3, float cellSize)
        {
            Vector2Int placeableOffset = GetRotationOffset(placeableDir, mapPlaceable);
            return vector3 + new Vector3(placeableOffset.x, 0, placeableOffset.y) * cellSize;
        }
    }
}
