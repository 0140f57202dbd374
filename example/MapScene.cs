/*
 * Builds the map creator's scene in code: four building placeables with their piece prefabs, the
 * cameras, animation, mouse, input, sound and library objects, a 10 by 10 grid, the library menu
 * and the Shift UI key and pointer helpers. Each scene object comes from Root, which creates it
 * inactive and records it in Roots. This lets Build add components and write their serialized
 * fields through StandIn.SetField before its last step activates every root. Prefab assets come
 * from StandIn.Prefab and are never put in Roots. The public fields give Player the objects it
 * drives and reads, and the Shift UI listeners log into ShiftActions.
 */
using System.Collections.Generic;
using Cinemachine;
using Michsky.UI.Shift;
using RenviRia.IXVALIN;
using RenviRia.IXVALIN.Animation;
using RenviRia.IXVALIN.Camera;
using RenviRia.IXVALIN.Dictionary;
using RenviRia.IXVALIN.Enums;
using RenviRia.IXVALIN.GUI.Menus;
using RenviRia.IXVALIN.Helpers;
using RenviRia.IXVALIN.MapCreator;
using RenviRia.IXVALIN.Mouse;
using RenviRia.IXVALIN.PlaceableObject;
using RenviRia.IXVALIN.PlayerInput;
using RenviRia.IXVALIN.ScriptableObj.PlaceableObject;
using RenviRia.IXVALIN.ScriptableObj.Sound;
using RenviRia.IXVALIN.Sound;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The map creator's scene and prefabs, built in code as Unity would load them: each object
    /// is made inactive, given its inspector values, and then the whole scene is activated.
    /// Art is plain named placeholders.
    /// </summary>
    public class MapScene
    {
        /// <summary>
        /// World units per grid cell, shared by the grid's mainGridCellSize, the tile collider and
        /// every piece collider; with 10 cells a side the grid spans 10 × 4 = 40 units.
        /// </summary>
        public const float CellSize = 4f;

        /// <summary>
        /// Text of each Shift UI event in the order it fired. Player reports only the entries past
        /// the count it last saw, so removing entries would make later ones go unreported.
        /// </summary>
        public readonly List<string> ShiftActions = new List<string>();
        /// <summary>
        /// Every object created through Root, all activated together at the end of Build; the
        /// prefab assets and the tab and panel objects are not in it.
        /// </summary>
        public readonly List<GameObject> Roots = new List<GameObject>();
        public MapPlaceable Floor, Wall, Table, House;
        public GameObject MapCreator, MenuPanel, MenuTab, Canvas;
        public AudioSource Audio;
        public CinemachineVirtualCamera OrbitCamera;
        public PressKeyEvent PressKey;

        /// <summary>
        /// Makes an object of type T that carries only its name, used here for materials, sprites
        /// and audio clips; that name is what Player prints.
        /// </summary>
        private static T Art<T>(string name) where T : Object, new() => new T { name = name };

        /// <summary>
        /// Starts inactive so components added to it don't run Awake or OnEnable until Build has
        /// set their fields; the SetActive(true) pass at the end of Build then wakes them with
        /// their values in place.
        /// </summary>
        private GameObject Root(string name)
        {
            var gameObject = new GameObject(name);
            gameObject.SetActive(false);
            Roots.Add(gameObject);
            return gameObject;
        }

        private static GameObject PiecePrefab(string name, int width, int height, float tall)
        {
            GameObject prefab = StandIn.Prefab(name);
            // Looks the layer up by name, so PlaceableObjectBase (layer 9) has to be registered
            // before any piece prefab is made, as Build does first.
            prefab.layer = LayerMask.NameToLayer("PlaceableObjectBase");
            // One named material for each of the three build states, handed to PlaceablePrefab as
            // a whole map.
            var materials = new CurrentPlaceableBuildStateDictionary
            {
                [CurrentPlaceableBuildState.NormalBuilding] = Art<Material>(name + " normal"),
                [CurrentPlaceableBuildState.SelectedBuilding] = Art<Material>(name + " selected"),
                [CurrentPlaceableBuildState.GhostBuilding] = Art<Material>(name + " ghost"),
            };
            var placeablePrefab = prefab.AddComponent<PlaceablePrefab>();
            StandIn.SetField(placeablePrefab, "currentPlaceableBuildStateDictionary", materials);
            StandIn.SetField(placeablePrefab, "currentPlaceableBuildState", CurrentPlaceableBuildState.GhostBuilding);
            prefab.AddComponent<MeshRenderer>();
            // Saved as a ghost, with its collider off until it is placed.
            var collider = prefab.AddComponent<MeshCollider>();
            // The box runs from the pivot at a cell corner out to the far corner of the piece's
            // cells, so its centre is half its size. For House, 2 by 3 cells and 3.9 tall, this
            // gives size (8, 3.9, 12) and centre (4, 1.95, 6).
            collider.center = new Vector3(width * CellSize / 2, tall / 2, height * CellSize / 2);
            collider.size = new Vector3(width * CellSize, tall, height * CellSize);
            collider.enabled = false;
            return prefab;
        }

        /// <summary>
        /// Makes a BuildingPlaceable asset: onBase, onEdge, inMiddle and higher go straight into
        /// the four canBePlaced flags, width and height are in cells and size the piece's collider,
        /// and musicType selects the entry in the sound player's library.
        /// </summary>
        private static MapPlaceable Placeable(string name, int width, int height, float tall, MusicType musicType,
            bool onBase, bool onEdge, bool inMiddle, bool higher)
        {
            var placeable = ScriptableObject.CreateInstance<BuildingPlaceable>();
            placeable.name = name;
            placeable.placeableObjectType = PlaceableObjectType.Building;
            placeable.placeablePrefab = PiecePrefab(name, width, height, tall);
            placeable.canBePlacedOnBase = onBase;
            placeable.canBePlacedOnEdge = onEdge;
            placeable.canBePlacedInMiddle = inMiddle;
            placeable.canBePlacedAtHigherLevels = higher;
            placeable.librarySprite = Art<Sprite>(name + " sprite");
            placeable.width = width;
            placeable.height = height;
            placeable.musicType = musicType;
            return placeable;
        }

        /// <summary>
        /// Makes a CustomSound asset from a clip name and a delay in seconds, both written into
        /// private serialized fields.
        /// </summary>
        private static CustomSound Sound(string clip, float delay)
        {
            var sound = ScriptableObject.CreateInstance<CustomSound>();
            StandIn.SetField(sound, "audioClip", Art<AudioClip>(clip));
            StandIn.SetField(sound, "delayTime", delay);
            return sound;
        }

        public static MapScene Build()
        {
            StandIn.Reset();
            // Layers 8 and 9 are registered first because the tile and piece prefabs below look
            // their layers up by name.
            StandIn.AddLayer(8, "GridSquare");
            StandIn.AddLayer(9, "PlaceableObjectBase");
            var scene = new MapScene();

            // Prefab assets.
            GameObject tile = StandIn.Prefab("Tile");
            tile.layer = LayerMask.NameToLayer("GridSquare");
            var tileCollider = tile.AddComponent<MeshCollider>();
            // A slab 0.1 thick whose top sits at y = 0: its centre at -0.05 less half of 0.1 puts
            // the bottom at -0.1. Along x and z it runs from 0 to CellSize, so the tile's pivot is
            // a corner, as with the pieces.
            tileCollider.center = new Vector3(CellSize / 2, -0.05f, CellSize / 2);
            tileCollider.size = new Vector3(CellSize, 0.1f, CellSize);

            GameObject menuItem = StandIn.Prefab("Menu Item");
            var itemImage = menuItem.AddComponent<Image>();
            // The menu item's image field is wired to the Image on the same prefab; Player's show
            // command prints the sprite name from each menu item's Image.
            StandIn.SetField(menuItem.AddComponent<OurMenuItem>(), "image", itemImage);

            // The flags decide where each piece may go: Floor on a base and at higher levels, Wall
            // on an edge and at higher levels, Table in the middle but not at higher levels, and
            // the 2 by 3 House on a base but not at higher levels. Only Table plays
            // BuildLevelDown.
            scene.Floor = Placeable("Floor", 1, 1, 0.2f, MusicType.BuildLevelUp, true, false, false, true);
            scene.Wall = Placeable("Wall", 1, 1, 3.9f, MusicType.BuildLevelUp, false, true, false, true);
            scene.Table = Placeable("Table", 1, 1, 1f, MusicType.BuildLevelDown, false, false, true, false);
            scene.House = Placeable("House", 2, 3, 3.9f, MusicType.BuildLevelUp, true, false, false, false);

            // Cameras.
            GameObject mainCamera = scene.Root("Main Camera");
            mainCamera.tag = "MainCamera";
            mainCamera.AddComponent<UnityEngine.Camera>();
            // (20, 50, 20) is above the middle of the grid: 10 cells × 4 units = 40, halved gives
            // 20 on x and z.
            mainCamera.transform.position = new Vector3(20, 50, 20);

            GameObject target = scene.Root("Camera Target");
            scene.OrbitCamera = scene.Root("Orbit Camera").AddComponent<CinemachineVirtualCamera>();
            scene.OrbitCamera.AddCinemachineComponent<CinemachineOrbitalTransposer>();
            var cameraControls = scene.Root("Camera Controls").AddComponent<CustomCameraControls>();
            // The look-at and follow targets are both the one Camera Target object.
            StandIn.SetField(cameraControls, "orbitalCamera", scene.OrbitCamera);
            StandIn.SetField(cameraControls, "lookAtTransform", target.transform);
            StandIn.SetField(cameraControls, "followTransform", target.transform);

            // Animation, mouse, input, sound and the library.
            GameObject animation = scene.Root("Animation");
            // Each animation component is added and then fetched with GetComponent to set its
            // second field; this reaches the same instance only while the object holds one
            // component of each type.
            StandIn.SetField(animation.AddComponent<TransformMover>(), "moveSpeed", 20f);
            StandIn.SetField(animation.GetComponent<TransformMover>(), "cancelDistance", 0.001f);
            StandIn.SetField(animation.AddComponent<TransformRotator>(), "rotateSpeed", 0.5f);
            StandIn.SetField(animation.GetComponent<TransformRotator>(), "cancelDistance", 0.1f);
            StandIn.SetField(animation.AddComponent<TransformScaler>(), "scaleSpeed", 20f);
            StandIn.SetField(animation.GetComponent<TransformScaler>(), "cancelDistance", 0.001f);
            StandIn.SetField(animation.AddComponent<CustomAninmationController>(), "defaultScaleType", ScaleType.LocalScale);

            scene.Root("Mouse").AddComponent<CustomMouseManager>();
            scene.Root("Input").AddComponent<CustomPlayerInput>();

            var soundPlayer = scene.Root("Sound").AddComponent<CustomSoundPlayer>();
            // Both music types used by the placeables get a sound, each delayed 0.5 seconds;
            // Player prints that delay after the start time.
            soundPlayer.MusicLibraryDictionary[MusicType.BuildLevelUp] = Sound("level up", 0.5f);
            soundPlayer.MusicLibraryDictionary[MusicType.BuildLevelDown] = Sound("level down", 0.5f);
            // Player reads this AudioSource's played list to report sounds; GetComponent finds it
            // only if adding CustomSoundPlayer brought one onto the object.
            scene.Audio = soundPlayer.GetComponent<AudioSource>();

            StandIn.SetField(scene.Root("Library").AddComponent<PlaceableObjectLibrary>(), "mapPlaceableMap",
                new List<MapPlaceable> { scene.Floor, scene.Wall, scene.Table, scene.House });

            // The map creator: a 10 x 10 grid.
            scene.MapCreator = scene.Root("Map Creator");
            scene.MapCreator.AddComponent<MapCreatorManager>();
            // GridCreationManager is fetched, not added, so this relies on adding
            // MapCreatorManager having brought it along. The grid then gets 10 by 10 cells of
            // CellSize and the tile prefab.
            var grid = scene.MapCreator.GetComponent<GridCreationManager>();
            StandIn.SetField(grid, "cellTexturePrefab", tile);
            StandIn.SetField(grid, "mainGridWidth", 10);
            StandIn.SetField(grid, "mainGridHeight", 10);
            StandIn.SetField(grid, "mainGridCellSize", CellSize);

            // The UI: an event system and the library menu with one "Building" tab.
            scene.Root("EventSystem").AddComponent<EventSystem>();
            scene.Canvas = scene.Root("Canvas");
            // The tab and panel are created active and parented to Canvas instead of going through
            // Root, so they enter the scene when the canvas is activated.
            scene.MenuTab = new GameObject("Building Tab");
            scene.MenuTab.AddComponent<Image>();
            scene.MenuTab.transform.SetParent(scene.Canvas.transform);
            scene.MenuPanel = new GameObject("Building Panel");
            scene.MenuPanel.transform.SetParent(scene.Canvas.transform);
            // The tab is created with new and only referenced from the menu's list. Its menuName
            // is the enum's text, Building, the one PlaceableObjectType.
            var tab = new CustomMenuItem();
            StandIn.SetField(tab, "menuName", PlaceableObjectType.Building.ToString());
            StandIn.SetField(tab, "tabGameObject", scene.MenuTab);
            StandIn.SetField(tab, "menuGameObject", scene.MenuPanel);
            scene.Canvas.AddComponent<PlaceableLibrary>();
            // Like the grid, CustomMenu is fetched rather than added, so this relies on it
            // arriving with PlaceableLibrary.
            StandIn.SetField(scene.Canvas.GetComponent<CustomMenu>(), "menuPrefab", menuItem);
            StandIn.SetField(scene.Canvas.GetComponent<CustomMenu>(), "customMenuItems", new List<CustomMenuItem> { tab });

            // The Shift UI helpers: space presses, H is held, the menu reports the pointer.
            GameObject shift = scene.Root("Shift UI");
            scene.PressKey = shift.AddComponent<PressKeyEvent>();
            // Each listener appends a fixed text to ShiftActions; Player merges equal texts and
            // prints a count for each.
            scene.PressKey.hotkey = KeyCode.Space;
            scene.PressKey.pressAction.AddListener(() => scene.ShiftActions.Add("PressKeyEvent press"));
            var holdKey = shift.AddComponent<HoldKeyEvent>();
            holdKey.hotkey = KeyCode.H;
            holdKey.holdAction.AddListener(() => scene.ShiftActions.Add("HoldKeyEvent hold"));
            holdKey.releaseAction.AddListener(() => scene.ShiftActions.Add("HoldKeyEvent release"));
            // The pointer enter and exit events are watched on the Canvas itself.
            var pointer = scene.Canvas.AddComponent<PointerEnterEvents>();
            pointer.enterEvent.AddListener(() => scene.ShiftActions.Add("PointerEnterEvents enter"));
            pointer.exitEvent.AddListener(() => scene.ShiftActions.Add("PointerEnterEvents exit"));

            // Activates the roots in the order they were created; every field in the scene is
            // already set by now, so each component wakes with its values in place.
            scene.Roots.ForEach(root => root.SetActive(true));
            return scene;
        }
    }
}
