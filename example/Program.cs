// The start: does the host's part. It registers the scenes, loads the Menu and plays commands read
// from standard input on the engine stand-in. An optional first argument seeds Random.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            UnityEngine.Random.InitState(int.Parse(args[0]));
        }
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Run(Console.In, Console.Out);
    }
}
