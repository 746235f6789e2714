/*
 * Drives the game from a text console. Main starts a scene (the first argument, or LoadingScene),
 * then reads commands one line at a time until input ends or the engine is quitting. Command turns
 * each line into engine steps or simulated input: waits, button clicks, taps, swipes, drags, key
 * presses, a text dump of the screen, or a quit. Touches are fed one frame at a time through
 * Input.SetTouches and Engine.Step. Screen finds objects with the same path naming that click and
 * tap use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    // The start: builds the scenes, runs the frames and plays the commands a user types.
    public static class Program
    {
        public static void Main(string[] args)
        {
            // With no argument given, the run begins at LoadingScene.
            Start(args.Length > 0 ? args[0] : "LoadingScene");
            string line;
            // Quitting is checked before reading, so no further line is read once a command has
            // quit the engine.
            while (!Engine.Quitting && (line = Console.ReadLine()) != null)
            {
                try
                {
                    Command(line, Console.Out);
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
                {
                    Console.WriteLine("bad command: " + line);
                }
            }
            // When input ends without a quit command, the engine is still shut down.
            if (!Engine.Quitting)
            {
                Engine.Quit();
            }
        }

        public static void Start(string scene)
        {
            Scenes.Register();
            SceneManager.sceneLoaded -= Loaded;
            // Removing the handler before adding it keeps Loaded subscribed once, even if Start
            // runs more than once.
            SceneManager.sceneLoaded += Loaded;
            Engine.Start(scene);
            // One step runs the first frame of the scene.
            Engine.Step();
        }

        static void Loaded(Scene scene, LoadSceneMode mode)
        {
            Debug.Log("scene " + scene.name);
        }

        public static void Command(string line, TextWriter output)
        {
            // Runs of spaces collapse, and a blank line or one starting with # does nothing.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            // The words after the command are rejoined with single spaces, so "click  Play" looks
            // up the name "Play".
            var rest = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "wait": Engine.Run(Number(words[1])); break;
                case "click": Click(rest, output); break;
                case "tap":
                    // Exactly two extra words are read as screen coordinates, and anything else as
                    // an object name. A two-word name like "tap A B" is read as coordinates and
                    // fails to parse.
                    var point = words.Length == 3 ? new Vector2(Number(words[1]), Number(words[2])) : ScreenPointOf(rest);
                    if (point == null)
                    {
                        output.WriteLine("no object: " + rest);
                        break;
                    }
                    // A tap is a touch with the same start and end point and no hold, so it gives
                    // only Began and Ended frames.
                    Touch(point.Value, point.Value, 0);
                    break;
                case "swipe": Swipe(words[1]); break;
                case "drag":
                    // drag x1 y1 x2 y2, with an optional fifth number as the hold before moving.
                    Touch(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4])), words.Length > 5 ? Number(words[5]) : 0);
                    break;
                case "key":
                    // The key name is parsed without regard to case; an unknown name throws
                    // ArgumentException.
                    Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
                    Engine.Step();
                    break;
                case "screen": output.Write(Screen()); break;
                case "quit": Engine.Quit(); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }

        static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        static void Click(string name, TextWriter output)
        {
            // Only active, enabled and interactable buttons are candidates. A button whose full
            // path equals the name is ordered first; OrderBy is stable, so ties keep the order
            // FindObjectsOfType returns.
            var button = Object.FindObjectsOfType<Button>()
                .Where(b => b.gameObject.activeInHierarchy && b.interactable && b.enabled
                    && (Matches(b.transform, name) || Labelled(b, name)))
                .OrderBy(b => Path(b.transform) == name ? 0 : 1).FirstOrDefault();
            if (button == null)
            {
                output.WriteLine("no button: " + name);
                return;
            }
            var data = new PointerEventData(EventSystem.current);
            // The pointer down, the step and the pointer up go through handlers on the button
            // object itself, so their effects get a frame in between.
            foreach (var handler in button.GetComponents<IPointerDownHandler>())
            {
                Send(() => handler.OnPointerDown(data));
            }
            Engine.Step();
            foreach (var handler in button.GetComponents<IPointerUpHandler>())
            {
                Send(() => handler.OnPointerUp(data));
            }
            Send(button.onClick.Invoke);
            // No frame runs after a click that quits, such as the exit popup's Yes.
            if (!Engine.Quitting)
            {
                Engine.Step();
            }
        }

        // As the event system does, what a handler throws is logged and the game goes on.
        static void Send(Action handler)
        {
            try
            {
                // Running each handler through here keeps one failing handler from stopping the
                // rest of the click.
                handler();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        // A button by its label (免费), or by a label of its row before its name (花店/LevelUpButton).
        static bool Labelled(Button b, string name)
        {
            // cut must be above 0, so a name with no slash, or one starting with a slash, only
            // matches a label on the button itself.
            var cut = name.LastIndexOf('/');
            return b.GetComponentsInChildren<Text>().Any(t => t.text == name)
                || cut > 0 && b.name == name.Substring(cut + 1) && b.transform.parent.GetComponentsInChildren<Text>().Any(t => t.text == name.Substring(0, cut));
        }

        static bool Matches(Transform t, string name)
        {
            var path = Path(t);
            // A name matches the object's own name, its full path, or any ending of its path after
            // a slash; for example, "Scroll/Items" matches
            // Canvas/UICity/UpgradePanel/Scroll/Items.
            return t.name == name || path == name || path.EndsWith("/" + name);
        }

        static string Path(Transform t)
        {
            // The path joins the names from the root down, with slashes between them.
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }

        static Vector2? ScreenPointOf(string name)
        {
            var target = Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.gameObject.activeInHierarchy && Matches(t, name));
            // The cast drops the depth from the screen point; the result is null when no active
            // object matches or no camera is tagged MainCamera.
            return target == null || Camera.main == null ? null : (Vector2)Camera.main.WorldToScreenPoint(target.position);
        }

        static void Swipe(string side)
        {
            // Swipes start at the centre of a 1080x1920 screen and travel 400 pixels in the given
            // direction.
            var from = new Vector2(540, 960);
            var by = side.ToLowerInvariant() switch
            {
                "left" => new Vector2(-400, 0),
                "right" => new Vector2(400, 0),
                "up" => new Vector2(0, 400),
                "down" => new Vector2(0, -400),
                _ => throw new ArgumentException(side),
            };
            Touch(from, from + by, 0);
        }

        // A touch that begins at one point, holds for some seconds, moves to another and ends.
        static void Touch(Vector2 from, Vector2 to, float hold)
        {
            Feed(from, TouchPhase.Began);
            // Each stationary frame counts as 1/60 of a second of hold, so a hold of 0.5 feeds
            // about 30 of them.
            for (var held = 0f; held < hold; held += 1f / 60)
            {
                Feed(from, TouchPhase.Stationary);
            }
            const int moves = 6;
            // Six moved frames at sixths of the way; they are skipped when the start and end
            // points are the same.
            for (var i = 1; from != to && i <= moves; i++)
            {
                Feed(from + (to - from) * ((float)i / moves), TouchPhase.Moved);
            }
            Feed(to, TouchPhase.Ended);
            // The touch list is cleared after Ended, so the next frame sees no finger down.
            Input.SetTouches();
            Engine.Step();
        }

        static void Feed(Vector2 position, TouchPhase phase)
        {
            // Every frame carries a single touch with finger id 0.
            Input.SetTouches(new Touch { fingerId = 0, position = position, phase = phase });
            Engine.Step();
        }

        // What the screen shows, as text: texts, sliders, buttons, wall boards and the city grid.
        public static string Screen()
        {
            var text = new StringBuilder();
            // Sections come in a fixed order: texts, sliders, buttons, walls, then the city grid.
            foreach (var label in Object.FindObjectsOfType<Text>().Where(t => t.gameObject.activeInHierarchy && t.enabled))
            {
                text.AppendLine("text   " + Path(label.transform) + ": " + label.text);
            }
            foreach (var slider in Object.FindObjectsOfType<Slider>().Where(s => s.gameObject.activeInHierarchy))
            {
                text.AppendLine("slider " + Path(slider.transform) + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            }
            foreach (var button in Object.FindObjectsOfType<Button>().Where(b => b.gameObject.activeInHierarchy))
            {
                text.AppendLine("button " + Path(button.transform) + (button.interactable && button.enabled ? "" : " (not interactable)"));
            }
            // Boards with no tiles are left out, since Max over an empty list would throw.
            foreach (var board in Object.FindObjectsOfType<BoardController>().Where(b => b.gameObject.activeInHierarchy && b.tiles.Count > 0))
            {
                var painter = board.painter != null && board.painter.gameObject.activeInHierarchy ? board.painter : null;
                // The skin name loses "(Clone)" and is followed by the painter's paint type.
                var skin = painter != null ? board.painterController.skinObject.name.Replace("(Clone)", "") + " " + board.painterController.paintType : "";
                text.AppendLine("wall   " + Path(board.transform) + (painter != null ? " (painter " + skin + ")" : ""));
                // Rows run from the highest z down to 0, so the top row printed is the far edge.
                // Each cell prints the first matching case in order: P painter, # used, o painted
                // or start tile, i first child shown, . otherwise.
                for (var z = board.tiles.Max(t => t.z_pos); z >= 0; z--)
                {
                    var row = new StringBuilder("       ");
                    for (var x = 0; x <= board.tiles.Max(t => t.x_pos); x++)
                    {
                        var tile = board.GetTile(x, z);
                        row.Append(painter != null && painter.x_pos == x && painter.z_pos == z ? 'P'
                            : tile.isUsed ? '#'
                            : tile.isPainted || tile.isPainterStartTile ? 'o'
                            : tile.transform.childCount > 0 && tile.transform.GetChild(0).gameObject.activeSelf ? 'i' : '.');
                    }
                    text.AppendLine(row.ToString());
                }
            }
            // The city grid is printed only while a CityManager exists in the scene.
            var nodes = Object.FindObjectOfType<CityManager>() != null ? TileMapManager.Instance.nodes : null;
            if (nodes != null)
            {
                text.AppendLine("city");
                for (var h = 0; h < nodes.GetLength(0); h++)
                {
                    var row = new StringBuilder("       ");
                    for (var v = 0; v < nodes.GetLength(1); v++)
                    {
                        // Each node prints x when locked, B when used and . when free, with locked
                        // taking precedence.
                        row.Append(nodes[h, v].locked ? 'x' : nodes[h, v].used ? 'B' : '.');
                    }
                    text.AppendLine(row.ToString());
                }
            }
            return text.ToString();
        }
    }
}
