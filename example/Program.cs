// The host's part, as Unity's player does it: registers the four scenes under the indexes the code
// loads, loads scene 0 and hands over to the console screen.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        ConsoleScreen.Run(Console.In);
    }
}
