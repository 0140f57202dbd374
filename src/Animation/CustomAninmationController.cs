/*
 * Plays a build-in animation on a placed object: for each of position, rotation and scale it reads
 * the transform's current value as the goal, snaps the transform to a shared start value, then
 * hands the goal to the mover, rotator or scaler singleton, which animates it back. The
 * BuildPlaceableObject overloads fill any type they don't name from the inspector defaults and all
 * end in the four-argument version. The controller and TransformScaler set their static INSTANCE
 * in Awake, so calls made before that find it unset.
 */
using RenviRia.IXVALIN.Helpers;
using UnityEngine;

namespace RenviRia.IXVALIN.Animation
{
    public class CustomAninmationController : MonoBehaviour
    {
        // Instance
        public static CustomAninmationController INSTANCE;

        // Properties
        [Header("Build Animation Settings")]
        [SerializeField] private Vector3 startScale = Vector3.zero;
        /// <summary>
        /// Start values are shared by every build: each object is snapped here before easing back
        /// to its own pose, so the default zero scale makes it grow from nothing.
        /// </summary>
        [SerializeField] private Quaternion startRotation = Quaternion.Euler(Vector3.zero);
        [SerializeField] private Vector3 startPosition = Vector3.zero;

        /// <summary>
        /// Used for whichever kind an overload does not name; each enum's Do-not value turns that
        /// part of the animation off.
        /// </summary>
        [SerializeField] private MoveType defaultMoveType;
        [SerializeField] private RotationType defaultRotationType;
        [SerializeField] private ScaleType defaultScaleType;

        // MonoBehaviour
        private void Awake()
        {
            // If several controllers exist in the scene, the static field holds whichever ran
            // Awake last.
            INSTANCE = this;
        }

        // Methods
        // Public Methods
        public void BuildPlaceableObject(Transform prefab)
        {
            BuildPlaceableObject(prefab, defaultMoveType, defaultRotationType, defaultScaleType);
        }

        public void BuildPlaceableObject(Transform prefab, MoveType moveType)
        {
            BuildPlaceableObject(prefab, moveType, defaultRotationType, defaultScaleType);
        }

        public void BuildPlaceableObject(Transform prefab, RotationType rotationType)
        {
            BuildPlaceableObject(prefab, defaultMoveType, rotationType, defaultScaleType);
        }

        public void BuildPlaceableObject(Transform prefab, ScaleType scaleType)
        {
            BuildPlaceableObject(prefab, defaultMoveType, defaultRotationType, scaleType);
        }

        public void BuildPlaceableObject(Transform prefab, MoveType moveType, RotationType rotationType)
        {
            BuildPlaceableObject(prefab, moveType, rotationType, defaultScaleType);
        }

        /// <summary>
        /// Same as the move-then-rotation overload; the swapped parameter order only lets callers
        /// pass the two types either way round.
        /// </summary>
        public void BuildPlaceableObject(Transform prefab, RotationType rotationType, MoveType moveType)
        {
            BuildPlaceableObject(prefab, moveType, rotationType, defaultScaleType);
        }

        public void BuildPlaceableObject(Transform prefab, MoveType moveType, ScaleType scaleType)
        {
            BuildPlaceableObject(prefab, moveType, defaultRotationType, scaleType);
        }

        public void BuildPlaceableObject(Transform prefab, ScaleType scaleType, MoveType moveType)
        {
            BuildPlaceableObject(prefab, moveType, defaultRotationType, scaleType);
        }

        public void BuildPlaceableObject(Transform prefab, RotationType rotationType, ScaleType scaleType)
        {
            BuildPlaceableObject(prefab, defaultMoveType, rotationType, scaleType);
        }

        public void BuildPlaceableObject(Transform prefab, ScaleType scaleType, RotationType rotationType)
        {
            BuildPlaceableObject(prefab, defaultMoveType, rotationType, scaleType);
        }

        public void BuildPlaceableObject(Transform prefab, MoveType moveType, RotationType rotationType, ScaleType scaleType)
        {
            // The three steps touch separate parts of the transform, so each goal is read from the
            // prefab as it was placed, unaffected by the other steps.
            MovePrefab(prefab, moveType);
            RotatePrefab(prefab, rotationType);
            ScalePrefab(prefab, scaleType);
        }

        // Internal Methods
        private void MovePrefab(Transform prefab, MoveType moveType)
        {
            if(moveType == MoveType.DoNotMove) { return; }

            // The goal is read before the snap below; e.g. an object placed at world (3,0,2) with
            // WorldPosition is moved to startPosition and the mover is given (3,0,2) to return to.
            // Any value other than the two named ones reads the world position but leaves the
            // object where it is.
            Vector3 finalPosition = moveType == MoveType.LocalPosition ? prefab.localPosition : prefab.position;
            if (moveType == MoveType.LocalPosition)
                prefab.localPosition = startPosition;
            else if (moveType == MoveType.WorldPosition)
                prefab.position = startPosition;

            TransformMover.INSTANCE.MoveTransform(moveType, prefab, finalPosition, true);
        }

        private void RotatePrefab(Transform prefab, RotationType rotationType)
        {
            if (rotationType == RotationType.DoNotRotate) { return; }

            // Same capture-then-snap pattern as MovePrefab, using local rotation for
            // RotationType.LocalPosition and world rotation for the others.
            Quaternion endRotation = rotationType == RotationType.LocalPosition ? prefab.localRotation : prefab.rotation;
            if (rotationType == RotationType.LocalPosition)
                prefab.localRotation = startRotation;
            else if (rotationType == RotationType.WorldPosition)
                prefab.rotation = startRotation;

            TransformRotator.INSTANCE.RotateTransform(rotationType, prefab, endRotation, true);
        }

        private void ScalePrefab(Transform prefab, ScaleType scaleType)
        {
            if (scaleType == ScaleType.DoNotScale) { return; }

            // Scale is always handled in local space, whatever non-DoNotScale type is given.
            Vector3 endScale = prefab.localScale;
            prefab.localScale = startScale;

            // Passing true makes TransformScaler drop any scale job already queued for this
            // prefab, so building it again restarts the grow instead of running two lerps at once.
            TransformScaler.INSTANCE.ScaleTransform(scaleType, prefab, endScale, true);
        }
    }
}
