// The host's part (Unity's scenes, frames and input) built in code: starts a scene and runs the commands read from standard input.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Host host = new Host();
            Console.Write(host.Start(args.Length > 0 ? args[0] : Scenes.Menu));
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
                Console.Write(host.Run(line));
        }
    }
}
