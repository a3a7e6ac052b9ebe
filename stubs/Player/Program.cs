// Stand-in for the Unity player: calls the game assembly's [RuntimeInitializeOnLoadMethod]
// methods, then runs the stand-in's frame loop until Application.Quit or the frame limit, feeding
// the --keys script into Input, and prints each scene loaded and unloaded.
//   dotnet run --project stubs/Player -- [--frames N] [--keys Return@300,Escape@420]
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = 1800;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--frames":
                    frames = int.Parse(args[i + 1]);
                    break;
                case "--keys":
                    foreach (var press in args[i + 1].Split(',', StringSplitOptions.RemoveEmptyEntries))
                    {
                        var parts = press.Split('@');
                        Input.PressOnFrame(Enum.Parse<KeyCode>(parts[0], true), int.Parse(parts[1]));
                    }
                    break;
                default:
                    Console.Error.WriteLine("usage: Player [--frames N] [--keys Key@frame,...]");
                    return 2;
            }
        }

        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"[player] frame {Time.frameCount}: loaded scene {scene.name} ({mode})");
        SceneManager.sceneUnloaded += scene =>
        {
            if (!string.IsNullOrEmpty(scene.name)) Console.WriteLine($"[player] frame {Time.frameCount}: unloaded scene {scene.name}");
        };

        FrameLoop.RunInitializers(Assembly.Load("Game"));
        FrameLoop.RunUntil(null, frames);
        Console.WriteLine($"[player] stopped after frame {Time.frameCount}" + (Application.IsQuitRequested ? " (Application.Quit)" : ""));
        Console.WriteLine($"[player] exceptions logged: {FrameLoop.Exceptions.Count}");
        return FrameLoop.Exceptions.Count == 0 ? 0 : 1;
    }
}
