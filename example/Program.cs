// The start of the game on the stand-ins: what the Unity player does when it launches (load the scene, run the
// player loop). The scene and prefabs are built by Scene.Build (Scene.cs, Prefabs.cs); the loop reads the
// player's commands from standard input (see stubs/UnityEngine/EngineConsole.cs).
//   dotnet run --project example [-- --cheat] [--debug] [--no-guide]
using System;
using UnityEngine;

internal static class Program
{
    public static void Main(string[] args)
    {
        bool cheat = Array.IndexOf(args, "--cheat") >= 0;
        bool debug = Array.IndexOf(args, "--debug") >= 0;
        bool guide = Array.IndexOf(args, "--no-guide") < 0;
        Scene.Build(cheat, debug, guide);
        Engine.RunConsole(Console.In);
    }
}
