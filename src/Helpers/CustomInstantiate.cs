/*
 * Spawns a prefab under a parent, names it, and can animate it into place. Each overload creates
 * the object at its start position and rotation. Only when the end pose differs does it queue the
 * transform with the TransformMover or TransformRotator singleton, which moves it over later
 * frames, so those singletons must have run Awake before such a call. The shorter overloads chain
 * into the position-only version with equal start and end, so they never queue anything.
 */
using RenviRia.IXVALIN;
using UnityEngine;

namespace RenviRia.IXVALIN.Helpers
{
    public class CustomInstantiate
    {
        public static GameObject Instantiate(GameObject prefab,
            Transform parent, Vector3 position, Quaternion rotation)
        {
            // Naming the clone after the prefab drops Unity's default "(Clone)" suffix.
            return Instantiate(prefab, parent, position, rotation, prefab.name);
        }

        public static GameObject Instantiate(GameObject prefab, Transform parent, 
            Vector3 position, Quaternion rotation, string name)
        {
            // Passing position as both start and end means no move is queued.
            return Instantiate(prefab, parent, position, position, rotation, name);
        }

        public static GameObject Instantiate(GameObject prefab, Transform parent,
            Vector3 startPosition, Vector3 endPosition, Quaternion rotation, string name)
        {
            GameObject newObject = GameObject.Instantiate(prefab, startPosition, rotation, parent);
            newObject.name = name;

            if (startPosition != endPosition)
            {
                TransformMover.INSTANCE.MoveTransform(MoveType.WorldPosition,
                    newObject.transform, endPosition, true);
            }

            return newObject;
        }

        public static GameObject Instantiate(GameObject prefab,
            Transform parent, Vector3 position, Quaternion startRotation, Quaternion endRotation, string name)
        {
            GameObject newObject = GameObject.Instantiate(prefab, position, startRotation, parent);
            newObject.name = name;

            if (startRotation != endRotation)
            {
                TransformRotator.INSTANCE.RotateTransform(RotationType.WorldPosition,
                    newObject.transform, endRotation, true);
            }

            return newObject;
        }

        /// <summary>
        /// Position and rotation are checked separately, so both animations may run at once.
        /// </summary>
        public static GameObject Instantiate(GameObject prefab, Transform parent,
            Vector3 startPosition, Vector3 endPosition, Quaternion startRotation, Quaternion endRotation, string name)
        {
            GameObject newObject = GameObject.Instantiate(prefab, startPosition, startRotation, parent);
            newObject.name = name;

            if (startPosition != endPosition)
            {
                TransformMover.INSTANCE.MoveTransform(MoveType.WorldPosition,
                    newObject.transform, endPosition, true);
            }

            if (startRotation != endRotation)
            {
                TransformRotator.INSTANCE.RotateTransform(RotationType.WorldPosition,
                    newObject.transform, endRotation, true);
            }

            return newObject;
        }
    }
}
