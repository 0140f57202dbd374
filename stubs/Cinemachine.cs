// Stand-in for Cinemachine: a virtual camera that holds its targets and its pipeline components.
// It moves no camera.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cinemachine
{
    public struct AxisState
    {
        public float m_MaxSpeed;
    }

    public abstract class CinemachineComponentBase { }

    public class CinemachineOrbitalTransposer : CinemachineComponentBase
    {
        public AxisState m_XAxis;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        private readonly List<CinemachineComponentBase> _pipeline = new List<CinemachineComponentBase>();

        public Transform LookAt;
        public Transform Follow;

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => _pipeline.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only appends; Cinemachine first removes any component already at the new one's pipeline
        /// stage.
        /// </summary>
        public T AddCinemachineComponent<T>() where T : CinemachineComponentBase, new()
        {
            var component = new T();
            _pipeline.Add(component);
            return component;
        }
    }
}
