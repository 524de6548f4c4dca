using System;
using UnityEngine;

namespace CyveRo.Example
{
    /// <summary>
    /// Starts the game at a scene (MainMenu by default) and takes one typed command a line.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scenes.Register();
            Host.Load(args.Length > 0 ? args[0] : "MainMenu");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    Host.Command(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
        }
    }
}
