/*
 * Registers the scenes and starts loading the logo scene, then executes console lines as commands
 * until quit or end of input, which also quits.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadSceneAsync("LogoScene");
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Commands.Execute(line);
        }
        if (!Application.hasQuit)
        {
            Application.Quit();
        }
    }
}
