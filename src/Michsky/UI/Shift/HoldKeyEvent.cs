using UnityEngine;
using UnityEngine.Events;

namespace Michsky.UI.Shift
{
    public class HoldKeyEvent : MonoBehaviour
    {
        [Header("Key")]
        [SerializeField] public KeyCode hotkey;

        [Header("Action")]
        [SerializeField] public UnityEvent holdAction;
        [SerializeField] public UnityEvent releaseAction;

        bool isOn = false;
        bool isHolding = false;

        /// <summary>
        /// holdAction fires every frame the key is down. Because isOn is recomputed each frame,
        /// releaseAction fires on every frame the key is up, not only once on release.
        /// </summary>
        void Update()
        {
            if (Input.GetKey(hotkey))
            {
                isHolding = true;
                isOn = false;
            }

            else
            {
                isHolding = false;
                isOn = true;
            }

            if (isOn == true && !isHolding)
            {
                releaseAction.Invoke();
                isHolding = false;
                isOn = false;
            }

            else if (!isOn && isHolding == true)
            {
                holdAction.Invoke();
                isHolding = true;
            }
        }
    }
}
