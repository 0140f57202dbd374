/*
 * Drives map editing by wiring player input callbacks to the grid, ghost-preview, build and
 * raycast components on the same object, and it exposes itself as a static singleton for GUI
 * buttons. Start builds the grid, registers the key listeners and centers the orbit camera on the
 * grid's middle cell. After that, the ghost preview is refreshed every frame for the current build
 * layer. Left and right taps over a grid tile build or destroy the ghost's placeable on that
 * layer, and holding the middle button switches to an orbit mode that blocks editing. The layer
 * and camera keys step the build layer and move the camera target.
 */
using RenviRia.IXVALIN.Camera;
using RenviRia.IXVALIN.Enums;

using RenviRia.IXVALIN.GridSystem;
using RenviRia.IXVALIN.Helpers;
using RenviRia.IXVALIN.Mouse;
using RenviRia.IXVALIN.PlayerInput;
using RenviRia.IXVALIN.Raycast;
using RenviRia.IXVALIN.Sound;
using RenviRia.IXVALIN.PlaceableObject;
using RenviRia.IXVALIN.Animation;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.Interactions;
using UnityEngine.InputSystem;
using UnityEngine.Serialization;
using static UnityEngine.InputSystem.InputAction;

namespace RenviRia.IXVALIN.MapCreator
{
    [RequireComponent(typeof(GridCreationManager))]
    [RequireComponent(typeof(GhostObjectManager))]
    [RequireComponent(typeof(BuildObjectManager))]
    [RequireComponent(typeof(RaycastManager))]
    public class MapCreatorManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake to the most recently awakened instance; OurMenuItem reaches the
        /// manager through it, so a second instance would replace the reference.
        /// </summary>
        public static MapCreatorManager INSTANCE;

        /// <summary>
        /// These are sibling components fetched in Awake, and the RequireComponent attributes
        /// guarantee they exist.
        /// </summary>
        private GridCreationManager _gridCreationManager = default;
        private GhostObjectManager _ghostObjectManager = default;
        private BuildObjectManager _buildObjectManager = default;
        private RaycastManager _raycasterManager = default;


        /// <summary>
        /// This layer is used by the ghost preview, by building and by destroying, and it resets to
        /// Layer1 whenever the GUI selects a placeable.
        /// </summary>
        [Header("Build Layer")]
        [FormerlySerializedAs("currentBuildLayer")]
        [SerializeField] private PlaceableBuildLayer currentPlaceableBuildLayer = default;

        [Header("Key Settings")]
        [SerializeField] private bool ctrlKey;

        [Header("Map Creation State")]
        [SerializeField] private MapCreationState mapCreationState;

        /// <summary>
        /// The world position the orbit camera follows: it starts at the grid's middle cell and
        /// moves one cell per camera key press.
        /// </summary>
        private Vector3 _cameraFollowPosition;


        private void Awake()
        {
            INSTANCE = this;

            _gridCreationManager = GetComponent<GridCreationManager>();
            _ghostObjectManager = GetComponent<GhostObjectManager>();
            _buildObjectManager = GetComponent<BuildObjectManager>();
            _raycasterManager = GetComponent<RaycastManager>();


        }

        private void Start()
        {
            // The grid must exist before ReturnGrid is read below to find the camera's starting
            // position.
            _gridCreationManager.CreateGrid();
            GridXZ<GridXZObject> gridX = _gridCreationManager.ReturnGrid();

            CustomPlayerInput.AddKeyListen(PlayerInputType.LeftMouseKey, LeftMouseKey);
            CustomPlayerInput.AddKeyListen(PlayerInputType.RightMouseKey, RightMouseKey);
            CustomPlayerInput.AddKeyListen(PlayerInputType.MiddleMouseKey, MiddleMouseKey);

            CustomPlayerInput.AddKeyListen(PlayerInputType.RotateNegativeKey, RotateNegativeKey);
            CustomPlayerInput.AddKeyListen(PlayerInputType.RotatePositiveKey, RotatePositiveKey);

            CustomPlayerInput.AddKeyListen(PlayerInputType.CtrlKey, CtrlKey);
            CustomPlayerInput.AddKeyListen(PlayerInputType.LayerUpKey, LayerUpKey);
            CustomPlayerInput.AddKeyListen(PlayerInputType.LayerDownKey, LayerDownKey);


            CustomPlayerInput.AddKeyListen(PlayerInputType.CameraUpKey, CameraUpKey);
            CustomPlayerInput.AddKeyListen(PlayerInputType.CameraRightKey, CameraRightKey);
            CustomPlayerInput.AddKeyListen(PlayerInputType.CameraDownKey, CameraDownKey);
            CustomPlayerInput.AddKeyListen(PlayerInputType.CameraLeftKey, CameraLeftKey);

            // For a 10 by 7 grid with cell size 2 at the origin, integer division gives middle
            // indices 5 and 3, so the target is (10, 0, 6), which is that cell's corner rather
            // than its center.
            _cameraFollowPosition = gridX.ReturnMiddleSquarePosition();
            CustomCameraControls.INSTANCE.UpdateFollowPosition(Enums.CameraType.ORBIT_CAMERA, _cameraFollowPosition);


        }

        private void Update()
        {
            _ghostObjectManager.UpdateGhostBuildingVisual(currentPlaceableBuildLayer, _gridCreationManager);
        }

        #region Public Methods

        /// <summary>
        /// Takes in a map placeable prefab to set the current ghost prefab.
        /// </summary>
        /// <param name="mapPlaceable">The map placeable to set as the ghost item.</param>
        public void PlaceableObjectCallFromGUI(MapPlaceable mapPlaceable)
        {
            // A new selection always starts on the bottom layer, whatever layer the previous
            // placeable used.
            currentPlaceableBuildLayer = PlaceableBuildLayer.Layer1;
            _ghostObjectManager.SetGhostBuilding(mapPlaceable);
        }

        /// <summary>
        /// Takes in a placeable build layer to set the current build layer. 
        /// </summary>
        /// <param name="placeableBuildLayer">The build layer to set the construction on.</param>
        public void SetBuildLayer(PlaceableBuildLayer placeableBuildLayer)
        {
            currentPlaceableBuildLayer = placeableBuildLayer;
        }

        #endregion

        #region Private Methods

        private void BuildPlaceableObject()
        {
            // Building requires a selected ghost placeable; without one, nothing is built and no
            // sound plays.
            if (_ghostObjectManager.ghostMapPlaceable == null) return;

            BuildPlaceableObjectClass buildPlaceableObjectClass = _buildObjectManager.BuildPlaceableObject(currentPlaceableBuildLayer,
                                                                           _gridCreationManager);

            // A NONE slot is treated as no build, so the animation, sound and data setup are
            // skipped.
            if (buildPlaceableObjectClass.PlaceableBuildSlot == PlaceableBuildSlot.NONE) return;

            CustomAninmationController.INSTANCE.BuildPlaceableObject(buildPlaceableObjectClass.BaseObject.transform);

            CustomSoundPlayer.INSTANCE.PlayClip(_ghostObjectManager.ghostMapPlaceable.musicType);

            // BaseObject must carry a PlaceablePrefab, which records the layer and the build
            // result.
            PlaceablePrefab placeablePrefab = buildPlaceableObjectClass.BaseObject.GetComponent<PlaceablePrefab>();
            placeablePrefab.SetData(currentPlaceableBuildLayer, buildPlaceableObjectClass);
        }

        private void DestroyPlaceableObject()
        {
            if (_ghostObjectManager.ghostMapPlaceable == null) return;

            // The level-down sound plays only when the build manager reports a successful removal.
            if (_buildObjectManager.DestroyPlaceableObject(currentPlaceableBuildLayer,
                                                                          _gridCreationManager) == false) return;

            CustomSoundPlayer.INSTANCE.PlayClip(MusicType.BuildLevelDown);
        }

        #endregion

        #region Raycast Methods

        private void LeftMouseKey(CallbackContext callbackContext, bool pressed)
        {
            // Clicks over UI elements are ignored, so pressing a menu button does not also build
            // on the grid behind it.
            if (EventSystem.current.IsPointerOverGameObject()) return;

            // Only tap interactions count, so a hold bound to the same button does not build.
            if (callbackContext.interaction is not TapInteraction) return;

            if (mapCreationState != MapCreationState.Disabled) return;

            // A null transform means the raycast found no grid tile under the pointer, so nothing
            // is built.
            Transform raycastHitTransform = _raycasterManager.ReturnRaycastHitTransform(RaycastTargets.GridTile);
            if (raycastHitTransform != null)
            {
                BuildPlaceableObject();
            }
        }

        /// <summary>
        /// Applies the same UI, tap, state and tile checks as LeftMouseKey, but removes the
        /// placeable instead of building it.
        /// </summary>
        private void RightMouseKey(CallbackContext callbackContext, bool pressed)
        {
            if (EventSystem.current.IsPointerOverGameObject()) return;

            if(callbackContext.interaction is not TapInteraction) return;

            if (mapCreationState != MapCreationState.Disabled) return;

            Transform raycastHitTransform = _raycasterManager.ReturnRaycastHitTransform(RaycastTargets.GridTile);
            if (raycastHitTransform != null)
            {
                DestroyPlaceableObject();
            }
        }

        private void MiddleMouseKey(CallbackContext callbackContext, bool pressed)
        {
            // Only the hold interaction toggles orbit mode, and pressed selects whether the mode
            // is entered or left.
            if (callbackContext.interaction is not HoldInteraction) return;

            // Clearing the ghost means no placeable stays selected after orbiting, so one must be
            // picked again from the GUI.
            _ghostObjectManager.SetGhostBuilding(null);

            // While pressed, the cursor is locked and the orbital transposer is on; on release,
            // the state returns to Disabled with a confined cursor, which allows build and destroy
            // taps again.
            mapCreationState = pressed ? MapCreationState.Enabled : MapCreationState.Disabled;
            CustomMouseManager.INSTANCE.ChangeMouseLockState(pressed ? CursorLockMode.Locked : CursorLockMode.Confined);
            CustomCameraControls.INSTANCE.SetOrbitalTransposer(Enums.CameraType.ORBIT_CAMERA, pressed);
        }

        private void RotateNegativeKey(CallbackContext callbackContext, bool pressed)
        {
            // Negative rotation passes true and positive passes false; pressed is not checked, so
            // every callback from either key rotates the ghost.
            _ghostObjectManager.RotateGhostBuilding(true);
        }

        private void RotatePositiveKey(CallbackContext callbackContext, bool pressed)
        {
            _ghostObjectManager.RotateGhostBuilding(false);
        }

        private void CtrlKey(CallbackContext callbackContext, bool pressed)
        {
            ctrlKey = pressed;
        }

        private void LayerUpKey(CallbackContext callbackContext, bool pressed)
        {
            if (callbackContext.interaction is not TapInteraction) return;

            // Reacts only to the press of a tap, not to its release.
            if (pressed == false) return;

            MapPlaceable mapPlaceable = _ghostObjectManager.ghostMapPlaceable;

            if (mapPlaceable == null) return;

            // A placeable that cannot go higher forces Layer1, so pressing up with such a
            // placeable on a raised layer drops the layer back to Layer1.
            PlaceableBuildLayer newPlaceableBuildLayer = mapPlaceable.canBePlacedAtHigherLevels
                                ? PlaceableBuildLayerHelper.ReturnNextLayer(currentPlaceableBuildLayer)
                                : PlaceableBuildLayer.Layer1;
            // The sound plays only when the layer actually changes.
            if(newPlaceableBuildLayer != currentPlaceableBuildLayer)
            {
                CustomSoundPlayer.INSTANCE.PlayClip(MusicType.BuildLevelUp);
            }
            SetBuildLayer(newPlaceableBuildLayer);
        }

        private void LayerDownKey(CallbackContext callbackContext, bool pressed)
        {
            if (callbackContext.interaction is not TapInteraction) return;

            if (pressed == false) return;

            MapPlaceable mapPlaceable = _ghostObjectManager.ghostMapPlaceable;

            if (mapPlaceable == null) return;

            // Mirrors LayerUpKey but steps to the previous layer; a placeable that cannot go
            // higher still resets the layer to Layer1.
            PlaceableBuildLayer newPlaceableBuildLayer = mapPlaceable.canBePlacedAtHigherLevels
                                ? PlaceableBuildLayerHelper.ReturnPreviousLayer(currentPlaceableBuildLayer)
                                : PlaceableBuildLayer.Layer1;
            if(newPlaceableBuildLayer != currentPlaceableBuildLayer)
            {
                CustomSoundPlayer.INSTANCE.PlayClip(MusicType.BuildLevelDown);
            }
            SetBuildLayer(newPlaceableBuildLayer);
        }

        /// <summary>
        /// The camera keys move the target along fixed world axes, with up as +z, regardless of
        /// which way the camera faces.
        /// </summary>
        private void CameraUpKey(CallbackContext callbackContext, bool pressed) { MoveCamera(pressed, Vector3.forward); }

        private void CameraRightKey(CallbackContext callbackContext, bool pressed) { MoveCamera(pressed, Vector3.right); }

        private void CameraDownKey(CallbackContext callbackContext, bool pressed) { MoveCamera(pressed, Vector3.back); }

        private void CameraLeftKey(CallbackContext callbackContext, bool pressed) { MoveCamera(pressed, Vector3.left); }

        /// <summary>
        /// Each press moves the orbit camera's follow target one cell in that direction.
        /// </summary>
        private void MoveCamera(bool pressed, Vector3 direction)
        {
            // Only presses move the target; releases are ignored.
            if (pressed == false) return;

            // With cell size 2, one up press moves (10, 0, 6) to (10, 0, 8); the target is not
            // clamped to the grid's bounds.
            _cameraFollowPosition += direction * _gridCreationManager.ReturnGrid().CellSize();
            CustomCameraControls.INSTANCE.UpdateFollowPosition(Enums.CameraType.ORBIT_CAMERA, _cameraFollowPosition);
        }

        #endregion
    }
}
