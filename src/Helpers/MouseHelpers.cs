/*
 * Both methods raycast from the camera through the current Input System mouse position, limited to
 * distance and layerMask. They return the first hit's point or its transform.
 */
using UnityEngine;

namespace RenviRia.IXVALIN.Helpers
{
    public class MouseHelpers : MonoBehaviour
    {
        public static Vector3 GetMouseWorldPosition(UnityEngine.Camera camera, float distance, LayerMask layerMask)
        {
            Ray ray = camera.ScreenPointToRay(UnityEngine.InputSystem.Mouse.current.position.ReadValue());
            if (Physics.Raycast(ray, out var raycastHit, distance, layerMask))
            {
                return raycastHit.point;
            }
            else
            {
                // A miss returns Vector3.zero, the same value as a hit exactly at the world
                // origin.
                return Vector3.zero;
            }
        }

        public static Transform GetCurrentHitTransform(UnityEngine.Camera camera, float distance, LayerMask layerMask)
        {
            Ray ray = camera.ScreenPointToRay(UnityEngine.InputSystem.Mouse.current.position.ReadValue());
            if (Physics.Raycast(ray, out var raycastHit, distance, layerMask))
            {
                return raycastHit.transform;
            }
            else
            {
                // A miss returns null, so callers can test the result directly.
                return null;
            }
        }
    }
}
