/*
 * Drives the map creator as a player would. The constructor builds the scene and runs 0.6 seconds
 * of frames, then Run turns each text command into Input System mouse or keyboard changes, a
 * pointer target for menu clicks and StandIn frames. After each command except an unknown one,
 * Report appends only the sounds, Shift actions and errors that appeared since the last report, by
 * keeping a count of each log already printed. Show prints a snapshot of the grid, menu, ghost,
 * build layer, placed pieces, cursor and camera.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Cinemachine;
using RenviRia.IXVALIN.MapCreator;
using RenviRia.IXVALIN.PlaceableObject;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Example
{
    /// <summary>
    /// The player's hands: typed commands move the mouse, press buttons and keys and click the
    /// menu; each runs the frames it needs and reports what it caused.
    /// </summary>
    public class Player
    {
        public const string Help =
            "commands, one a line:\n" +
            "  move X Y           the mouse to screen (X, Y), over world (X, Z = Y)\n" +
            "  tap B | hold B | release B\n" +
            "                     B: left, right, middle, or a key (q e r f w a s d leftCtrl space h)\n" +
            "  click N            menu item N, from 0\n" +
            "  wait SECONDS\n" +
            "  show               what the player sees";

        /// <summary>
        /// Seconds of frames run after each command, so that movements, animations and held-key
        /// interactions can finish before anything is reported.
        /// </summary>
        private const float Settle = 0.6f;

        public readonly MapScene Scene;
        /// <summary>
        /// How many entries of the played sounds, ShiftActions and StandIn.Errors have already been
        /// printed; Report prints what lies past these counts and then moves them to the end.
        /// </summary>
        private int _sounds, _shift, _errors;

        public Player()
        {
            Scene = MapScene.Build();
            StandIn.Frames(Settle);
        }

        /// <summary>
        /// left, right and middle name mouse buttons; any other word is looked up as a keyboard
        /// control name, such as leftCtrl or space.
        /// </summary>
        private static ButtonControl Control(string name) => name switch
        {
            "left" => Mouse.current.leftButton,
            "right" => Mouse.current.rightButton,
            "middle" => Mouse.current.middleButton,
            _ => Keyboard.current[name]
        };

        /// <summary>
        /// Uses the invariant culture, so 0.5 parses with a dot whatever the machine's locale.
        /// </summary>
        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>Runs one command and returns what it printed, including what it caused.</summary>
        public string Run(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A blank line returns nothing, without running frames or reporting.
            if (words.Length == 0) return "";
            var output = new StringBuilder();
            switch (words[0])
            {
                case "move":
                    // The pointer is over no menu object during a move.
                    StandIn.PointerOver = null;
                    Mouse.current.position.Set(new Vector2(Number(words[1]), Number(words[2])));
                    StandIn.Frames(Settle);
                    break;
                case "tap":
                    // A tap holds the control down for exactly one frame before releasing it.
                    Control(words[1]).Press();
                    StandIn.Frame();
                    Control(words[1]).Release();
                    StandIn.Frames(Settle);
                    break;
                case "hold":
                    // The control stays down across later commands until a release command names
                    // it.
                    Control(words[1]).Press();
                    StandIn.Frames(Settle);
                    break;
                case "release":
                    Control(words[1]).Release();
                    StandIn.Frames(Settle);
                    break;
                case "click":
                    // Points at child N of the menu panel, presses and releases the left button a
                    // frame apart, and clears the pointer before settling, so only the click's two
                    // frames see the pointer over that item.
                    StandIn.PointerOver = Scene.MenuPanel.transform.GetChild(int.Parse(words[1])).gameObject;
                    Mouse.current.leftButton.Press();
                    StandIn.Frame();
                    Mouse.current.leftButton.Release();
                    StandIn.Frame();
                    StandIn.PointerOver = null;
                    StandIn.Frames(Settle);
                    break;
                case "wait":
                    StandIn.Frames(Number(words[1]));
                    break;
                case "show":
                    Show(output);
                    break;
                default:
                    // An unknown command returns the help text without reporting, so anything not
                    // yet reported waits for the next command.
                    return Help + "\n";
            }
            Report(output);
            return output.ToString();
        }

        private void Report(StringBuilder output)
        {
            // Each played entry is a clip, a start time and a delay, and the delay is shown only
            // when positive, for example "sound: level up from 1.20s after 0.50s".
            foreach (var (clip, time, delay) in Scene.Audio.played.Skip(_sounds))
                output.AppendLine($"sound: {clip.name} from {time:F2}s" + (delay > 0 ? $" after {delay:F2}s" : ""));
            // Equal texts among the new Shift actions are merged with a count, so two space
            // presses print "shift: PressKeyEvent press x2"; groups keep the order of their first
            // entry.
            foreach (IGrouping<string, string> action in Scene.ShiftActions.Skip(_shift).GroupBy(a => a))
                output.AppendLine($"shift: {action.Key} x{action.Count()}");
            foreach (string error in StandIn.Errors.Skip(_errors))
                output.AppendLine("error: " + error);
            _sounds = Scene.Audio.played.Count;
            _shift = Scene.ShiftActions.Count;
            _errors = StandIn.Errors.Count;
        }

        /// <summary>
        /// Heading in degrees from 0 to 360 of the rotated forward vector, measured from +Z towards
        /// +X: forward (1, 0, 0) gives 90, and (-1, 0, 0) gives -90 + 360 = 270.
        /// </summary>
        private static float Turn(Quaternion rotation)
        {
            Vector3 forward = rotation * Vector3.forward;
            return (MathF.Atan2(forward.x, forward.z) * Mathf.Rad2Deg + 360) % 360;
        }

        private void Show(StringBuilder output)
        {
            var grid = Scene.MapCreator.GetComponent<GridCreationManager>().ReturnGrid();
            // Tiles are counted as the MapCreator children named Tile.
            int tiles = Enumerable.Range(0, Scene.MapCreator.transform.childCount)
                .Count(i => Scene.MapCreator.transform.GetChild(i).name == "Tile");
            output.AppendLine($"grid: {tiles} tiles of {grid.CellSize()}, middle cell at {grid.ReturnMiddleSquarePosition()}");

            var items = Enumerable.Range(0, Scene.MenuPanel.transform.childCount)
                .Select(i => $"[{i}] {Scene.MenuPanel.transform.GetChild(i).GetComponent<UnityEngine.UI.Image>().sprite.name}");
            output.AppendLine($"menu: tab Building {(Scene.MenuPanel.activeSelf ? "open" : "closed")}, " +
                $"colour {Scene.MenuTab.GetComponent<UnityEngine.UI.Image>().color}, items {string.Join(", ", items)}");

            var ghost = Scene.MapCreator.GetComponent<GhostObjectManager>();
            GameObject ghostObject = ghost.ghostGameObject;
            // Three cases: no ghost placeable chosen, a placeable chosen but no object spawned for
            // it, or a spawned ghost with its position, heading, visibility and material.
            output.AppendLine(ghost.ghostMapPlaceable == null ? "ghost: none" : ghostObject == null
                ? $"ghost: {ghost.ghostMapPlaceable.name} {ghost.ghostPlaceableDir}, not spawned"
                : $"ghost: {ghost.ghostMapPlaceable.name} {ghost.ghostPlaceableDir} at {ghostObject.transform.position}, " +
                  $"turned {Turn(ghostObject.transform.rotation):F0}, {(ghostObject.activeSelf ? "shown" : "hidden")}, " +
                  $"material {ghostObject.GetComponent<MeshRenderer>().material?.name}");
            // The current build layer is private to MapCreatorManager, so it is read by field
            // name.
            output.AppendLine("layer: " + StandIn.GetField<object>(Scene.MapCreator.GetComponent<MapCreatorManager>(), "currentPlaceableBuildLayer"));

            // Lists every PlaceablePrefab found except the ghost object itself.
            foreach (PlaceablePrefab piece in UnityEngine.Object.FindObjectsOfType<PlaceablePrefab>().Where(p => p.gameObject != ghostObject))
            {
                output.AppendLine($"piece: {piece.MapPlaceable().name} {piece.PlaceableBuildSlot()} {piece.PlaceableBuildLayer()} " +
                    $"cell ({piece.GridXZObject().X()}, {piece.GridXZObject().Z()}) {piece.PlaceableDIR()} at {piece.transform.position}, " +
                    $"turned {Turn(piece.transform.rotation):F0}, scale {piece.transform.localScale}, " +
                    $"material {piece.GetComponent<MeshRenderer>().material?.name}");
            }

            var orbit = Scene.OrbitCamera.GetCinemachineComponent<CinemachineOrbitalTransposer>();
            output.AppendLine($"cursor: {Cursor.lockState}");
            output.AppendLine($"camera: follow {Scene.OrbitCamera.Follow.position}, orbit speed {orbit.m_XAxis.m_MaxSpeed}");
        }
    }
}
