/*
 * Checks the menu's refusal and limit rules by clicking through Commands and reading labels,
 * GameManager.money and PlayerPrefs keys. Tests that need money call CheatBtn first, and Restart
 * shows that ownership is kept by index.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The menu's browsing, buying and upgrading rules (ShopManager, ShopParamItem, ShopCapacityTrain).
/// </summary>
public class ShopRulesTests : HostTest
{
    [Fact]
    public void ChangeCurrentItemWrapsBothWays()
    {
        Do("click ShopManager ChangeCurrentItem -1");
        // ShopScene.TrainCount - 1 is the last index. A locked train shows its level requirement
        // and hides TrainCost.
        Assert.Equal(ShopScene.TrainCount - 1, ShopManager.currentItemIndex);
        Assert.Equal("Intercity", Text("TrainName"));
        Assert.Equal("Requires lvl 5", Text("TrainLvl"));
        Assert.Null(Commands.Find("TrainCost"));
        Do("click ShopManager ChangeCurrentItem 1");
        Assert.Equal(0, ShopManager.currentItemIndex);
        Assert.Equal("Shunter", Text("TrainName"));
    }

    [Theory]
    [InlineData(1, 499)]
    [InlineData(2, 10000)]
    public void BuyTrainRefusedForMoneyOrLevel(int index, float money)
    {
        // Index 1 costs 500, so 499 is one short. Index 2 is refused even with 10000, which the
        // test name puts down to its level requirement.
        GameManager.money = money;
        Do("click ShopManager ChangeCurrentItem " + index);
        Do("click ShopManager BuyTrain");
        Assert.NotNull(Commands.Find("NoMoneyPanel"));
        Assert.Equal(money, GameManager.money);
        Assert.False(Find<ShopManager>().items[index].objStats.isOwn);
        Assert.Equal(0, ShopManager.currentSelectItemIndex);
        // A refused purchase changes nothing: money, ownership, the selection and the ItemOwn key
        // all keep their old values.
        Assert.Equal(0, PlayerPrefs.GetInt("ItemOwn" + index));
    }

    [Theory]
    [InlineData("Param0", "Speed", 99)]
    [InlineData("Wagon0", "Train0", 149)]
    public void UpgradeRefusedWhenShort(string row, string param, float money)
    {
        GameManager.money = money;
        // 99 and 149 are one below the first Speed and wagon prices, 100 and 150.
        Do("click " + row + " BuyUp");
        Assert.NotNull(Commands.Find("NoMoneyPanel"));
        Assert.Equal(money, GameManager.money);
        Assert.Equal(0, Find<ShopManager>().items[0].GetParamById(param).lvlUp);
    }

    [Fact]
    public void UpgradeAtTopLevelShowsTheMaxMark()
    {
        Do("click ShopManager CheatBtn");
        // Five rounds raise both rows to level 5. Their buy buttons then give way to max marks,
        // and the saved keys hold 5.
        for (int i = 0; i < 5; i++)
        {
            Do("click Param0 BuyUp");
            Do("click Wagon0 BuyUp");
        }
        Assert.Null(Commands.Find("WagonBuy0"));
        Assert.NotNull(Commands.Find("WagonMax0"));
        Assert.Equal(5, PlayerPrefs.GetInt("paramTrain00"));
        Assert.Equal(5, PlayerPrefs.GetInt("paramSpeed0"));
        Assert.Null(Commands.Find("ParamBuy0"));
        Assert.NotNull(Commands.Find("ParamMax0"));
    }

    [Fact]
    public void CoachScreenWorksWithoutATrainButton()
    {
        // With isUseCoach on, UpdatePlayBtn(true) must show the coach button and hide the train
        // screen even though no train button is assigned.
        Find<ShopManager>().isUseCoach = true;
        CanvasManagerShop ui = Find<CanvasManagerShop>();
        ui.screenCoach = Kit.Obj("CoachScreen");
        ui.screenTrain = Kit.Obj("TrainScreen");
        ui.btnCoach = Kit.Obj("CoachButton");
        ui.UpdatePlayBtn(true);
        Assert.True(ui.btnCoach.activeSelf);
        Assert.False(ui.screenTrain.activeSelf);
    }

    [Fact]
    public void OwnershipIsKeptByIndexAndTheFirstTrainIsAlwaysOwned()
    {
        Do("click ShopManager CheatBtn");
        Do("click ShopManager ChangeCurrentItem 1");
        Do("click ShopManager BuyTrain");
        Assert.Equal(1, PlayerPrefs.GetInt("ItemOwn1"));
        Assert.Equal(0, PlayerPrefs.GetInt("ItemOwn2"));
        // ItemOwn0 is forced to 0 before Restart, yet train 0 is owned again, while the other
        // trains take their ownership from ItemOwn + index.
        PlayerPrefs.SetInt("ItemOwn0", 0);
        Restart();
        ShopManager shop = Find<ShopManager>();
        Assert.True(shop.items[0].objStats.isOwn);
        Assert.True(shop.items[1].objStats.isOwn);
        Assert.False(shop.items[2].objStats.isOwn);
    }
}
