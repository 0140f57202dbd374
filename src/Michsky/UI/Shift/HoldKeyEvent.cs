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
        /// holdAction fires every frame the key is down; releaseAction fires once, on the frame
        /// the key comes up after it was held.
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
                isOn = isHolding;
                isHolding = false;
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
