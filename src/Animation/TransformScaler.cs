/*
 * Eases transforms toward target local scales over many frames. Callers queue a ScaleItem through
 * ScaleTransform; Update steps every queued item once per frame and removes each one that reports
 * it is finished. Speed and cancel distance come from the inspector unless an overload overrides
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RenviRia.IXVALIN.Animation
{
    public enum ScaleType
    {
        DoNotScale,
        LocalScale
    }

    public class TransformScaler : MonoBehaviour
    {
        // Instance...
        public static TransformScaler INSTANCE;

        // Properties
        [Header("Transform Settings")]
        [SerializeField] private float cancelDistance;
        /// <summary>
        /// scaleSpeed times Time.deltaTime is the Lerp fraction per frame; cancelDistance is how
        /// close the scale must get before a job ends.
        /// </summary>
        [SerializeField] private float scaleSpeed;

        [Header("Job List")]
        [SerializeField] private List<ScaleItem> scaleItems = new List<ScaleItem>();

        // MonoBehaviour.
        private void Awake()
        {
            INSTANCE = this;
        }

        private void Update()
        {
            // Iterates a copy so removing finished items inside the loop doesn't alter the list
            // being enumerated.
            foreach (ScaleItem scaleItem in scaleItems.ToList())
            {
                if (scaleItem.ScaleTransform())
                    scaleItems.Remove(scaleItem);
            }
        }

        // Methods.
        // Public Methods
        public void ScaleTransform(ScaleType scaleType, Transform transformScale, Vector3 newScale, bool overrideCurrentScale)
        {
            ScaleTransform(scaleType, transformScale, newScale, overrideCurrentScale, scaleSpeed, cancelDistance);
        }

        public void ScaleTransform(ScaleType scaleType, Transform transformScale, Vector3 newScale, bool overrideCurrentScale, float overrideScaleSpeed)
        {
            ScaleTransform(scaleType, transformScale, newScale, overrideCurrentScale, overrideScaleSpeed, cancelDistance);
        }

        public void ScaleTransform(ScaleType scaleType, Transform transformScale, Vector3 newScale, bool overrideCurrentScale, float overrideScaleSpeed, float overrideCancelDistance)
        {
            // Uses the static INSTANCE list, so a call through any TransformScaler adds to the
            // singleton's jobs. With overrideCurrentScale false an existing job for the same
            // transform stays, and both lerp it every frame.
            foreach (ScaleItem scaleItem in INSTANCE.scaleItems.ToList())
            {
                if (scaleItem.IsITem(transformScale) && overrideCurrentScale)
                {
                    INSTANCE.scaleItems.Remove(scaleItem);
                }
            }

            INSTANCE.scaleItems.Add(new ScaleItem(scaleType, transformScale, newScale, overrideScaleSpeed, overrideCancelDistance));
        }
    }

    /// <summary>
    /// One queued scale job; it keeps its own copy of speed and cancel distance, so inspector
    /// changes don't reach jobs already queued.
    /// </summary>
    [System.Serializable]
    public class ScaleItem
    {
        private ScaleType _scaleType;

        private Transform _transformScale;
        private Vector3 _newScale;

        private float _scaleSpeed;
        private float _cancelDistance;

        public ScaleItem(ScaleType scaleType, Transform transformScale, Vector3 newScale, float scaleSpeed, float cancelDistance)
        {
            _scaleType = scaleType;

            _transformScale = transformScale;
            _newScale = newScale;

            _scaleSpeed = scaleSpeed;
            _cancelDistance = cancelDistance;
        }

        public bool IsITem(Transform transformScale)
        {
            return _transformScale == transformScale;
        }

        public bool ScaleTransform()
        {
            // A missing or destroyed transform compares equal to null, so its job ends at once.
            if(_transformScale == null) { return true; }
            float distanceToScale = 0f;

            if(_scaleType == ScaleType.LocalScale)
            {
                // Exponential ease: speed 5 at deltaTime 0.02 gives t = 0.1, so going from 0
                // toward 1 the scale reads 0.1, 0.19, 0.271 and so on, slowing near the goal. Lerp
                // clamps t at 1, so a large speed or frame time jumps straight to the target.
                _transformScale.localScale = Vector3.Lerp(_transformScale.localScale, _newScale, _scaleSpeed * Time.deltaTime);
                distanceToScale = Vector3.Distance(_transformScale.localScale, _newScale);
            }
            else
            {
                // DoNotScale finishes immediately without touching the transform.
                return true;
            }

            // The scale is left wherever the last Lerp put it, not set to _newScale; with
            // cancelDistance 0 the job ends only when the distance is exactly zero.
            return distanceToScale <= _cancelDistance;
        }
    }
}
