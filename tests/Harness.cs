/*
 * Builds one game session per test: the constructor resets the engine host, sets a fresh or given
 * persistent data folder, collects log messages, loads a scene and runs one frame. Tests drive it
 * with Do, read the UI through Screen and place the shark with Head. As all of this is static
 * engine state, the assembly attribute runs tests one at a time; Dispose resets again and fails
 * the test on any logged exception or error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // One start of the game: the example's scenes, its commands, a fresh data folder unless one is given.
    public sealed class Run : IDisposable
    {
        public readonly string DataPath;
        public readonly List<string> Logs = new List<string>();
        private readonly Commands _commands = new Commands(TextWriter.Null);

        public Run(string scene = Scenes.City, string dataPath = null)
        {
            DataPath = dataPath ?? Directory.CreateTempSubdirectory("shark").FullName;
            EngineHost.Reset();
            EngineHost.EchoLogs = false;
            EngineHost.PersistentDataPath = DataPath;
            // Subscribed before the scene loads, so messages from loading and the first frame are
            // also checked in Dispose.
            EngineHost.Logged += OnLogged;
            Scenes.Register();
            SceneManager.LoadScene(scene);
            EngineHost.RunFrame();
        }

        public Run Do(params string[] lines)
        {
            foreach (string line in lines)
            {
                _commands.Run(line);
            }
            return this;
        }

        public string Screen()
        {
            return string.Join("\n", Commands.Elements().Select(Commands.Describe));
        }

        public string Scene => SceneManager.GetActiveScene().name;

        public static T Find<T>(string name) where T : Component
        {
            return GameObject.Find(name).GetComponent<T>();
        }

        // The shark's head, put where a test needs it
        public static Transform Head(Vector3? position = null)
        {
            Transform head = SharkController.Instance.HeadRigidbody.transform;
            if (position.HasValue)
            {
                head.position = position.Value;
                // Clearing velocity keeps the moved head from carrying earlier motion into the
                // next frame.
                SharkController.Instance.HeadRigidbody.velocity = Vector3.zero;
            }
            return head;
        }

        private void OnLogged(LogType type, string message)
        {
            Logs.Add(type + ": " + message);
        }

        public void Dispose()
        {
            EngineHost.Logged -= OnLogged;
            EngineHost.Reset();
            // Entries read like "Error: message", so these prefixes match LogType.Exception and
            // LogType.Error but not Warning or Assert.
            Assert.DoesNotContain(Logs, l => l.StartsWith("Exception") || l.StartsWith("Error"));
        }
    }
}
