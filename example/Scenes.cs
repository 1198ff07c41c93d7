using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Registers the scenes that the scripts load, by build index and name. The Saver and the GamesEvents are assets: made
/// once and shared by every scene load, as in the game.
/// </summary>
public static class Scenes
{
    public static Saver Saver { get; private set; }
    public static GamesEvent[] Events { get; private set; }

    public static void Register()
    {
        Saver = ScriptableObject.CreateInstance<Saver>();
        Events = GameScene.MakeEvents();
        SceneManager.RegisterScene(0, "Shop", ShopScene.Build);
        SceneManager.RegisterScene(1, "Game", () => GameScene.Build(false));
        SceneManager.RegisterScene(2, "Missions", () => GameScene.Build(true));
        SceneManager.RegisterScene(3, "TestAds", TestAdsScene.Build);
        SceneManager.RegisterScene(4, "FakeMenu", () => Kit.Add<FakeMenu>("FakeMenu"));
    }
}
