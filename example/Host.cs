using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Does the engine's part: loads the scenes, runs the frames at 50 a second, turns the player's
    /// commands into input and the event system's clicks, and prints what the screen shows.
    /// </summary>
    public class Host
    {
        private static Host current;

        private readonly Action<string> print;
        private readonly Dictionary<string, string> overlays = new Dictionary<string, string>();
        private static readonly FieldInfo lineField = typeof(TextWriter).GetField("textToWrite", BindingFlags.Instance | BindingFlags.NonPublic);
        private string location, buttons, screen, line;
        private bool printed;
        private Clickable hovered, pressed;

        public Scenes Scene { get; private set; }

        public bool Quit { get; private set; }

        static Host()
        {
            AudioSource.started += (source, clip) => current?.Sound(source, clip);
            Application.quitting += () => current?.OnQuit();
        }

        public Host(Action<string> print)
        {
            current = this;
            this.print = print;
            Engine.SceneBuilder = Build;
            Engine.LoadScene(0);
            Watch();
        }

        private void Build(int index)
        {
            print("scene: " + index);
            Scene = index == 0 ? Scenes.BootScene() : Scenes.GameScene();
            overlays.Clear();
            (location, buttons, line, hovered, pressed) = ("none", "none", null, null, null);
        }

        private void Sound(AudioSource source, AudioClip clip)
        {
            if (source != Scene?.Voice && clip != null)
            {
                print("sound: " + clip.name);
            }
        }

        private void OnQuit()
        {
            if (!Quit)
            {
                Quit = true;
                print("quit");
            }
        }

        /// <summary>Runs one command line; see the README for the commands.</summary>
        public void Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || Quit)
            {
                return;
            }
            var rest = string.Join(" ", words.Skip(1));
            float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            switch (words[0])
            {
                case "click":
                    // A click takes a moment, as a player's does: the pointer gets there, then presses.
                    Frames(2);
                    Click(rest);
                    Frames(3);
                    break;
                case "hover":
                    var target = Find(rest);
                    if (target != null && Free())
                    {
                        Hover(target);
                    }
                    Frames(1);
                    break;
                case "unhover":
                    hovered?.Exit?.Invoke();
                    hovered = null;
                    Frames(1);
                    break;
                case "press":
                    pressed = Find(rest);
                    if (pressed?.Down != null && Free())
                    {
                        Hover(pressed);
                        Input.PressMouseButton();
                        pressed.Down();
                    }
                    Frames(1);
                    break;
                case "release":
                    pressed?.Up?.Invoke();
                    pressed = null;
                    Frames(1);
                    break;
                case "drag":
                    Drag(words.Skip(1).ToList());
                    break;
                case "key":
                    foreach (var key in words.Skip(1).Select(Key))
                    {
                        Input.Hold(new[] { key });
                        Frames(1);
                        Input.Hold(new KeyCode[0]);
                        Frames(1);
                    }
                    break;
                case "hold":
                    Input.Hold(words[1].Split('+').Select(Key));
                    Frames(Number(2) * 50);
                    Input.Hold(new KeyCode[0]);
                    Frames(1);
                    break;
                case "mouse":
                    var move = new Vector2(Number(1), Number(2));
                    Input.mouseMove = move;
                    for (var i = 0; i < Math.Round(Number(3) * 50) && !Quit; i++)
                    {
                        Input.mousePosition += (Vector3)move;
                        Frames(1);
                    }
                    Input.mouseMove = new Vector2(0, 0);
                    break;
                case "wait":
                    Frames(Number(1) * 50);
                    break;
                case "look":
                    Look();
                    break;
                case "seed":
                    UnityEngine.Random.InitState((int)Number(1));
                    break;
                default:
                    print("unknown command: " + words[0]);
                    break;
            }
        }

        private static KeyCode Key(string name) =>
            name.Length == 1 && char.IsDigit(name[0]) ? KeyCode.Alpha0 + (name[0] - '0') : Enum.Parse<KeyCode>(name, true);

        private void Frames(double count)
        {
            for (var i = 0; i < Math.Round(count) && !Quit; i++)
            {
                Engine.Frame();
                Watch();
            }
        }

        /// <summary>No click blocker is up: the dialogue's, CustomClickBlocker's or Sleep's.</summary>
        private bool Free() => Scene.DialogueBlocker?.activeSelf != true && Scene.CustomBlocker?.activeSelf != true && Scene.SleepBlocker?.activeSelf != true;

        private Clickable Find(string name) =>
            Scene.Clickables.Concat(Scene.Spawned()).FirstOrDefault(c => c.Name == name && c.Object.activeInHierarchy && c.Allowed());

        private void Hover(Clickable target)
        {
            if (hovered != target)
            {
                hovered?.Exit?.Invoke();
                hovered = target;
                target.Enter?.Invoke();
            }
        }

        /// <summary>While a message shows, any click goes to the dialogue; a blocker takes it; then a shown button (they come first) or object.</summary>
        private void Click(string name)
        {
            Input.PressMouseButton();
            if (Scene.DialogueBlocker?.activeSelf == true)
            {
                Scene.Dialogue.ClickLower();
                return;
            }
            if (!Free())
            {
                return;
            }
            if (Find(name) is { Click: not null } target)
            {
                Hover(target);
                target.Click();
            }
        }

        /// <summary>The fish onto the customer, or a puzzle piece through the tiles cell by cell.</summary>
        private void Drag(List<string> names)
        {
            if (!Free() || names.Count < 2)
            {
                return;
            }
            if (names[0] == "fish")
            {
                var fish = Scene.Fish;
                if (fish == null || !fish.gameObject.activeInHierarchy || !fish.GetComponent<Image>().enabled)
                {
                    return;
                }
                var pointer = new PointerEventData { delta = new Vector2(300, 200) };
                fish.OnBeginDrag(pointer);
                fish.OnDrag(pointer);
                Frames(1);
                if (names[1] == "customer" && Scene.Customer.activeInHierarchy)
                {
                    Scene.Customer.GetComponent<IDropHandler>().OnDrop(pointer);
                }
                fish.OnEndDrag(pointer);
                Frames(1);
                return;
            }
            var tiles = names.Select(Find).TakeWhile(t => t?.Down != null).ToList();
            if (tiles.Count == 0)
            {
                return;
            }
            tiles[0].Down();
            Frames(1);
            foreach (var tile in tiles.Skip(1))
            {
                tile.Enter();
                Frames(1);
            }
            tiles.Last().Up();
            Frames(1);
        }

        /// <summary>Prints what changed on the screen since the last frame.</summary>
        private void Watch()
        {
            var size = Screen.width + "x" + Screen.height;
            if (size != screen)
            {
                print("screen: " + (screen = size));
            }
            var shown = Scene.Locations.FirstOrDefault(l => l.Value.activeSelf).Key ?? "none";
            if (shown != location)
            {
                print("location: " + (location = shown));
            }
            foreach (var (name, overlay) in Scene.Overlays)
            {
                var state = overlay.activeSelf ? "on " + overlay.GetComponent<SpriteRenderer>().sprite : "off";
                if (overlays.TryGetValue(name, out var before) ? before != state : state != "off")
                {
                    print("overlay: " + name + " " + (overlays[name] = state));
                }
            }
            if (Scene.Button1 != null)
            {
                var labels = new[] { (Scene.Button1, Scene.Button1Text), (Scene.Button2, Scene.Button2Text) }.Where(b => b.Item1.activeSelf).Select(b => b.Item2.text).ToList();
                var now = labels.Count == 0 ? "none" : string.Join(" | ", labels);
                if (now != buttons)
                {
                    print("buttons: " + (buttons = now));
                }
            }
            if (Scene.TextWriter != null)
            {
                // A line counts once the box holds all of it; one finished and followed in the same frame still counts.
                var typing = Scene.TextWriter.IsTyping();
                var target = (string)lineField.GetValue(Scene.TextWriter);
                if (!ReferenceEquals(target, line) || typing && printed)
                {
                    PrintLine();
                    (line, printed) = (target, false);
                }
                if (!typing)
                {
                    PrintLine();
                }
            }
        }

        private void PrintLine()
        {
            if (!printed && line != null && Scene.Textbox.text == line)
            {
                printed = true;
                var colour = Scene.Colours.TryGetValue(Scene.Textbox.color, out var speaker) ? speaker : "none";
                print("text: [" + colour + "] " + line);
            }
        }

        /// <summary>The clock and fish count when shown, each shown object with its sprite or text, and what can be clicked.</summary>
        private void Look()
        {
            if (Scene.TimeUI?.activeInHierarchy == true)
            {
                print("time: " + Scene.TimeText.text);
            }
            if (Scene.FishUI?.activeInHierarchy == true)
            {
                print("fish: " + Scene.FishText.text);
            }
            void Describe(Transform transform)
            {
                var gameObject = transform.gameObject;
                if (!gameObject.activeSelf)
                {
                    return;
                }
                var renderer = gameObject.GetComponent<SpriteRenderer>();
                var image = gameObject.GetComponent<Image>();
                var label = gameObject.GetComponent<Text>();
                if (renderer != null && renderer.enabled && renderer.sprite != null)
                {
                    print(gameObject.name + ": " + renderer.sprite);
                }
                else if (image != null && image.enabled && image.sprite != null)
                {
                    print(gameObject.name + ": " + image.sprite);
                }
                else if (!string.IsNullOrEmpty(label?.text) && label != Scene.TimeText && label != Scene.FishText)
                {
                    print(gameObject.name + ": \"" + label.text + "\"");
                }
                for (var i = 0; i < transform.childCount; i++)
                {
                    Describe(transform.GetChild(i));
                }
            }
            Scene.Roots.ForEach(r => Describe(r.transform));
            var clickables = Scene.Clickables.Concat(Scene.Spawned()).Where(c => c.Object.activeInHierarchy).Select(c => c.Name).Distinct().ToList();
            if (clickables.Count > 0)
            {
                print("clickable: " + string.Join(", ", clickables));
            }
        }
    }
}
