/*
 * Invokes an inspector-assigned UnityEvent when a chosen key, or any key, is pressed, and
 * optionally once in Start.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Michsky.UI.Shift
{
    public class PressKeyEvent : MonoBehaviour
    {
        [Header("Key")]
        [SerializeField] public KeyCode hotkey;
        public bool pressAnyKey = false;
        public bool invokeAtStart = false;

        [Header("Action")]
        [SerializeField] public UnityEvent pressAction;

        void Start()
        {
            if (invokeAtStart == true)
            {
                pressAction.Invoke();
            }
        }

        /// <summary>
        /// GetKeyDown and anyKeyDown are true only on the frame a press begins, so holding a key
        /// fires once; hotkey is ignored while pressAnyKey is set.
        /// </summary>
        void Update()
        {
            if (pressAnyKey == true)
            {
                if (Input.anyKeyDown)
                {
                    pressAction.Invoke();
                }
            }

            else
            {
                if (Input.GetKeyDown(hotkey))
                {
                    pressAction.Invoke();
                }
            }
        }
    }
}
