/*
 * Runs the game without a player. It registers the scenes, loads the main menu and runs one frame
 * so the menu is built, then executes one text command per standard-input line until input ends or
 * a command returns false.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    // The start: loads the main menu, then runs the commands read from standard input (see README.md).
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scenes.Register();
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene: " + scene.name);
            SceneManager.LoadScene(Scenes.MainMenu);
            EngineHost.RunFrame();

            var commands = new Commands(Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    if (!commands.Run(line))
                    {
                        break;
                    }
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
        }
    }
}
