// The start: does Unity's part. It loads the first scene, then reads commands from standard input, one a line,
// runs the frame loop and passes the typed input on (see README).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        StandIn.prefsPath = Environment.GetEnvironmentVariable("DUEL_PLAYERPREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DuelGame", "PlayerPrefs.txt");
        Scenes.miniGames = args;
        Scenes.Register();
        StandIn.LoadFirstScene("Title");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string answer = Commands.Run(line);
            if (answer.Length > 0)
                Console.WriteLine(answer);
        }
        StandIn.Quit();
    }
}
