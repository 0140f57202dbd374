/*
 * Checks the helpers and managers beneath the jobs one rule at a time, mostly without Player
 * commands. The rules covered are grid cell lookup, footprints and rotation offsets, layer steps,
 * slot occupancy, the transform job queues, CustomMenu and the routing of input interactions.
 * Several tests still create a Player for the scene and the INSTANCE singletons the later calls
 * use. Private fields are reached through StandIn.GetField and SetField, so renaming them breaks
 * these tests.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using RenviRia.IXVALIN;
using RenviRia.IXVALIN.Animation;
using RenviRia.IXVALIN.Enums;
using RenviRia.IXVALIN.GridSystem;
using RenviRia.IXVALIN.GUI.Menus;
using RenviRia.IXVALIN.Helpers;
using RenviRia.IXVALIN.MapCreator;
using RenviRia.IXVALIN.PlayerInput;
using RenviRia.IXVALIN.ScriptableObj.PlaceableObject;
using UnityEngine;
using UnityEngine.InputSystem.Interactions;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The rules the jobs rest on, each failing when its rule breaks.</summary>
    public class RuleTests
    {
        /// <summary>
        /// A bare BuildingPlaceable with only its size set, so footprint and offset results depend
        /// on width and height alone.
        /// </summary>
        private static MapPlaceable Piece(int width, int height)
        {
            var piece = ScriptableObject.CreateInstance<BuildingPlaceable>();
            piece.width = width;
            piece.height = height;
            return piece;
        }

        [Fact]
        public void GridFindsCellsFloorsNegativeOffsetsAndGuardsItsBounds()
        {
            // A 4 by 3 grid of 2-unit cells whose origin is (10, 0, 10).
            var grid = new GridXZ<GridXZObject>(4, 3, 2f, new Vector3(10, 0, 10), null, null,
                (g, x, z, prefab, parent) => new GridXZObject(g, x, z, prefab, parent));

            // A cell index is (position - origin) / size, floored, with y ignored: (13.9 - 10) / 2
            // = 1.95 gives 1, and (14.1 - 10) / 2 = 2.05 gives 2.
            grid.GetXZ(new Vector3(13.9f, 5, 14.1f), out int x, out int z);
            Assert.Equal((1, 2), (x, z));
            // (9.5 - 10) / 2 = -0.25 floors to -1 rather than truncating to 0, so a point just
            // below the origin falls outside the grid.
            grid.GetXZ(new Vector3(9.5f, 0, 10), out x, out z);
            Assert.Equal((-1, 0), (x, z));
            // The position snaps to the cell's corner: cell (1, 2) lies at (10 + 1 * 2, 0, 10 + 2
            // * 2).
            Assert.Equal(new Vector3(12, 0, 14), grid.ReturnGridWorldPosition(new Vector3(13.9f, 0, 14.1f)));

            // Valid x runs from 0 to 3 and z from 0 to 2; any cell outside gives null rather than
            // throwing.
            Assert.NotNull(grid.GetGridObject(3, 2));
            Assert.Null(grid.GetGridObject(-1, 0));
            Assert.Null(grid.GetGridObject(4, 0));
            Assert.Null(grid.GetGridObject(0, 3));
            // The middle square uses integer halves, 4 / 2 = 2 and 3 / 2 = 1.
            Assert.Equal(grid.GetWorldPosition(4 / 2, 3 / 2), grid.ReturnMiddleSquarePosition());
        }

        [Fact]
        public void FootprintsAndOffsetsTurnWithTheDirection()
        {
            // A piece 2 wide and 3 high at (5, 5). Facing Down it covers six cells reaching x 6
            // and z 7; facing Left the axes swap, reaching x 7 and z 6. Up gives the same cells as
            // Down, and Right the same as Left.
            MapPlaceable house = Piece(2, 3);
            var origin = new Vector2Int(5, 5);
            var upright = house.GetGridPositionList(origin, PlaceableDIR.Down);
            var sideways = house.GetGridPositionList(origin, PlaceableDIR.Left);
            Assert.Equal(6, upright.Count);
            Assert.Equal((6, 7), (upright.Max(p => p.x), upright.Max(p => p.y)));
            Assert.Equal((7, 6), (sideways.Max(p => p.x), sideways.Max(p => p.y)));
            Assert.Equal(upright, house.GetGridPositionList(origin, PlaceableDIR.Up));
            Assert.Equal(sideways, house.GetGridPositionList(origin, PlaceableDIR.Right));

            // The offsets come from the piece's size: Down gives none, Left (0, width), Up (width,
            // height) and Right (height, 0).
            Assert.Equal(new Vector2Int(0, 0), PlaceableDIRHelper.GetRotationOffset(PlaceableDIR.Down, house));
            Assert.Equal(new Vector2Int(0, 2), PlaceableDIRHelper.GetRotationOffset(PlaceableDIR.Left, house));
            Assert.Equal(new Vector2Int(2, 3), PlaceableDIRHelper.GetRotationOffset(PlaceableDIR.Up, house));
            Assert.Equal(new Vector2Int(3, 0), PlaceableDIRHelper.GetRotationOffset(PlaceableDIR.Right, house));
            // The world overload multiplies the cell offset by the cell size and adds the origin:
            // Up gives (2, 3), so (1 + 2 * 10, 0, 0 + 3 * 10) = (21, 0, 30).
            Assert.Equal(new Vector3(21, 0, 30), PlaceableDIRHelper.GetRotationOffset(PlaceableDIR.Up, house, new Vector3(1, 0, 0), 10));

            // With false, a turn steps forward through Down, Left, Up, Right and wraps; with true
            // it steps back, the same as three steps forward. Each step adds 90 degrees, starting
            // from Down at 0.
            var turns = new[] { PlaceableDIR.Down, PlaceableDIR.Left, PlaceableDIR.Up, PlaceableDIR.Right };
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(turns[(i + 1) % 4], PlaceableDIRHelper.GetNextDirection(turns[i], false));
                Assert.Equal(turns[(i + 3) % 4], PlaceableDIRHelper.GetNextDirection(turns[i], true));
                Assert.Equal(90 * i, PlaceableDIRHelper.GetRotationAngle(turns[i]));
            }
        }

        [Fact]
        public void LayersClampAtBothEndsAndRiseOneHeightEach()
        {
            // Both ends clamp: the next of Layer10 and the previous of Layer1 return the same
            // layer.
            Assert.Equal(PlaceableBuildLayer.Layer10, PlaceableBuildLayerHelper.ReturnNextLayer(PlaceableBuildLayer.Layer10));
            Assert.Equal(PlaceableBuildLayer.Layer1, PlaceableBuildLayerHelper.ReturnPreviousLayer(PlaceableBuildLayer.Layer1));
            for (var layer = PlaceableBuildLayer.Layer1; layer < PlaceableBuildLayer.Layer10; layer++)
            {
                Assert.Equal(layer + 1, PlaceableBuildLayerHelper.ReturnNextLayer(layer));
                Assert.Equal(layer, PlaceableBuildLayerHelper.ReturnPreviousLayer(layer + 1));
                // Each layer's y offset equals Layer2's y times the layer's integer value, checked
                // to three decimals, so every step up adds the same height.
                Assert.Equal(PlaceableBuildLayerHelper.ReturnBuildOffset(PlaceableBuildLayer.Layer2).y * (int)layer,
                    PlaceableBuildLayerHelper.ReturnBuildOffset(layer).y, 3);
            }
        }

        [Fact]
        public void SlotsRefuseOccupiedOrDisallowedPiecesAndABaseTakesItsPiecesWithIt()
        {
            // Builds straight through GridXZObject.BuildPlaceable on the Player scene's grid, with
            // no ghost or input involved.
            MapScene scene = new Player().Scene;
            GridXZ<GridXZObject> grid = scene.MapCreator.GetComponent<GridCreationManager>().ReturnGrid();
            GridXZObject cell = grid.GetGridObject(2, 2);
            // Each call builds on Layer1 at the cell's own corner with no rotation; a refused
            // build returns null.
            GameObject Build(GridXZObject at, MapPlaceable piece, PlaceableDIR dir, PlaceableBuildSlot slot) =>
                at.BuildPlaceable(piece, dir, PlaceableBuildLayer.Layer1, slot, grid.GetWorldPosition(at.X(), at.Z()), Quaternion.identity);

            GameObject floor = Build(cell, scene.Floor, PlaceableDIR.Down, PlaceableBuildSlot.BASE);
            Assert.NotNull(floor);
            // A second base on the same cell is refused, and a wall is not accepted in the base
            // slot.
            Assert.Null(Build(cell, scene.Floor, PlaceableDIR.Down, PlaceableBuildSlot.BASE));
            Assert.Null(Build(grid.GetGridObject(6, 6), scene.Wall, PlaceableDIR.Down, PlaceableBuildSlot.BASE));
            // A floor at (5, 6) is refused once the house built from (4, 4) stands, so a
            // multi-cell base claims the base slot of more than its origin cell.
            Assert.NotNull(Build(grid.GetGridObject(4, 4), scene.House, PlaceableDIR.Down, PlaceableBuildSlot.BASE));
            Assert.Null(Build(grid.GetGridObject(5, 6), scene.Floor, PlaceableDIR.Down, PlaceableBuildSlot.BASE));

            // Edge slots are told apart by direction: a second Down wall is refused but a Left
            // wall fits beside it. The middle slot takes one table only.
            GameObject wall = Build(cell, scene.Wall, PlaceableDIR.Down, PlaceableBuildSlot.EDGE);
            Assert.Null(Build(cell, scene.Wall, PlaceableDIR.Down, PlaceableBuildSlot.EDGE));
            GameObject sideWall = Build(cell, scene.Wall, PlaceableDIR.Left, PlaceableBuildSlot.EDGE);
            GameObject table = Build(cell, scene.Table, PlaceableDIR.Down, PlaceableBuildSlot.MIDDLE);
            Assert.Null(Build(cell, scene.Table, PlaceableDIR.Down, PlaceableBuildSlot.MIDDLE));
            Assert.All(new[] { wall, sideWall, table }, Assert.NotNull);

            // Removing the base reports true and takes every piece on the cell with it. The ==
            // null check uses Unity's test for destroyed objects.
            Assert.True(cell.DestroyPlaceable(scene.Floor, PlaceableDIR.Down, PlaceableBuildLayer.Layer1, PlaceableBuildSlot.BASE));
            Assert.All(new[] { floor, wall, sideWall, table }, piece => Assert.True(piece == null));
            // The cleared cell accepts a new base.
            Assert.NotNull(Build(cell, scene.Floor, PlaceableDIR.Down, PlaceableBuildSlot.BASE));
        }

        [Fact]
        public void RemovingAWallReportsThatItMatched()
        {
            // The wall is built alone, with no floor under it.
            var player = new Player();
            player.Run("click 1");
            player.Run("move 10 10");
            player.Run("tap left");
            GameObject map = player.Scene.MapCreator;

            // Removal must report true and leave no piece other than the ghost.
            Assert.True(map.GetComponent<BuildObjectManager>().DestroyPlaceableObject(PlaceableBuildLayer.Layer1, map.GetComponent<GridCreationManager>()));
            Assert.Empty(Object.FindObjectsOfType<RenviRia.IXVALIN.PlaceableObject.PlaceablePrefab>()
                .Where(p => p.gameObject != map.GetComponent<GhostObjectManager>().ghostGameObject));
        }

        [Fact]
        public void QueuesDropOverriddenFinishedAndDestroyedJobs()
        {
            // Creating a Player builds the scene whose mover, rotator and scaler instances are
            // used below.
            new Player();
            Transform kept = new GameObject("kept").transform, gone = new GameObject("gone").transform;
            var moves = StandIn.GetField<List<MoveItem>>(TransformMover.INSTANCE, "moveItems");
            var turns = StandIn.GetField<List<RotateItem>>(TransformRotator.INSTANCE, "_rotateItems");
            var scales = StandIn.GetField<List<ScaleItem>>(TransformScaler.INSTANCE, "scaleItems");

            // Each transform holds at most one job per queue. The second move, turn and scale for
            // kept replace the first, so together with gone each queue holds two jobs.
            TransformMover.INSTANCE.MoveTransform(MoveType.WorldPosition, kept, new Vector3(40, 0, 0), true);
            TransformMover.INSTANCE.MoveTransform(MoveType.WorldPosition, kept, new Vector3(0, 0, 8), true);
            TransformRotator.INSTANCE.RotateTransform(RotationType.LocalPosition, kept, Quaternion.Euler(0, 180, 0), true);
            TransformRotator.INSTANCE.RotateTransform(RotationType.LocalPosition, kept, Quaternion.Euler(0, 90, 0), true);
            TransformScaler.INSTANCE.ScaleTransform(ScaleType.LocalScale, kept, Vector3.one * 5, true);
            TransformScaler.INSTANCE.ScaleTransform(ScaleType.LocalScale, kept, Vector3.one * 2, true);
            TransformMover.INSTANCE.MoveTransform(MoveType.WorldPosition, gone, new Vector3(40, 0, 0), true);
            TransformRotator.INSTANCE.RotateTransform(RotationType.WorldPosition, gone, Quaternion.Euler(0, 90, 0), true);
            TransformScaler.INSTANCE.ScaleTransform(ScaleType.LocalScale, gone, Vector3.one * 5, true);
            Assert.Equal((2, 2, 2), (moves.Count, turns.Count, scales.Count));

            // A job whose transform has been destroyed is dropped on the next frame, leaving only
            // kept's jobs.
            Object.Destroy(gone.gameObject);
            StandIn.Frame();
            Assert.Equal((1, 1, 1), (moves.Count, turns.Count, scales.Count));

            // Two more frames finish kept's jobs and empty the queues, leaving kept at the later
            // targets: (0, 0, 8), 90 degrees and scale 2.
            StandIn.Frames(2);
            Assert.Equal((0, 0, 0), (moves.Count, turns.Count, scales.Count));
            Assert.True(Vector3.Distance(new Vector3(0, 0, 8), kept.position) < 0.01f);
            Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 0), kept.localRotation) < 1);
            Assert.True(Vector3.Distance(Vector3.one * 2, kept.localScale) < 0.01f);
        }

        [Fact]
        public void MenuOpensOneTabAndAddsItemsByIndexOrNameWithinRange()
        {
            // The root stays inactive while the private fields are filled, so CustomMenu is
            // enabled only after they are set.
            StandIn.Reset();
            var root = new GameObject("menu");
            root.SetActive(false);
            var tabs = new List<CustomMenuItem>();
            var panels = new List<GameObject>();
            foreach (string name in new[] { "First", "Second" })
            {
                var tab = new GameObject(name + " tab");
                tab.AddComponent<Image>();
                panels.Add(new GameObject(name + " panel"));
                var item = new CustomMenuItem();
                StandIn.SetField(item, "menuName", name);
                StandIn.SetField(item, "tabGameObject", tab);
                StandIn.SetField(item, "menuGameObject", panels.Last());
                tabs.Add(item);
            }
            var menu = root.AddComponent<CustomMenu>();
            StandIn.SetField(menu, "menuPrefab", StandIn.Prefab("item"));
            StandIn.SetField(menu, "customMenuItems", tabs);
            root.SetActive(true);

            // Opening tab 1 shows only its panel and colours its tab white and the other gray.
            // Index 2 is past the end, and opening it hides both panels.
            menu.OpenMenu(1);
            Assert.Equal((false, true), (panels[0].activeSelf, panels[1].activeSelf));
            Assert.Equal(Color.gray, StandIn.GetField<GameObject>(tabs[0], "tabGameObject").GetComponent<Image>().color);
            Assert.Equal(Color.white, StandIn.GetField<GameObject>(tabs[1], "tabGameObject").GetComponent<Image>().color);
            menu.OpenMenu(2);
            Assert.Equal((false, false), (panels[0].activeSelf, panels[1].activeSelf));

            // AddItem puts the new item under the matching panel, chosen by index or by exact
            // name. An out-of-range index or a name in a different case gives null.
            Assert.Same(panels[0].transform, menu.AddItem(0).transform.parent);
            Assert.Same(panels[1].transform, menu.AddItem("Second").transform.parent);
            Assert.Null(menu.AddItem(2));
            Assert.Null(menu.AddItem(-1));
            Assert.Null(menu.AddItem("second"));
        }

        [Fact]
        public void PlayerInputRoutesATapAndAHoldOfOneKeyToItsListener()
        {
            var player = new Player();
            var heard = new List<(string, bool)>();
            // The listener records the interaction type and the bool passed with each callback for
            // the layer down key.
            CustomPlayerInput.AddKeyListen(PlayerInputType.LayerDownKey, (context, pressed) => heard.Add((context.interaction?.GetType().Name, pressed)));

            // A tap reports the Tap as true, then the Hold as false.
            player.Run("tap f");
            Assert.Equal(new[] { (nameof(TapInteraction), true), (nameof(HoldInteraction), false) }, heard);
            heard.Clear();
            // Holding past the tap time reports the Tap as false and the Hold as true, and
            // releasing the key then reports the Hold as false.
            player.Run("hold f");
            player.Run("release f");
            Assert.Equal(new[] { (nameof(TapInteraction), false), (nameof(HoldInteraction), true), (nameof(HoldInteraction), false) }, heard);
        }
    }
}
