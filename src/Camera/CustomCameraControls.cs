/*
 * Holds a Cinemachine virtual camera used for orbiting and, in Awake, wires its LookAt and Follow
 * targets from inspector fields. Other code reaches it through the static INSTANCE to toggle
 * horizontal orbiting or move the follow target, passing a CameraType that must be ORBIT_CAMERA
 * for either call to act.
 */
using UnityEngine;
using Cinemachine;
using RenviRia.IXVALIN.Helpers;
using RenviRia.IXVALIN.Enums;
using CameraType = RenviRia.IXVALIN.Enums.CameraType;

namespace RenviRia.IXVALIN.Camera
{
    public class CustomCameraControls : MonoBehaviour
    {
        // Instance
        public static CustomCameraControls INSTANCE;

        // Properties
        [Header("General Settings")]
        [SerializeField] private bool updateLookAtOnStart = true;
        [SerializeField] private bool updateFollowOnStart = true;
        [SerializeField] private Transform lookAtTransform;
        [SerializeField] private Transform followTransform;

        [SerializeField] private float orbitCameraSpeed = 10f;

        [Header("Orbit Camera Settings")]
        [SerializeField] private CinemachineVirtualCamera orbitalCamera;
        private void Awake()
        {
            INSTANCE = this;

            // With no orbital camera assigned, the camera's own targets stay as they are and both
            // later calls do nothing.
            if(orbitalCamera != null)
            {
                if (updateLookAtOnStart)
                    orbitalCamera.LookAt = lookAtTransform;

                if(updateFollowOnStart)
                    orbitalCamera.Follow = followTransform;
            }
        }

        public UnityEngine.Camera ReturnCurrentCamera()
        {
            // Camera.main is the first enabled camera tagged MainCamera.
            return UnityEngine.Camera.main;
        }

        public void SetOrbitalTransposer(CameraType cameraType, bool moveCamera)
        {
            if(cameraType == CameraType.ORBIT_CAMERA && orbitalCamera != null)
            {
                CinemachineOrbitalTransposer cot = orbitalCamera.GetCinemachineComponent<CinemachineOrbitalTransposer>();
                if(cot == null) { return; }

                // A max speed of 0 freezes horizontal orbiting without removing the transposer;
                // passing true restores orbitCameraSpeed.
                cot.m_XAxis.m_MaxSpeed = moveCamera ? orbitCameraSpeed : 0f;
            }
           
        }

        public void UpdateFollowPosition(CameraType cameraType, Vector3 newPosition)
        {
            if(cameraType == CameraType.ORBIT_CAMERA && orbitalCamera != null)
            {
                Transform tr = orbitalCamera.Follow;
                // The camera is not moved directly; its Follow target is handed to TransformMover
                // and the virtual camera tracks it from there.
                TransformMover.INSTANCE.MoveTransform(MoveType.WorldPosition, tr, newPosition, true);
            }
        }
    }
}
