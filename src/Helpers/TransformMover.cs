/*
 * Animates transforms toward target positions through a singleton component. MoveTransform queues
 * a MoveItem holding the target, speed and stop distance. Update advances every queued item once
 * per frame and drops each one that reports it is done. Calls need a scene instance whose Awake
 * has set INSTANCE.
 */
using RenviRia.IXVALIN;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace RenviRia.IXVALIN.Helpers
{
    public enum MoveType
    {
        DoNotMove,
        LocalPosition,
        WorldPosition
    }

    public class TransformMover : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. With several instances the last to wake wins, and every call uses its
        /// list.
        /// </summary>
        public static TransformMover INSTANCE;

        [Header("Job List")]
        [SerializeField]
        private List<MoveItem> moveItems = new List<MoveItem>();

        [Header("Transform Settings")]
        [SerializeField]
        private float cancelDistance;
        [SerializeField]
        private float moveSpeed;

        /*** UNITY METHODS ***/

        private void Awake()
        {
            INSTANCE = this;
        }

        private void Update()
        {
            // Iterating a copy lets finished items be removed from the real list inside the loop.
            foreach (MoveItem moveItem in moveItems.ToList())
            {
                if (moveItem.MoveTransform())
                {
                    moveItems.Remove(moveItem);
                }
            }
        }

        /*** METHODS ***/

        public void MoveTransform(MoveType moveType, Transform transformMove, Vector3 newPosition, bool overrideCurrentMove)
        {
            MoveTransform(moveType, transformMove, newPosition, overrideCurrentMove, moveSpeed, cancelDistance);
        }

        public void MoveTransform(MoveType moveType, Transform transformMove, Vector3 newPosition, bool overrideCurrentMove, float overrideMoveSpeed)
        {
            MoveTransform(moveType, transformMove, newPosition, overrideCurrentMove, overrideMoveSpeed, cancelDistance);
        }

        public void MoveTransform(MoveType moveType, Transform transformMove, Vector3 newPosition, bool overrideCurrentMove, 
            float overrideMoveSpeed, float overrideCancelDistance)
        {
            // With overrideCurrentMove false, earlier moves of the same transform stay queued and
            // run alongside the new one each frame.
            foreach (MoveItem moveItem in INSTANCE.moveItems.ToList())
            {
                if (moveItem.IsITem(transformMove) && overrideCurrentMove)
                {
                    INSTANCE.moveItems.Remove(moveItem);
                }
            }

            INSTANCE.moveItems.Add(new MoveItem(moveType, transformMove, newPosition, overrideMoveSpeed, overrideCancelDistance));
        }
    }

    /// <summary>
    /// One queued move: the target, speed and stop distance for a single transform.
    /// </summary>
    [System.Serializable]
    public class MoveItem
    {
        [SerializeField]
        private MoveType _moveType;
        [SerializeField]
        private Transform _move;
        [SerializeField]
        private Vector3 _newPosition;
        [SerializeField]
        private float _moveSpeed;
        [SerializeField]
        private float _cancelDistance;

        /*** CONSTRUCTOR ***/

        public MoveItem(MoveType moveType, Transform move, Vector3 newPosition, float moveSpeed, float cancelDistance)
        {
            _moveType = moveType;
            _move = move;
            _newPosition = newPosition;
            _moveSpeed = moveSpeed;
            _cancelDistance = cancelDistance;
        }

        /*** METHODS ***/

        public bool IsITem(Transform move)
        {
            return _move == move;
        }

        public bool MoveTransform()
        {
            // A destroyed transform compares equal to null in Unity, so its item is dropped.
            if (_move == null)
            {
                return true;
            }

            float distanceToMove = 0;
            if (_moveType == MoveType.LocalPosition)
            {
                // Lerp covers moveSpeed × deltaTime of the remaining gap each frame, so the motion
                // slows as it nears the target. For example, speed 5 at 0.02 s frames closes 10%
                // per frame, and a product of 1 or more snaps straight to the target.
                _move.localPosition = Vector3.Lerp(_move.localPosition, _newPosition, _moveSpeed * Time.deltaTime);
                distanceToMove = Vector3.Distance(_move.localPosition, _newPosition);
            }
            else if (_moveType == MoveType.WorldPosition)
            {
                _move.position = Vector3.Lerp(_move.position, _newPosition, _moveSpeed * Time.deltaTime);
                distanceToMove = Vector3.Distance(_move.position, _newPosition);
            }
            else
            {
                // DoNotMove finishes at once without touching the transform.
                return true;
            }

            // The move is done once within _cancelDistance; the final gap is left as is, not
            // snapped.
            return distanceToMove <= _cancelDistance;
        }
    }
}
