/*
 * Raycasts from a camera through the mouse for a chosen target. It turns the target into its layer
 * mask and reaches at most distanceRaycast units, 999 by default.
 */
using UnityEngine;
using RenviRia.IXVALIN.Enums;
using RenviRia.IXVALIN.Helpers;

namespace RenviRia.IXVALIN.Raycast
{
    public class RaycastManager : MonoBehaviour
    {
        [Header("Camera Raycast")]
        [SerializeField]
        private UnityEngine.Camera raycastCamera;
        [SerializeField]
        private float distanceRaycast = 999f;

        private void Start()
        {
            // Falls back to Camera.main when no camera is assigned; calls before Start use
            // whatever is set in the inspector.
            if (raycastCamera == null)
            {
                raycastCamera = UnityEngine.Camera.main;
            }
        }

        public Vector3 GetMouseWorldPosition(RaycastTargets raycastTarget)
        {
           return MouseHelpers.GetMouseWorldPosition(raycastCamera, 
                distanceRaycast, RaycastTargetsHelper.ReturnLayerMask(raycastTarget));
        }

        public Transform ReturnRaycastHitTransform(RaycastTargets raycastTarget)
        {
            return MouseHelpers.GetCurrentHitTransform(raycastCamera,
                 distanceRaycast, RaycastTargetsHelper.ReturnLayerMask(raycastTarget));
        }
    }
}
