/*
 * Sets the cursor lock mode. INSTANCE is assigned in Awake, and Start applies lockStateStart.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace RenviRia.IXVALIN.Mouse
{
    public class CustomMouseManager : MonoBehaviour
    {
        public static CustomMouseManager INSTANCE;

        [Header("Lock Settings")] 
        [SerializeField]
        private bool allowLockStateChange = true;
        
        [SerializeField] 
        private CursorLockMode lockStateStart = CursorLockMode.Confined;
        
        #region SETUP
        private void Awake()
        {
            INSTANCE = this;
        }

        private void Start()
        {
            ChangeMouseLockState(lockStateStart);
        }
        #endregion

        /// <summary>
        /// When allowLockStateChange is false, every request is ignored, including the one made at
        /// start.
        /// </summary>
        public void ChangeMouseLockState(CursorLockMode cursorLockMode)
        {
            if (!allowLockStateChange)
            {
                return;
            }

            Cursor.lockState = cursorLockMode;
        }
    }
}
