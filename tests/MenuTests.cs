/*
 * Exercises the menu scene end to end through Commands. Each test issues click, slider or frames
 * commands the way a player would, then reads labels by object name, GameManager's static fields,
 * PlayerPrefs or the saved XML. CheatBtn and CheatBtnXP supply money and level where a purchase
 * needs them. Restart reloads the scenes over the same data folder, which shows what progress is
 * kept.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test a menu task, through the example host as a player drives it.
/// </summary>
public class MenuTests : HostTest
{
    [Fact]
    public void OpenTheMenu()
    {
        // Every shop table must have finished loading before the menu state is checked.
        Assert.All(Find<ShopManager>().isLoaded, Assert.True);
        Assert.True(Commands.Find("MainMenu").activeSelf);
        // Commands.Find gives null for an object that is hidden or gone, so Assert.Null here means
        // the loading overlay is no longer showing.
        Assert.Null(Commands.Find("LoadingPrev"));
        Assert.Equal(Color.green, Find<CanvasManagerShop>().barsElement[5].color);
        Assert.Equal("Shunter", Text("TrainName"));
        Assert.Equal("0", Text("TrainCost"));
        Assert.Equal("Speed", Text("ParamName0"));
        Assert.Equal("Train0", Text("WagonName0"));
        Assert.Equal("1", Text("WagonCounter"));
        Assert.Equal(36, Find<TextStylesBase>().styles[(int)TextStyleType.TitleContent].textSize);
        Assert.Equal(40, Commands.Find("TrainName").GetComponent<UnityEngine.UI.Text>().fontSize);
        Assert.True(Find<AudioManager>().GetComponent<AudioSource>().isPlaying);
        Transform camera = Find<ShopCamera>().transform;
        // PlaySound at the camera is expected to move the first sound slot to the camera's
        // position.
        Find<AudioManager>().PlaySound(Kit.Clip("Horn"), camera);
        Assert.Equal(camera.position, Commands.Find("SoundSlot0").transform.position);
    }

    [Fact]
    public void BrowseTrains()
    {
        // Stepping back from index 0 wraps to the last train, Intercity, whose level lock is shown
        // instead of a cost.
        Do("click ShopManager ChangeCurrentItem -1");
        Assert.Equal("Intercity", Text("TrainName"));
        Assert.Equal("Requires lvl 5", Text("TrainLvl"));
        Do("click ShopManager ChangeCurrentItem 1");
        // The first step wraps from the last train to index 0 and the second lands on index 1,
        // Commuter.
        Do("click ShopManager ChangeCurrentItem 1");
        Assert.Equal("Commuter", Text("TrainName"));
        Assert.Equal("500", Text("TrainCost"));
        Assert.NotNull(Commands.Find("BuyButton"));
        Assert.Null(Commands.Find("SelectButton"));

        ShopManager shop = Find<ShopManager>();
        TrainInShop incoming = shop.trains[1];
        Vector3 start = incoming.transform.position;
        // Frames run the shop's motion. The checks compare distances rather than exact positions,
        // so they do not depend on the movement speed.
        Frames(200);
        Assert.True(Vector3.Distance(incoming.transform.position, shop.trainLines[1].target.transform.position) < Vector3.Distance(start, shop.trainLines[1].target.transform.position));
        Assert.False(shop.trains[3].gameObject.activeSelf);
        Assert.True(Vector3.Distance(shop.mainCamera.transform.position, shop.trainLines[1].trainCamera.transform.position) < 1);
    }

    [Fact]
    public void BuyATrain()
    {
        Do("click ShopManager ChangeCurrentItem 1");
        // Without money the purchase is refused and the no-money panel opens; closing it hides the
        // panel again.
        Do("click ShopManager BuyTrain");
        Assert.True(Commands.Find("NoMoneyPanel").activeSelf);
        Do("click NoMoneyWindow CloseWindow");
        Assert.Null(Commands.Find("NoMoneyPanel"));

        Do("click ShopManager CheatBtn");
        // CheatBtn sets money to 10000, so buying Commuter at 500 leaves 9500 and also makes it
        // the selected train, index 1.
        Do("click ShopManager BuyTrain");
        Assert.Equal(9500, GameManager.money);
        Assert.True(Find<ShopManager>().items[1].objStats.isOwn);
        Assert.Equal(1, ShopManager.currentSelectItemIndex);
        // The purchase is reported as a log line, which HostTest collects into log.
        Assert.Contains("Analytics: Buy Item | Commuter", log);
    }

    [Fact]
    public void SelectAnOwnedTrain()
    {
        Do("click ShopManager CheatBtn");
        Do("click ShopManager ChangeCurrentItem 1");
        // After buying Commuter the selection is index 1. Stepping back to the first, owned train
        // shows SelectButton, and Select moves trainIndex and selectedTrain to it and hides the
        // button.
        Do("click ShopManager BuyTrain");
        Do("click ShopManager ChangeCurrentItem -1");
        Assert.NotNull(Commands.Find("SelectButton"));
        Do("click ShopManager Select");
        Assert.Equal(0, Scenes.Saver.trainIndex);
        Assert.Same(Find<ShopManager>().items[0], Scenes.Saver.selectedTrain);
        Assert.Null(Commands.Find("SelectButton"));
    }

    [Fact]
    public void UpgradeAParameter()
    {
        Do("click ShopManager CheatBtn");
        // Param3 is Count. One upgrade costs 200 (10000 to 9800) and raises lvlUp from 1 to 2, and
        // the bar fills to 0.5 after a frame. Two more upgrades reach the top and replace the buy
        // button with the max mark.
        Do("click Param3 BuyUp");
        Frames(1);
        ParametrsStats count = Find<ShopManager>().items[0].GetParamById("Count");
        Assert.Equal(2, count.lvlUp);
        Assert.Equal(9800, GameManager.money);
        Assert.Equal(0.5f, Commands.Find("ParamBar3Fill").GetComponent<UnityEngine.UI.Image>().fillAmount);
        // Parameter levels are saved under "param" + id + train index, here paramCount0.
        Assert.Equal(2, PlayerPrefs.GetInt("paramCount0"));
        Assert.Equal(2, Find<ShopManager>().trains[0].transform.childCount - 1);
        Do("click Param3 BuyUp");
        Do("click Param3 BuyUp");
        Assert.NotNull(Commands.Find("ParamMax3"));
        Assert.Null(Commands.Find("ParamBuy3"));
    }

    [Fact]
    public void UpgradeAWagon()
    {
        Do("click Wagon0 BuyUp");
        Assert.True(Commands.Find("NoMoneyPanel").activeSelf);
        Do("click ShopManager CheatBtn");
        Do("click Wagon0 BuyUp");
        // The first wagon upgrade costs 150 (10000 to 9850), and the next price is then shown as
        // 300.
        Assert.Equal(9850, GameManager.money);
        Assert.Equal(1, Find<ShopManager>().items[0].GetParamById("Train0").lvlUp);
        Assert.Equal("300", Text("WagonCost0"));
        ShopTrainObj train = Find<ShopManager>().items[0];
        train.trainCapacity[0] = 3;
        // SaveCapacity and LoadCapacity round-trip one wagon's capacity by its index.
        train.SaveCapacity(0);
        Assert.Equal(3, train.LoadCapacity(0));
    }

    [Fact]
    public void CheatsAndReset()
    {
        Do("click ShopManager CheatBtn");
        Do("click ShopManager CheatBtnXP");
        Assert.Equal(10000, GameManager.money);
        Assert.Equal(2, GameManager.lvl);
        Assert.Equal("LEVEL 2", Text("Level"));
        // ClearPP wipes the progress and reloads the Shop scene, so frames must pass before money
        // and level read 0 and 1 again.
        Do("click ShopManager ClearPP");
        Frames(10);
        Assert.Equal(0, GameManager.money);
        Assert.Equal(1, GameManager.lvl);
        Assert.Equal("Shop", SceneManager.GetActiveScene().name);
        Assert.Equal("0", Text("Money"));
    }

    [Fact]
    public void ChangeTheLanguage()
    {
        // One frame lets the parameter names refresh. The outline marks only the chosen language
        // button, and the Russian name is still shown after Restart.
        Do("click RU SelectLanguage");
        Frames(1);
        Assert.Equal("Скорость", Text("ParamName0"));
        Assert.True(Commands.Find("RU").GetComponent<UnityEngine.UI.Outline>().enabled);
        Assert.False(Commands.Find("EN").GetComponent<UnityEngine.UI.Outline>().enabled);
        Restart();
        Assert.Equal("Скорость", Text("ParamName0"));
    }

    [Fact]
    public void ProgressIsKept()
    {
        Do("click ShopManager CheatBtn");
        Do("click ShopManager CheatBtnXP");
        Do("click ShopManager ChangeCurrentItem 1");
        Do("click ShopManager BuyTrain");
        Do("click Param0 BuyUp");
        Do("click ShopManager ChangeCurrentItem 1");
        // After Restart: 10000 - 500 for Commuter - 100 for its Speed level = 9400. The selection
        // stays on Commuter although the shop was browsed to index 2 before the restart, and
        // campain.xml lists the owned train by name.
        Restart();
        ShopManager shop = Find<ShopManager>();
        Assert.Equal(9400, GameManager.money);
        Assert.Equal(2, GameManager.lvl);
        Assert.True(shop.items[1].objStats.isOwn);
        Assert.Equal(1, shop.items[1].GetParamById("Speed").lvlUp);
        Assert.Equal("Commuter", Text("TrainName"));
        Assert.Equal(1, ShopManager.currentSelectItemIndex);
        Assert.Equal("Commuter", SaveContainer.Load(Path.Combine(dir, "campain.xml")).campainSaver[0].loadStats[1].name);
    }

    [Fact]
    public void PlayAndBack()
    {
        Play();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Single(InstanceManager.Instance.trainsEngine);
        // ReturnToShop goes back to the menu, while SceneSwaper.NextScene reaches Game within one
        // frame.
        Do("click GameManager ReturnToShop");
        Frames(10);
        Assert.Equal("Shop", SceneManager.GetActiveScene().name);
        Do("click SceneSwaper NextScene");
        Frames(1);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        SceneManager.LoadScene(0);
        Frames(10);
        Do("click LoadingManager LoadSceneAsync FakeMenu");
        Frames(1);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }
}
