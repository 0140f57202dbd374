/*
 * Moves a build layer one step up or down and converts a layer into a vertical offset.
 * ReturnNextLayer and ReturnPreviousLayer clamp at Layer10 and Layer1, so stepping past either end
 * returns the same layer. ReturnBuildOffset raises each layer by a fixed step above Layer1 and
 * returns a Vector3 with only Y set.
 */
using RenviRia.IXVALIN.Enums;
using UnityEngine;

namespace RenviRia.IXVALIN.Helpers
{
    public static class PlaceableBuildLayerHelper
    {
        /// <summary>
        /// Each case returns the following layer; for example, Layer3 returns Layer4.
        /// </summary>
        public static PlaceableBuildLayer ReturnNextLayer(PlaceableBuildLayer placeableBuildLayer)
        {
            switch (placeableBuildLayer)
            {
                case PlaceableBuildLayer.Layer1:
                    return PlaceableBuildLayer.Layer2;
                case PlaceableBuildLayer.Layer2:
                    return PlaceableBuildLayer.Layer3;
                case PlaceableBuildLayer.Layer3:
                    return PlaceableBuildLayer.Layer4;
                case PlaceableBuildLayer.Layer4:
                    return PlaceableBuildLayer.Layer5;
                case PlaceableBuildLayer.Layer5:
                    return PlaceableBuildLayer.Layer6;
                case PlaceableBuildLayer.Layer6:
                    return PlaceableBuildLayer.Layer7;
                case PlaceableBuildLayer.Layer7:
                    return PlaceableBuildLayer.Layer8;
                case PlaceableBuildLayer.Layer8:
                    return PlaceableBuildLayer.Layer9;
                case PlaceableBuildLayer.Layer9:
                    return PlaceableBuildLayer.Layer10;
                case PlaceableBuildLayer.Layer10:
                    // Top layer: stepping up stays at Layer10.
                    return PlaceableBuildLayer.Layer10;
                default:
                    // Any value outside Layer1–Layer10 falls back to Layer1.
                    return PlaceableBuildLayer.Layer1;
            }
        }

        /// <summary>
        /// Mirror of ReturnNextLayer: for example, Layer5 returns Layer4.
        /// </summary>
        public static PlaceableBuildLayer ReturnPreviousLayer(PlaceableBuildLayer placeableBuildLayer)
        {
            // Calling ReturnNextLayer and then ReturnPreviousLayer gives back the starting layer,
            // except at Layer10, which goes Layer10 → Layer10 → Layer9.
            switch (placeableBuildLayer)
            {
                case PlaceableBuildLayer.Layer1:
                    // Bottom layer: stepping down stays at Layer1.
                    return PlaceableBuildLayer.Layer1;
                case PlaceableBuildLayer.Layer2:
                    return PlaceableBuildLayer.Layer1;
                case PlaceableBuildLayer.Layer3:
                    return PlaceableBuildLayer.Layer2;
                case PlaceableBuildLayer.Layer4:
                    return PlaceableBuildLayer.Layer3;
                case PlaceableBuildLayer.Layer5:
                    return PlaceableBuildLayer.Layer4;
                case PlaceableBuildLayer.Layer6:
                    return PlaceableBuildLayer.Layer5;
                case PlaceableBuildLayer.Layer7:
                    return PlaceableBuildLayer.Layer6;
                case PlaceableBuildLayer.Layer8:
                    return PlaceableBuildLayer.Layer7;
                case PlaceableBuildLayer.Layer9:
                    return PlaceableBuildLayer.Layer8;
                case PlaceableBuildLayer.Layer10:
                    return PlaceableBuildLayer.Layer9;
                default:
                    // Unlisted values go to Layer1, the same as in ReturnNextLayer.
                    return PlaceableBuildLayer.Layer1;
            }
        }

        //ReturnBuildOffset
        public static Vector3 ReturnBuildOffset(PlaceableBuildLayer placeableBuildLayer)
        {
            // Height per layer step. Layer n gets Y = offsetFactor × (n − 1); for example, Layer4
            // gives 3 × 3.948 = 11.844 and Layer10 gives 9 × 3.948 = 35.532.
            float offsetFactor = 3.948f;

            // Cases are written out per layer rather than derived from the enum's value, so adding
            // a layer means adding a case here and in both step methods.
            switch (placeableBuildLayer)
            {
                case PlaceableBuildLayer.Layer1:
                    // Layer1 is the ground level, with zero offset.
                    return new Vector3(0, offsetFactor * 0, 0);
                case PlaceableBuildLayer.Layer2:
                    return new Vector3(0, offsetFactor * 1, 0);
                case PlaceableBuildLayer.Layer3:
                    return new Vector3(0, offsetFactor * 2, 0);
                case PlaceableBuildLayer.Layer4:
                    return new Vector3(0, offsetFactor * 3, 0);
                case PlaceableBuildLayer.Layer5:
                    return new Vector3(0, offsetFactor * 4, 0);
                case PlaceableBuildLayer.Layer6:
                    return new Vector3(0, offsetFactor * 5, 0);
                case PlaceableBuildLayer.Layer7:
                    return new Vector3(0, offsetFactor * 6, 0);
                case PlaceableBuildLayer.Layer8:
                    return new Vector3(0, offsetFactor * 7, 0);
                case PlaceableBuildLayer.Layer9:
                    return new Vector3(0, offsetFactor * 8, 0);
                case PlaceableBuildLayer.Layer10:
                    return new Vector3(0, offsetFactor * 9, 0);
                default:
                    // Unlisted values get no lift, matching Layer1.
                    return new Vector3(0, offsetFactor * 0, 0);
            }
        }

    }
}
