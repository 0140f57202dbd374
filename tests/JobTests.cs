/*
 * Drives the example map editor scene through Player commands, one xUnit fact per job, and checks
 * the results in scene objects, private fields and the text that Run collects. Commands such as
 * "click n", "move x z", "tap key", "hold key", "release key" and "wait n" go through Player.Run.
 * The text Run returns carries lines such as "sound: ..." and "error: ..." that the tests search.
 * Parallel runs are turned off because StandIn, the INSTANCE singletons and Mouse.current are
 * shared statics. The helper properties are read again on each use, so they always reflect the
 * current state.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using Example;
using RenviRia.IXVALIN;
using RenviRia.IXVALIN.Animation;
using RenviRia.IXVALIN.Camera;
using RenviRia.IXVALIN.Dictionary;
using RenviRia.IXVALIN.Enums;
using RenviRia.IXVALIN.Helpers;
using RenviRia.IXVALIN.MapCreator;
using RenviRia.IXVALIN.PlaceableObject;
using RenviRia.IXVALIN.ScriptableObj.PlaceableObject;
using RenviRia.IXVALIN.ScriptableObj.Sound;
using RenviRia.IXVALIN.Sound;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>One test a job of ../shared/JOBS.md, through the example's scene, driven as a player drives it.</summary>
    public class JobTests
    {
        private const float Cell = MapScene.CellSize;
        /// <summary>
        /// xUnit creates a new instance of the class for each fact, so every test gets its own
        /// Player and, through Scene, its own scene.
        /// </summary>
        private readonly Player Player = new Player();
        private MapScene Scene => Player.Scene;
        private GhostObjectManager Ghost => Scene.MapCreator.GetComponent<GhostObjectManager>();
        private GridCreationManager Grid => Scene.MapCreator.GetComponent<GridCreationManager>();
        /// <summary>
        /// Reads MapCreatorManager's private currentPlaceableBuildLayer field by reflection, so
        /// renaming that field breaks every layer assertion.
        /// </summary>
        private PlaceableBuildLayer Layer => StandIn.GetField<PlaceableBuildLayer>(Scene.MapCreator.GetComponent<MapCreatorManager>(), "currentPlaceableBuildLayer");
        private Vector3 Follow => Scene.OrbitCamera.Follow.position;
        /// <summary>
        /// The tests expect this axis speed to equal orbitCameraSpeed while the middle button is
        /// held and to be 0 otherwise.
        /// </summary>
        private float OrbitSpeed => Scene.OrbitCamera.GetCinemachineComponent<CinemachineOrbitalTransposer>().m_XAxis.m_MaxSpeed;

        /// <summary>
        /// The ghost is filtered out so it never counts as a piece; some tests also rely on the
        /// returned order, such as Pieces[1] being the wall.
        /// </summary>
        private PlaceablePrefab[] Pieces => Object.FindObjectsOfType<PlaceablePrefab>()
            .Where(p => p.gameObject != Ghost.ghostGameObject).ToArray();

        /// <summary>
        /// Runs the commands in order and joins the text each one returns, so a test can find
        /// "sound:" anywhere in the sequence.
        /// </summary>
        private string Run(params string[] commands) => string.Concat(commands.Select(Player.Run));

        /// <summary>
        /// Cell index to the world corner of that cell at y 0; "move 10 10" lands on Corner(2, 2)
        /// in these tests.
        /// </summary>
        private static Vector3 Corner(int x, int z) => new Vector3(x * Cell, 0, z * Cell);

        /// <summary>Moves settle within the mover's cancel distance.</summary>
        private static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{actual} is not {expected}");

        [Fact]
        public void StartBuildsTheGridCentresTheCameraAndConfinesTheCursor()
        {
            // Start alone must have built the tiles by now, one per cell corner of a 10 by 10
            // grid.
            Transform map = Scene.MapCreator.transform;
            var tiles = Enumerable.Range(0, map.childCount).Select(map.GetChild).Where(t => t.name == "Tile").ToList();
            Assert.Equal(100, tiles.Count);
            // Index i maps to the cell (i / 10, i % 10), so i = 37 must sit at Corner(3, 7).
            Assert.All(Enumerable.Range(0, 100), i => Assert.Contains(tiles, t => t.position == Corner(i / 10, i % 10)));
            // The follow target starts on the middle cell, index 5 on each axis.
            Near(Corner(5, 5), Follow);
            Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        }

        [Fact]
        public void TheMenuOpensTabZeroWithOneItemPerPlaceableAndSkipsAnItemWithoutTab()
        {
            // Builds its own scene so that a placeable of type 99, which has no tab, can be
            // inserted into the library before the first frame runs Start.
            MapScene scene = MapScene.Build();
            var stray = ScriptableObject.CreateInstance<BuildingPlaceable>();
            stray.placeableObjectType = (PlaceableObjectType)99;
            PlaceableObjectLibrary.ReturnPlaceableLibrary().Insert(1, stray);
            StandIn.Frame();

            // The open tab is shown white, so tab zero is the one opened.
            Assert.True(scene.MenuPanel.activeSelf);
            Assert.Equal(Color.white, scene.MenuTab.GetComponent<Image>().color);
            Transform panel = scene.MenuPanel.transform;
            // The stray item is skipped; the panel lists only the four known pieces, in library
            // order.
            Assert.Equal(new[] { scene.Floor, scene.Wall, scene.Table, scene.House }.Select(p => p.librarySprite),
                Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i).GetComponent<Image>().sprite));
        }

        [Fact]
        public void PickingAPieceMakesItTheGhostOnLayerOne()
        {
            // The layer is raised first so the test can show that picking the wall resets it to
            // Layer1.
            Run("click 0", "move 10 10", "tap r");
            Assert.Equal(PlaceableBuildLayer.Layer2, Layer);

            Run("click 1");
            Assert.Same(Scene.Wall, Ghost.ghostMapPlaceable);
            Assert.Equal(PlaceableBuildLayer.Layer1, Layer);
        }

        [Fact]
        public void TheGhostFollowsTheMouseAndHidesOverAMatchingPiece()
        {
            // With snapping on, the ghost sits on the corner of cell (2, 2), uses the ghost
            // material and has its collider turned off.
            Run("click 0", "move 10 10");
            GameObject ghost = Ghost.ghostGameObject;
            Assert.Equal(Corner(2, 2), ghost.transform.position);
            Assert.True(ghost.activeSelf);
            Assert.Equal("Floor ghost", ghost.GetComponent<MeshRenderer>().material.name);
            Assert.False(ghost.GetComponent<MeshCollider>().enabled);

            // With snapping off, move's numbers land unchanged as world x and z, here (10, 0, 11).
            Scene.Floor.snapToGrid = false;
            Run("move 10 11");
            Assert.Equal(new Vector3(10, 0, 11), ghost.transform.position);

            Scene.Floor.snapToGrid = true;
            // Building under the ghost hides it, since it now sits over a piece of the same kind,
            // and that piece switches to its selected material.
            Run("tap left");
            Assert.False(ghost.activeSelf);
            Assert.Equal("Floor selected", Pieces.Single().GetComponent<MeshRenderer>().material.name);

            // Moving off the piece brings the ghost back and returns the piece to its normal
            // material.
            Run("move 30 30");
            Assert.True(ghost.activeSelf);
            Assert.Equal("Floor normal", Pieces.Single().GetComponent<MeshRenderer>().material.name);

            // A house placed against the grid's far side must raise no error, and its footprint
            // must fill (9, 7) to (9, 9) in the last column.
            Assert.DoesNotContain("error:", Run("click 3", "move 38 30", "tap left"));
            var grid = Grid.ReturnGrid();
            Assert.All(new[] { 7, 8, 9 }, z => Assert.True(grid.GetGridObject(9, z).BuildingLibrary.ContainsKey(PlaceableBuildLayer.Layer1)));
        }

        [Fact]
        public void RotatingTurnsTheGhostAQuarterPerKeystrokeAndItsFootprintFollows()
        {
            // With no piece picked, e leaves the direction at Down.
            Run("tap e");
            Assert.Equal(PlaceableDIR.Down, Ghost.ghostPlaceableDir);

            Run("click 3", "move 10 10");
            // Each e turns a quarter in one direction, through Left, Up and Right and back to
            // Down.
            foreach (PlaceableDIR expected in new[] { PlaceableDIR.Left, PlaceableDIR.Up, PlaceableDIR.Right, PlaceableDIR.Down })
            {
                Run("tap e");
                Assert.Equal(expected, Ghost.ghostPlaceableDir);
            }
            // One q from Down turns back to Right. The ghost then shifts three cells in x by the
            // Right rotation offset and turns 270 degrees, 90 per step.
            Run("tap q");
            Assert.Equal(PlaceableDIR.Right, Ghost.ghostPlaceableDir);
            Assert.Equal(Corner(2 + 3, 2), Ghost.ghostGameObject.transform.position);
            Assert.True(Quaternion.Angle(Quaternion.Euler(0, 270, 0), Ghost.ghostGameObject.transform.rotation) < 1);

            // Placed facing Right, the footprint lies along x: (4, 3) is taken while (2, 4) stays
            // empty.
            Run("tap left");
            var grid = Grid.ReturnGrid();
            Assert.True(grid.GetGridObject(4, 3).BuildingLibrary.ContainsKey(PlaceableBuildLayer.Layer1));
            Assert.False(grid.GetGridObject(2, 4).BuildingLibrary.ContainsKey(PlaceableBuildLayer.Layer1));
        }

        [Fact]
        public void LayersClimbAndFallClampedWithTheSoundOnlyOnAChange()
        {
            Run("click 0", "move 10 10");
            // Going up a layer plays the level up sound and lifts the ghost by that layer's build
            // offset.
            Assert.Contains("sound: level up", Run("tap r"));
            Assert.Equal(PlaceableBuildLayer.Layer2, Layer);
            Assert.Equal(Corner(2, 2) + PlaceableBuildLayerHelper.ReturnBuildOffset(PlaceableBuildLayer.Layer2), Ghost.ghostGameObject.transform.position);

            // At Layer1 a second f changes nothing and stays silent, so the sound follows a change
            // rather than the key.
            Assert.Contains("sound: level down", Run("tap f"));
            Assert.DoesNotContain("sound:", Run("tap f"));
            Assert.Equal(PlaceableBuildLayer.Layer1, Layer);

            // Once the layer is set straight to the top, r is clamped and plays no sound.
            Scene.MapCreator.GetComponent<MapCreatorManager>().SetBuildLayer(PlaceableBuildLayer.Layer10);
            Assert.DoesNotContain("sound:", Run("tap r"));
            Assert.Equal(PlaceableBuildLayer.Layer10, Layer);

            // Picking the table resets the layer to Layer1, and r then neither raises it nor plays
            // a sound.
            Run("click 2");
            Assert.DoesNotContain("sound:", Run("tap r"));
            Assert.Equal(PlaceableBuildLayer.Layer1, Layer);
        }

        [Fact]
        public void BuildingFillsBaseEdgeAndMiddleGrowsInAndRefusesWhatCannotGo()
        {
            // No piece is picked yet, so a left tap builds nothing.
            Run("move 10 10", "tap left");
            Assert.Empty(Pieces);

            Run("click 0");
            // The press and release fall in separate frames so the floor can be checked right
            // after it is built, while it is still scaling in. The level up sound appears only in
            // the text of the later wait.
            Mouse.current.leftButton.Press();
            StandIn.Frame();
            Mouse.current.leftButton.Release();
            StandIn.Frame();
            Transform floor = Pieces.Single().transform;
            Assert.True(floor.localScale.x < 1);
            Assert.Contains("sound: level up", Run("wait 1"));
            Near(Vector3.one, floor.localScale);

            // A wall turned once with e and then a table are built over the same floor at (2, 2),
            // filling its three slots.
            Run("click 1", "tap e", "tap left", "click 2", "tap left");
            Assert.Equal(new[] { PlaceableBuildSlot.BASE, PlaceableBuildSlot.EDGE, PlaceableBuildSlot.MIDDLE }, Pieces.Select(p => p.PlaceableBuildSlot()));
            Assert.Equal(new[] { Scene.Floor, Scene.Wall, Scene.Table }, Pieces.Select(p => p.MapPlaceable()));
            Assert.All(Pieces, p => Assert.Same(Grid.ReturnGrid().GetGridObject(2, 2), p.GridXZObject()));
            Assert.All(Pieces, p => Assert.Equal(PlaceableBuildLayer.Layer1, p.PlaceableBuildLayer()));
            Assert.Equal(PlaceableDIR.Left, Pieces[1].PlaceableDIR());

            // A second floor on the taken base is refused silently, and picking the house alone
            // builds nothing.
            Run("click 0");
            Assert.DoesNotContain("sound:", Run("tap left"));
            Run("move 30 30", "click 3");
            Assert.Equal(3, Pieces.Length);

            // A base on a later footprint cell refuses the house, whatever the first cell holds.
            Run("click 2", "move 18 18", "tap left", "click 0", "move 22 22", "tap left", "click 3", "move 18 18", "tap left");
            Assert.DoesNotContain(Scene.House, Pieces.Select(p => p.MapPlaceable()));
        }

        [Fact]
        public void RemovingABaseTakesItsWallAndTableWithItAndPlaysTheSound()
        {
            // Floor, wall and table are built on one cell, then removed below through the base.
            Run("click 0", "move 10 10", "tap left", "click 1", "tap left", "click 2", "tap left");
            Assert.Equal(3, Pieces.Length);

            Run("click 0");
            // Removing the base takes the wall and table too, with one level down sound. A second
            // right tap finds nothing and stays silent.
            Assert.Contains("sound: level down", Run("tap right"));
            Assert.Empty(Pieces);
            Assert.DoesNotContain("sound:", Run("tap right"));

            // After moving to (6, 6) with the house picked, the house shows as selected and a
            // right tap removes it.
            Run("click 3", "tap left", "move 6 6");
            Assert.Equal("House selected", Pieces.Single().GetComponent<MeshRenderer>().material.name);
            Run("tap right");
            Assert.Empty(Pieces);
        }

        [Fact]
        public void HoldingTheMiddleButtonOrbitsAndPausesBuildingUntilReleased()
        {
            // While the middle button is held, the ghost is cleared, the cursor is locked and the
            // orbit axis takes orbitCameraSpeed, so clicks and taps build nothing.
            Run("click 0", "move 10 10", "hold middle");
            Assert.Null(Ghost.ghostMapPlaceable);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.Equal(StandIn.GetField<float>(Object.FindObjectsOfType<CustomCameraControls>().Single(), "orbitCameraSpeed"), OrbitSpeed);
            Run("click 0", "tap left");
            Assert.Empty(Pieces);

            // Releasing restores the confined cursor and a zero orbit speed, and the same pick
            // then builds.
            Run("release middle");
            Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
            Assert.Equal(0, OrbitSpeed);
            Run("click 0", "tap left");
            Assert.Single(Pieces);
        }

        [Fact]
        public void CameraKeysMoveTheFollowTargetOneCell()
        {
            // Each of w, a, s and d moves the follow target exactly one cell. From forward-right,
            // s twice and a twice end one cell back and one cell left of the start.
            Vector3 start = Follow;
            Run("tap w");
            Near(start + Vector3.forward * Cell, Follow);
            Run("tap d");
            Near(start + (Vector3.forward + Vector3.right) * Cell, Follow);
            Run("tap s", "tap s", "tap a", "tap a");
            Near(start + (Vector3.back + Vector3.left) * Cell, Follow);
        }

        [Fact]
        public void SoundsPlayTheirClipFromTheStartPointNowOrDelayedAndAnUnmappedTypeNothing()
        {
            CustomSoundPlayer player = CustomSoundPlayer.INSTANCE;
            CustomSound up = player.MusicLibraryDictionary[MusicType.BuildLevelUp];
            // With a start point of 1.5 set by reflection, PlayClip must start the clip there at
            // once, with no delay.
            StandIn.SetField(up, "startPoint", 1.5f);

            player.PlayClip(MusicType.BuildLevelUp);
            Assert.Equal(("level up", 1.5f, 0f), (Scene.Audio.played.Last().clip.name, Scene.Audio.played.Last().time, Scene.Audio.played.Last().delay));
            up.PlayDelayed(Scene.Audio);
            Assert.Equal(0.5f, Scene.Audio.played.Last().delay);
            Assert.True(Scene.Audio.isPlaying);

            // The wait lets the build's own sound be recorded before the count is taken.
            Run("click 0", "move 10 10", "tap left", "wait 1");
            // With BuildLevelDown unmapped, removing still works but plays nothing.
            player.MusicLibraryDictionary.Remove(MusicType.BuildLevelDown);
            int played = Scene.Audio.played.Count;
            Run("tap right");
            Assert.Empty(Pieces);
            Assert.Equal(played, Scene.Audio.played.Count);
        }

        [Fact]
        public void AnimationMovesTurnsAndScalesInFromTheStartValues()
        {
            Transform moved = new GameObject("moved").transform, plain = new GameObject("plain").transform;
            moved.position = plain.position = Corner(3, 4);
            moved.rotation = Quaternion.Euler(0, 90, 0);

            // With world move and rotate types, the transform is first set to zero position,
            // identity rotation and zero scale, then animates back to its start values. With the
            // defaults, plain keeps its position and only scales in.
            CustomAninmationController.INSTANCE.BuildPlaceableObject(moved, RotationType.WorldPosition, MoveType.WorldPosition);
            CustomAninmationController.INSTANCE.BuildPlaceableObject(plain);
            Assert.Equal(Vector3.zero, moved.position);
            Assert.Equal(Quaternion.identity, moved.rotation);
            Assert.Equal(Vector3.zero, moved.localScale);
            Assert.Equal(Corner(3, 4), plain.position);

            StandIn.Frames(1);
            Near(Corner(3, 4), moved.position);
            Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 0), moved.rotation) < 1);
            Near(Vector3.one, plain.localScale);
        }

        [Fact]
        public void LibraryLookupsReturnTheWholeListTheTypeInOrderAndTheMainCamera()
        {
            var all = new List<MapPlaceable> { Scene.Floor, Scene.Wall, Scene.Table, Scene.House };
            Assert.Equal(all, PlaceableObjectLibrary.ReturnPlaceableLibrary());
            Assert.Equal(all, PlaceableObjectLibrary.ReturnPlaceableLibrary(PlaceableObjectType.Building));
            // A type that no item has gives an empty list, not null.
            Assert.Empty(PlaceableObjectLibrary.ReturnPlaceableLibrary((PlaceableObjectType)99));
            Assert.Same(Scene.Roots.Single(r => r.tag == "MainCamera").GetComponent<UnityEngine.Camera>(),
                CustomCameraControls.INSTANCE.ReturnCurrentCamera());
        }

        [Fact]
        public void ShiftHelpersFireOnTheirKeysAndThePointer()
        {
            Scene.ShiftActions.Clear();
            // Only one of q and space is this PressKeyEvent's key, so the two taps log one press.
            // With pressAnyKey on, q alone logs a second.
            Run("tap q", "tap space");
            Assert.Single(Scene.ShiftActions, "PressKeyEvent press");
            Scene.PressKey.pressAnyKey = true;
            Run("tap q");
            Assert.Equal(2, Scene.ShiftActions.Count(a => a == "PressKeyEvent press"));

            // A PressKeyEvent added later with invokeAtStart fires its press on its first frame.
            var late = new GameObject("late").AddComponent<Michsky.UI.Shift.PressKeyEvent>();
            late.invokeAtStart = true;
            late.pressAction.AddListener(() => Scene.ShiftActions.Add("late press"));
            StandIn.Frame();
            Assert.Contains("late press", Scene.ShiftActions);

            Scene.ShiftActions.Clear();
            // Holding h logs only hold entries, and after the release and a wait exactly one
            // release entry follows.
            Run("hold h");
            Assert.All(Scene.ShiftActions.Where(a => a.StartsWith("Hold")), a => Assert.Equal("HoldKeyEvent hold", a));
            Scene.ShiftActions.Clear();
            Run("release h", "wait 1");
            Assert.Equal(new[] { "HoldKeyEvent release" }, Scene.ShiftActions.Where(a => a.StartsWith("Hold")));

            Scene.ShiftActions.Clear();
            // A click logs one pointer enter followed by one exit.
            Run("click 0");
            Assert.Equal(new[] { "PointerEnterEvents enter", "PointerEnterEvents exit" }, Scene.ShiftActions.Where(a => a.StartsWith("Pointer")));
        }

        [Fact]
        public void SerializedDictionariesComeAcrossInstantiate()
        {
            GameObject prefab = Scene.Floor.placeablePrefab;
            var original = StandIn.GetField<CurrentPlaceableBuildStateDictionary>(prefab.GetComponent<PlaceablePrefab>(), "currentPlaceableBuildStateDictionary");
            GameObject clone = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity, null);
            var copied = StandIn.GetField<CurrentPlaceableBuildStateDictionary>(clone.GetComponent<PlaceablePrefab>(), "currentPlaceableBuildStateDictionary");

            // Instantiate gives the clone a new dictionary with equal entries, but the materials
            // in it are shared: after a frame the clone renders with the original's GhostBuilding
            // material object.
            Assert.NotSame(original, copied);
            Assert.Equal(original.OrderBy(p => p.Key), copied.OrderBy(p => p.Key));
            StandIn.Frame();
            Assert.Same(original[CurrentPlaceableBuildState.GhostBuilding], clone.GetComponent<MeshRenderer>().material);
        }
    }
}
