/*
 * Drives the game from text lines, one command per line: it presses keys, moves the mouse, clicks
 * or sets UI controls found by name, or waits, and advances the game by running frames through
 * EngineHost. Game time is counted at 60 frames per second. Every command except screen and quit
 * runs at least one frame after acting, so its effect shows before the next line. screen writes
 * one line per active UI element to the writer given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    // Does Unity's part for a user: runs the frames and feeds the commands read from standard input.
    public class Commands
    {
        private readonly TextWriter _output;

        public Commands(TextWriter output)
        {
            _output = output;
        }

        // Returns false once the game should end
        public bool Run(string line)
        {
            // Anything after '#' is a comment, and repeated spaces are dropped: "  hold  w+a 0.5 #
            // go" gives ["hold", "w+a", "0.5"].
            string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                // A blank or comment-only line runs no frame.
                return !EngineHost.QuitRequested;
            }

            switch (words[0])
            {
                case "wait":
                    Frames(Number(words[1]));
                    break;
                case "press":
                    Hold(Keys(words[1]), 0);
                    break;
                case "hold":
                    Hold(Keys(words[1]), Number(words[2]));
                    break;
                case "mouse":
                    EngineHost.MoveMouse(Number(words[1]), Number(words[2]));
                    Frames(0);
                    break;
                case "scroll":
                    EngineHost.Scroll(Number(words[1]));
                    Frames(0);
                    Frames(0);
                    break;
                case "click":
                    // Button and Selectable names may contain spaces, so all remaining words are
                    // joined back together.
                    Click(Find<Button>(string.Join(" ", words.Skip(1))));
                    break;
                case "select":
                    Find<Selectable>(string.Join(" ", words.Skip(1))).Select();
                    Frames(0);
                    break;
                case "set":
                    // set takes a name without spaces followed by a value.
                    Set(Find<Selectable>(words[1]), words[2]);
                    break;
                case "screen":
                    Screen();
                    break;
                case "quit":
                    return false;
                default:
                    // An unknown command is reported but does not stop the run.
                    _output.WriteLine("unknown command: " + words[0]);
                    break;
            }
            return !EngineHost.QuitRequested;
        }

        public static float Number(string word)
        {
            // The invariant culture makes "0.5" parse the same under any system locale; malformed
            // text throws.
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        // One key, or several joined by '+'
        private static KeyCode[] Keys(string word)
        {
            // Each part is a KeyCode name matched ignoring case, so "leftshift+w" gives LeftShift
            // and W; an unknown name throws.
            return word.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray();
        }

        // Runs the given seconds of game time, and at least one frame
        private static void Frames(float seconds)
        {
            // 60 frames per second of game time, rounded: 0.5 gives 30, and 0 or 0.001 gives the
            // minimum of 1. The loop stops early once a quit is requested.
            int frames = Math.Max(1, (int)Math.Round(seconds * 60));
            for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
            {
                EngineHost.RunFrame();
            }
        }

        private static void Hold(KeyCode[] keys, float seconds)
        {
            foreach (KeyCode key in keys)
            {
                EngineHost.SetKey(key, true);
            }
            Frames(seconds);
            foreach (KeyCode key in keys)
            {
                EngineHost.SetKey(key, false);
            }
            // One more frame after release lets the key-up be seen, so press (hold for 0) keeps
            // the keys down for one frame and up for one.
            Frames(0);
        }

        private static void Click(Button button)
        {
            var pointer = new PointerEventData(EventSystem.current);
            // Pointer enter is sent before the click, both straight to the button's object with no
            // raycast, so position and overlap do not matter.
            ExecuteEvents.Execute(button.gameObject, pointer, ExecuteEvents.pointerEnterHandler);
            ExecuteEvents.Execute(button.gameObject, pointer, ExecuteEvents.pointerClickHandler);
            Frames(0);
        }

        private static void Set(Selectable control, string value)
        {
            // Any other Selectable type is left unchanged, but a frame still runs.
            switch (control)
            {
                case Slider slider:
                    slider.value = Number(value);
                    break;
                case Toggle toggle:
                    toggle.isOn = bool.Parse(value);
                    break;
                case Dropdown dropdown:
                    dropdown.value = int.Parse(value);
                    break;
            }
            Frames(0);
        }

        // The active element named so, or else the one whose label reads so
        private static T Find<T>(string name) where T : Component
        {
            List<T> elements = Elements().OfType<T>().ToList();
            // An exact object name wins over label text; among several matches the first in
            // hierarchy order is taken.
            T element = elements.FirstOrDefault(e => e.gameObject.name == name)
                ?? elements.FirstOrDefault(e => e.GetComponentsInChildren<Text>().Any(t => t.text == name));
            if (element == null)
            {
                throw new ArgumentException("no active " + typeof(T).Name + " named " + name);
            }
            return element;
        }

        // The active UI elements, in the order of the hierarchy
        public static IEnumerable<Component> Elements()
        {
            foreach (GameObject root in EngineHost.RootObjects())
            {
                foreach (Component element in Elements(root.transform))
                {
                    yield return element;
                }
            }
        }

        private static IEnumerable<Component> Elements(Transform transform)
        {
            // An inactive object ends the walk for its whole subtree.
            if (!transform.gameObject.activeInHierarchy)
            {
                yield break;
            }

            // Selectable is checked before Graphic, so a button and its Image on one object are
            // reported once, as the button; its child Text still appears on its own.
            Component element = (Component)transform.GetComponent<Selectable>() ?? transform.GetComponent<Graphic>();
            if (element != null)
            {
                yield return element;
            }

            foreach (Transform child in transform)
            {
                foreach (Component childElement in Elements(child))
                {
                    yield return childElement;
                }
            }
        }

        public static string Describe(Component element)
        {
            string name = element.gameObject.name;
            switch (element)
            {
                case Button button:
                    return "Button " + name + Sprite(button.image != null ? button.image.sprite : null);
                case Slider slider:
                    return "Slider " + name + " " + slider.value.ToString(CultureInfo.InvariantCulture);
                case Toggle toggle:
                    // bool.ToString gives "True", lowercased here to match the values set accepts.
                    return "Toggle " + name + " " + toggle.isOn.ToString().ToLower();
                case Dropdown dropdown:
                    // The label is guarded by the option count: index 2 with only two options
                    // prints an empty label.
                    return "Dropdown " + name + " " + dropdown.value + " \"" + (dropdown.options.Count > dropdown.value ? dropdown.options[dropdown.value].text : string.Empty) + "\"";
                case Text text:
                    return "Text " + name + " \"" + text.text + "\"";
                case Image image:
                    return "Image " + name + Sprite(image.sprite);
            }
            return element.GetType().Name + " " + name;
        }

        private static string Sprite(Sprite sprite)
        {
            return sprite != null ? " [" + sprite.name + "]" : string.Empty;
        }

        private void Screen()
        {
            foreach (Component element in Elements())
            {
                _output.WriteLine(Describe(element));
            }
        }
    }
}
