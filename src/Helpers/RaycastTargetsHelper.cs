/*
 * Converts a raycast target into the physics layer mask of the layer named for it.
 */
using RenviRia.IXVALIN.Enums;
using UnityEngine;

namespace RenviRia.IXVALIN.Helpers
{
    public class RaycastTargetsHelper : MonoBehaviour
    {
        //ReturnLayerMask
        public static LayerMask ReturnLayerMask(RaycastTargets raycastTarget)
        {
            switch (raycastTarget)
            {
                // Unlisted targets share the GridTile mask, so the grid is the fallback.
                default:
                case RaycastTargets.GridTile:
                    return LayerMask.GetMask(
                        "GridSquare");
                case RaycastTargets.PlaceableObjectBase:
                    return LayerMask.GetMask(
                        "PlaceableObjectBase");
            }
        }
    }
}
