using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: registers the two scenes and the assets, loads the main menu and runs the host loop.
public static class Program
{
    public static void Main(string[] args)
    {
        Game.Register();
        SceneManager.LoadScene(0);
        Host.Run(Console.In);
    }
}

public static class Game
{
    public static void Register()
    {
        Host.RegisterScene("MainMenu", MenuScene.Build);
        Host.RegisterScene("Game", GameScene.Build);
        GameData.RegisterResources();
    }
}
