/*
 * Animates transforms toward target rotations through a singleton component, mirroring
 * TransformMover. RotateTransform queues a RotateItem, and Update steps each queued item once per
 * frame and drops it once it reports done. Calls need a scene instance whose Awake has set
 * INSTANCE. Here cancelDistance is an angle in degrees, since it is compared with
 * Quaternion.Angle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RenviRia.IXVALIN.Helpers
{
    public enum RotationType
    {
        DoNotRotate,
        LocalPosition,
        WorldPosition,
        Cancel
    }

    public class TransformRotator : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; the last instance to wake receives every queued rotation.
        /// </summary>
        public static TransformRotator INSTANCE;

        [Header("Job List")]
        [SerializeField]
        private List<RotateItem> _rotateItems = new List<RotateItem>();

        [Header("Transform Settings")]
        [SerializeField]
        private float cancelDistance;
        [SerializeField]
        private float rotateSpeed;

        /*** UNITY METHODS ***/

        private void Awake()
        {
            INSTANCE = this;
        }

        private void Update()
        {
            // A copy is iterated so finished items can be removed from the list during the loop.
            foreach (RotateItem rotateItem in _rotateItems.ToList())
            {
                if (rotateItem.RotateTransform())
                {
                    _rotateItems.Remove(rotateItem);
                }
            }
        }

        /*** METHODS ***/

        public void RotateTransform(RotationType rotationType, Transform transformRotate, Quaternion newRotation, bool overrideCurrentMove)
        {
            RotateTransform(rotationType, transformRotate, newRotation, overrideCurrentMove, rotateSpeed, cancelDistance);
        }

        public void RotateTransform(RotationType rotationType, Transform transformRotate, Quaternion newRotation, bool overrideCurrentMove, float overrideRotateSpeed)
        {
            RotateTransform(rotationType, transformRotate, newRotation, overrideCurrentMove, overrideRotateSpeed, cancelDistance);
        }

        public void RotateTransform(RotationType rotationType, Transform transformRotate, Quaternion newRotation, bool overrideCurrentMove, 
            float overrideRotateSpeed, float overrideCancelDistance)
        {
            // When overrideCurrentMove is true, queued rotations of the same transform are dropped
            // first; otherwise they keep running next to the new one.
            foreach (RotateItem rotateItem in INSTANCE._rotateItems.ToList())
            {
                if (rotateItem.IsItem(transformRotate) && overrideCurrentMove)
                {
                    INSTANCE._rotateItems.Remove(rotateItem);
                }
            }

            INSTANCE._rotateItems.Add(new RotateItem(rotationType, transformRotate, newRotation,
                overrideRotateSpeed, overrideCancelDistance));
        }

    }

    /// <summary>
    /// One queued rotation: the type, target, factor and stop angle for a single transform.
    /// </summary>
    [System.Serializable]
    public class RotateItem
    {
        [SerializeField]
        private RotationType _rotationType;
        [SerializeField]
        private Transform _rotate;
        [SerializeField]
        private Quaternion _newRotation;
        [SerializeField]
        private float _rotateSpeed;
        [SerializeField]
        private float _cancelDistance;

        /*** CONSTRUCTOR ***/

        public RotateItem(RotationType rotationType, Transform rotate, Quaternion newRotation, float rotateSpeed, float cancelDistance)
        {
            _rotationType = rotationType;
            _rotate = rotate;
            _newRotation = newRotation;
            this._rotateSpeed = rotateSpeed;
            this._cancelDistance = cancelDistance;
        }

        /*** METHODS ***/

        public bool IsItem(Transform rotate)
        {
            return _rotate == rotate;
        }

        public bool RotateTransform()
        {
            // Unity reports a destroyed transform as null, which ends the item.
            if (_rotate == null)
            {
                return true;
            }
            switch (_rotationType)
            {
                // Cancel ends the item on its first update without rotating.
                case RotationType.Cancel:
                    return true;
            }

            // DoNotRotate passes both branches, so the distance stays 0 and the item ends on its
            // first update whenever _cancelDistance is zero or more.
            float distanceToRotate = 0;
            if (_rotationType == RotationType.LocalPosition)
            {
                // The Lerp factor is _rotateSpeed itself, not scaled by frame time. A value of 0.2
                // closes 20% of the remaining angle each frame, and 1 or more snaps to the target.
                _rotate.localRotation = Quaternion.Lerp(_rotate.localRotation, _newRotation, _rotateSpeed);
                distanceToRotate = Quaternion.Angle(_rotate.localRotation, _newRotation);
            }

            else if (_rotationType == RotationType.WorldPosition)
            {
                _rotate.rotation = Quaternion.Lerp(_rotate.rotation, _newRotation, _rotateSpeed);
                distanceToRotate = Quaternion.Angle(_rotate.rotation, _newRotation);
            }

            // The rotation is done once the remaining angle is within _cancelDistance degrees.
            return distanceToRotate <= _cancelDistance;
        }
    }
}
