// The example: the host's part of Unity's player for this project. It registers the scenes and prefabs (Scenes*.cs),
// loads the scene named on the command line and runs the typed commands: tap NAME, drag NAME TARGET, wait SECONDS, dump.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        if (args.Length != 1)
        {
            Console.WriteLine("usage: example SCENE   (SCENE: " + string.Join(", ", Host.Scenes.Keys) + ")");
            return 1;
        }
        Host.LoadScene(args[0]);
        if (Host.currentScene == null)
            return 1;
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
        return 0;
    }

    public static void Run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        Console.WriteLine("> " + line.Trim());
        float seconds;
        if (words[0] == "tap" && words.Length == 2)
            Host.Tap(words[1]);
        else if (words[0] == "drag" && words.Length == 3)
            Host.Drag(words[1], words[2]);
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            Host.Wait(seconds);
        else if (words[0] == "dump" && words.Length == 1)
            Host.Dump();
        else
            Console.WriteLine("commands: tap NAME, drag NAME TARGET, wait SECONDS, dump");
    }
}
