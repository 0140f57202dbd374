/*
 * Routes the building control actions of the generated PlayerInputActions to listeners keyed by
 * PlayerInputType. Awake creates the actions and sets Instance, and Start wires each key's press
 * action and optional hold action. OnEnable and OnDisable turn the action map on and off.
 * Listeners added with AddKeyListen are called with the callback context and a flag that is true
 * on performed and false on canceled.
 */
using System.Collections.Generic;
using RenviRia.IXVALIN.Enums;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Events;

namespace RenviRia.IXVALIN.PlayerInput
{
    public class CustomPlayerInput : MonoBehaviour
    {
        private static CustomPlayerInput Instance;

        /// <summary>
        /// Listeners per input type, called in the order they were added.
        /// </summary>
        private Dictionary<PlayerInputType, List<UnityAction<InputAction.CallbackContext, bool>>> _playerInputDictionary =
            new Dictionary<PlayerInputType, List<UnityAction<InputAction.CallbackContext, bool>>>();

        private PlayerInputActions _playerInputActions;
        private PlayerInputActions.BuildingControlsActions _buildingControlsActions;

        /// <summary>
        /// Needs Instance, which is set in Awake. A type's list is created on first use. The same
        /// action added twice is called twice.
        /// </summary>
        public static void AddKeyListen(PlayerInputType playerInputType, UnityAction<InputAction.CallbackContext, bool> unityAction)
        {
            if (!Instance._playerInputDictionary.ContainsKey(playerInputType))
            {
                Instance._playerInputDictionary[playerInputType] = new List<UnityAction<InputAction.CallbackContext, bool>>();
            }
            
            Instance._playerInputDictionary[playerInputType].Add(unityAction);
        }

        private void Awake()
        {
            Instance = this;
            
            _playerInputActions = new PlayerInputActions();
            _buildingControlsActions = _playerInputActions.BuildingControls;
        }

        /// <summary>
        /// Wiring runs in Start, after every Awake. This lets other components register listeners
        /// in their own Awake or Start before any input fires.
        /// </summary>
        private void Start()
        {
            // Left Mouse Key
            SetupKey(PlayerInputType.LeftMouseKey, _buildingControlsActions.LeftMouseKey, _buildingControlsActions.LeftMouseKeyHold);
            
            // Right Mouse Key
            SetupKey(PlayerInputType.RightMouseKey, _buildingControlsActions.RightMouseKey, _buildingControlsActions.RightMouseKeyHold);
            
            // Middle Mouse Key
            SetupKey(PlayerInputType.MiddleMouseKey, _buildingControlsActions.MiddleMouseKey, _buildingControlsActions.MiddleMouseKeyHold);

            // Rotation
            SetupKey(PlayerInputType.RotateNegativeKey, _buildingControlsActions.RotateNegativeKey, null);
            SetupKey(PlayerInputType.RotatePositiveKey, _buildingControlsActions.RotatePositiveKey, null);
            
            // CTRL-Key
            SetupKey(PlayerInputType.CtrlKey, _buildingControlsActions.CtrlKey, null);
            
            // Layer Keys
            SetupKey(PlayerInputType.LayerUpKey, _buildingControlsActions.LayerUpKey, _buildingControlsActions.LayerUpKeyHold);
            SetupKey(PlayerInputType.LayerDownKey, _buildingControlsActions.LayerDownKey, _buildingControlsActions.LayerDownKeyHold);
            
            // Camera Keys
            SetupKey(PlayerInputType.CameraUpKey, _buildingControlsActions.CameraUpKey, _buildingControlsActions.CameraUpKeyHold);
            SetupKey(PlayerInputType.CameraRightKey, _buildingControlsActions.CamermRightKey, _buildingControlsActions.CameraRightKeyHold);
            SetupKey(PlayerInputType.CameraDownKey, _buildingControlsActions.CameraDownKey, _buildingControlsActions.CameraDownKeyHold);
            SetupKey(PlayerInputType.CameraLeftKey, _buildingControlsActions.CameraLeftKey, _buildingControlsActions.CameraLeftKeyHold);
        }

        /// <summary>
        /// Unity runs Awake before OnEnable on the same object, so the action map already exists
        /// here.
        /// </summary>
        private void OnEnable()
        {
            _buildingControlsActions.Enable();
        }

        private void OnDisable()
        {
            _buildingControlsActions.Disable();
        }
        
        /// <summary>
        /// Press and hold actions report under the same input type, so a listener can tell them
        /// apart only through the callback context. A null hold action wires only the press action.
        /// </summary>
        private void SetupKey(PlayerInputType playerInputType, InputAction normalInput, InputAction holdInput)
        {
            normalInput.performed += ctx => TriggerKeyEvent(playerInputType, ctx, true);
            normalInput.canceled += ctx => TriggerKeyEvent(playerInputType, ctx, false);

            if (holdInput == null)
            {
                return;
            }

            holdInput.performed += ctx => TriggerKeyEvent(playerInputType, ctx, true);
            holdInput.canceled += ctx => TriggerKeyEvent(playerInputType, ctx, false);
        }

        private void TriggerKeyEvent(
            PlayerInputType playerInputType, 
            InputAction.CallbackContext callbackContext, 
            bool pressed)
        {
            // Indexing the dictionary throws KeyNotFoundException if an action fires for a type
            // that has no registered listener.
            foreach (UnityAction<InputAction.CallbackContext, bool> keyAction in _playerInputDictionary[playerInputType])
            {
                keyAction.Invoke(callbackContext, pressed);
            }
        }
    }
}
