/*
 * Declares the building controls as one InputActionMap named BuildingControls holding 21 actions,
 * each bound to a single mouse button or key. Most controls feed two actions, a plain or tap one
 * and a hold one, so one press can end as a tap when released quickly or as a hold when kept down.
 * The actions with no interaction follow their control directly. Nothing reports until Enable is
 * called, since a new action map starts disabled.
 */
using UnityEngine.InputSystem;

namespace RenviRia.IXVALIN.PlayerInput
{
    /// <summary>
    /// The building controls, as the Input System would generate them from the actions asset.
    /// Taps build, remove, rotate and change layers; holds report a key kept down; CtrlKey and
    /// the camera keys report each press and release.
    /// </summary>
    public class PlayerInputActions
    {
        public BuildingControlsActions BuildingControls { get; } = new BuildingControlsActions();

        public class BuildingControlsActions
        {
            /// <summary>
            /// Owns every action below, so Enable and Disable switch them all together.
            /// </summary>
            private readonly InputActionMap _map = new InputActionMap("BuildingControls");

            public InputAction LeftMouseKey { get; }
            public InputAction LeftMouseKeyHold { get; }
            public InputAction RightMouseKey { get; }
            public InputAction RightMouseKeyHold { get; }
            public InputAction MiddleMouseKey { get; }
            public InputAction MiddleMouseKeyHold { get; }
            public InputAction RotateNegativeKey { get; }
            public InputAction RotatePositiveKey { get; }
            public InputAction CtrlKey { get; }
            public InputAction LayerUpKey { get; }
            public InputAction LayerUpKeyHold { get; }
            public InputAction LayerDownKey { get; }
            public InputAction LayerDownKeyHold { get; }
            public InputAction CameraUpKey { get; }
            public InputAction CameraUpKeyHold { get; }
            public InputAction CamermRightKey { get; }
            public InputAction CameraRightKeyHold { get; }
            public InputAction CameraDownKey { get; }
            public InputAction CameraDownKeyHold { get; }
            public InputAction CameraLeftKey { get; }
            public InputAction CameraLeftKeyHold { get; }

            public BuildingControlsActions()
            {
                // With a tap and a hold action on one button, a press released within the tap time
                // performs LeftMouseKey, while one kept down past the hold time performs
                // LeftMouseKeyHold; the Input System's default times are 0.2 and 0.4 seconds.
                LeftMouseKey = _map.AddAction("LeftMouseKey", binding: "<Mouse>/leftButton", interactions: "tap");
                LeftMouseKeyHold = _map.AddAction("LeftMouseKeyHold", binding: "<Mouse>/leftButton", interactions: "hold");
                RightMouseKey = _map.AddAction("RightMouseKey", binding: "<Mouse>/rightButton", interactions: "tap");
                RightMouseKeyHold = _map.AddAction("RightMouseKeyHold", binding: "<Mouse>/rightButton", interactions: "hold");
                // Carries no interaction, so unlike the left and right buttons its plain action
                // does not wait for a release within the tap time.
                MiddleMouseKey = _map.AddAction("MiddleMouseKey", binding: "<Mouse>/middleButton");
                MiddleMouseKeyHold = _map.AddAction("MiddleMouseKeyHold", binding: "<Mouse>/middleButton", interactions: "hold");
                // The rotate keys have a tap action only, with no hold partner.
                RotateNegativeKey = _map.AddAction("RotateNegativeKey", binding: "<Keyboard>/q", interactions: "tap");
                RotatePositiveKey = _map.AddAction("RotatePositiveKey", binding: "<Keyboard>/e", interactions: "tap");
                // No interaction, so this action follows leftCtrl going down and coming up.
                CtrlKey = _map.AddAction("CtrlKey", binding: "<Keyboard>/leftCtrl");
                // The layer keys r and f pair a tap with a hold, like the left and right mouse
                // buttons.
                LayerUpKey = _map.AddAction("LayerUpKey", binding: "<Keyboard>/r", interactions: "tap");
                LayerUpKeyHold = _map.AddAction("LayerUpKeyHold", binding: "<Keyboard>/r", interactions: "hold");
                LayerDownKey = _map.AddAction("LayerDownKey", binding: "<Keyboard>/f", interactions: "tap");
                LayerDownKeyHold = _map.AddAction("LayerDownKeyHold", binding: "<Keyboard>/f", interactions: "hold");
                // The camera keys w, d, s and a pair a plain action, which follows the key
                // directly, with a hold action.
                CameraUpKey = _map.AddAction("CameraUpKey", binding: "<Keyboard>/w");
                CameraUpKeyHold = _map.AddAction("CameraUpKeyHold", binding: "<Keyboard>/w", interactions: "hold");
                CamermRightKey = _map.AddAction("CamermRightKey", binding: "<Keyboard>/d");
                CameraRightKeyHold = _map.AddAction("CameraRightKeyHold", binding: "<Keyboard>/d", interactions: "hold");
                CameraDownKey = _map.AddAction("CameraDownKey", binding: "<Keyboard>/s");
                CameraDownKeyHold = _map.AddAction("CameraDownKeyHold", binding: "<Keyboard>/s", interactions: "hold");
                CameraLeftKey = _map.AddAction("CameraLeftKey", binding: "<Keyboard>/a");
                CameraLeftKeyHold = _map.AddAction("CameraLeftKeyHold", binding: "<Keyboard>/a", interactions: "hold");
            }

            /// <summary>
            /// Has to be called before any action here performs; Disable stops them all again.
            /// </summary>
            public void Enable()
            {
                _map.Enable();
            }

            public void Disable()
            {
                _map.Disable();
            }
        }
    }
}
