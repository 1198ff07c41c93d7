using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene "TestAds", build index 3: the ads test screen.
/// </summary>
public static class TestAdsScene
{
    public static void Build()
    {
        Transform canvas = Kit.Add<Canvas>("Canvas").transform;
        TestAds ads = Kit.Add<TestAds>("TestAds", canvas);
        Kit.Set(ads, "loadingPanel", Kit.Obj("LoadingPanel", canvas));
        Kit.Set(ads, "charText", Kit.Label("CharText", canvas));
        Kit.Set(ads, "bookId", "TestAds");
    }
}
