/*
 * Builds the shop scene's objects in code: the camera, audio, localization and the UI canvas, then
 * ShopManager with its parameter and wagon rows, one TrainLine and one shop train item per train,
 * and the language flags. Most objects are made through Kit helpers, and Kit.Set names the fields
 * it fills as strings, so those strings must match the field names on the components. ShopManager
 * gets the shared Scenes.Saver, so Scenes.Register must run before this builder is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene "Shop", build index 0: the menu that sells and upgrades trains.
/// </summary>
public static class ShopScene
{
    public const int TrainCount = 4;

    public static void Build()
    {
        ShopCamera shopCamera = Kit.Add<ShopCamera>("Main Camera");
        shopCamera.transform.position = new Vector3(0, 6, -25);
        Kit.Add<SaveManager>("SaveManager");
        GameObject audio = Kit.Obj("AudioManager");
        audio.AddComponent<AudioSource>();
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        // The five clips are set on AudioManager under their own names, so each string in the
        // array doubles as a field name and a clip name.
        Kit.Sound("SoundSlot0", audio.transform);
        foreach (string clip in new[] { "menuMusic", "gameMusic", "clickClip", "applyClip", "deniedClip" })
        {
            Kit.Set(audioManager, clip, Kit.Clip(clip));
        }
        Kit.Add<LANRIDORLocalization>("LANRIDORLocalization");
        Kit.Styles();

        Transform canvas = Kit.Add<Canvas>("Canvas").transform;
        CanvasManagerShop ui = Kit.Add<CanvasManagerShop>("CanvasManagerShop", canvas);
        ui.activeColor = Color.green;
        ui.canBuy = Kit.Art("CanBuy");
        ui.canNotBuy = Kit.Art("CanNotBuy");
        ui.LoadingPrev = Kit.Obj("LoadingPrev", canvas);
        Kit.Label("LoadingText", ui.LoadingPrev.transform, "Loading", "Loading");
        ui.barsElement = new List<Image>();
        // Six bars under LoadingPrev, named LoadingBar0 to LoadingBar5.
        for (int i = 0; i < 6; i++)
        {
            ui.barsElement.Add(Kit.Picture("LoadingBar" + i, ui.LoadingPrev.transform));
        }

        GameObject menu = Kit.Hidden("MainMenu", canvas);
        // mainMenu and shopMenu point at the same hidden object, so showing or hiding either
        // affects both.
        ui.mainMenu = menu;
        ui.shopMenu = menu;
        ui.nameTrain = Kit.Label("TrainName", menu.transform, "", null, TextStyleType.TitleBig);
        ui.scoreText = new[] { Kit.Label("Money", menu.transform) };
        ui.xpText = new[] { Kit.Label("Level", menu.transform) };
        ui.xpBar = Kit.Picture("XpBar", menu.transform, true);
        ui.trainCost = Kit.Label("TrainCost", menu.transform);
        ui.trainLvl = Kit.Label("TrainLvl", menu.transform);
        ui.trainCounter = Kit.Label("WagonCounter", menu.transform);
        ui.btnBuy = Kit.Picture("BuyButton", menu.transform);
        Kit.Label("BuyText", ui.btnBuy.transform, "Buy", "Buy", TextStyleType.Button);
        ui.btnSelect = Kit.Picture("SelectButton", menu.transform);
        Kit.Label("SelectText", ui.btnSelect.transform, "Select", "Select", TextStyleType.Button);
        ui.btnNext = Kit.Obj("PlayButton", menu.transform);
        Kit.Label("PlayText", ui.btnNext.transform, "Play", "Play", TextStyleType.BigButton);
        // Three cheat objects, in the order money, XP, clear progress.
        ui.cheatBtns = new[] { Kit.Obj("CheatMoney", menu.transform), Kit.Obj("CheatXP", menu.transform), Kit.Obj("ClearProgress", menu.transform) };

        ShopManager shop = Kit.Add<ShopManager>("ShopManager");
        shop.countParametrs = 5;
        shop.isLoaded = new bool[6];
        // The shop writes into the same Saver asset that the driving scene later reads.
        shop.saver = Scenes.Saver;
        shop.mainCamera = shopCamera;
        Kit.Set(shop, "cloudId", "TrainShop");
        Kit.Set(shop, "cloudListName", "Trains");
        Kit.Set(shop, "cloudListNameParam", "Params");
        Kit.Set(shop, "cloudListNameCarriedge", "Carriages");
        Kit.Set(shop, "cloudListNameSign", "Signs");
        Kit.Set(shop, "cloudListNameParamValues", "ParamValues");
        Kit.Set(shop, "cloudListNameGoods", "Goods");
        // Six parameter rows under the menu, named Param0 to Param5, each holding its buy button,
        // max marker and bar.
        for (int i = 0; i < 6; i++)
        {
            shop.parametrs.Add(Row<ShopParamItem>("Param", menu.transform, i));
        }
        // Four wagon rows, Wagon0 to Wagon3; disableColor is set after Row returns, since Row only
        // fills the fields both row types share.
        for (int i = 0; i < 4; i++)
        {
            shop.capacityTrain.Add(Row<ShopCapacityTrain>("Wagon", menu.transform, i));
            shop.capacityTrain[i].disableColor = Color.grey;
        }

        Transform lines = Kit.Obj("TrainLines").transform;
        // One line and one item per train, with the same index i for both, so item i belongs to
        // line i.
        for (int i = 0; i < TrainCount; i++)
        {
            shop.trainLines.Add(Line(lines, i));
            shop.items.Add(Item(i));
        }

        NoMoneyWindow noMoney = Kit.Add<NoMoneyWindow>("NoMoneyWindow", canvas);
        noMoney.panel = Kit.Hidden("NoMoneyPanel", noMoney.transform);
        Kit.Label("NoMoneyText", noMoney.panel.transform, "Not enough money", "NoMoney");
        noMoney.priceText = Kit.Label("NoMoneyPrice", noMoney.panel.transform);

        LoadingManager loading = Kit.Add<LoadingManager>("LoadingManager");
        Kit.Set(loading, "loadingPanel", Kit.Hidden("LoadingPanel", canvas));
        Kit.Add<SceneSwaper>("SceneSwaper");

        MenuSelect select = Kit.Add<MenuSelect>("MenuSelect", menu.transform);
        select.languagesPanel = Kit.Obj("Languages", select.transform);
        select.selectLanguageButton = Kit.Obj("LanguageButton", select.transform);
        Kit.Label("LanguageText", select.selectLanguageButton.transform, "Language", "Language");
        // One flag per language; each gets an Outline, and its object is named after the enum
        // value, for example "RU".
        foreach (Languages language in new[] { Languages.EN, Languages.RU, Languages.DE })
        {
            Flag flag = Kit.Picture(language.ToString(), select.languagesPanel.transform).gameObject.AddComponent<Flag>();
            flag.language = language;
            flag.outline = flag.gameObject.AddComponent<Outline>();
        }
    }

    /// <summary>
    /// A ShopParamItem or ShopCapacityTrain row: both hold the same Inspector fields.
    /// </summary>
    static T Row<T>(string prefix, Transform parent, int index) where T : MonoBehaviour
    {
        // All child names are built from prefix and index, for example prefix "Param" with index 3
        // gives Param3, ParamBuy3, ParamMax3 and ParamCost3.
        T row = Kit.Add<T>(prefix + index, parent);
        // The cost label is placed under the buy button rather than under the row itself.
        Image buy = Kit.Picture(prefix + "Buy" + index, row.transform);
        GameObject max = Kit.Obj(prefix + "Max" + index, row.transform);
        Kit.Label(prefix + "MaxText" + index, max.transform, "MAX");
        Kit.Set(row, "image", Kit.Picture(prefix + "Icon" + index, row.transform));
        Kit.Set(row, "buyBtnImage", buy);
        Kit.Set(row, "buyBtn", buy.gameObject);
        Kit.Set(row, "okBuy", Kit.Art("OkBuy"));
        Kit.Set(row, "notOkBuy", Kit.Art("NotOkBuy"));
        Kit.Set(row, "maxObj", max);
        Kit.Set(row, "costText", Kit.Label(prefix + "Cost" + index, buy.transform));
        // Parameter rows pass an empty string as the label's fourth argument, and wagon rows pass
        // null.
        Kit.Set(row, "nameText", Kit.Label(prefix + "Name" + index, row.transform, "", typeof(T) == typeof(ShopParamItem) ? "" : null));
        Kit.Set(row, "bar", Bar(prefix + "Bar" + index, row.transform));
        return row;
    }

    static SimpleBar Bar(string name, Transform parent)
    {
        // The bar is given six segments; SimpleBar shows only the first maxLevel of them, and fill
        // shows level / maxLevel.
        SimpleBar bar = Kit.Add<SimpleBar>(name, parent);
        bar.fill = Kit.Picture(name + "Fill", bar.transform, true);
        for (int i = 0; i < 6; i++)
        {
            bar.segments.Add(Kit.Picture(name + "Segment" + i, bar.transform));
        }
        return bar;
    }

    static TrainLine Line(Transform parent, int index)
    {
        // Lines are spaced 40 apart on x: index 2 gives x = 80, with the start at z -80, the
        // target at z 0 and the out point at z 80.
        float x = 40 * index;
        TrainLine line = Kit.Add<TrainLine>("TrainLine" + index, parent);
        line.startPoint = Kit.Obj("Start" + index, line.transform, new Vector3(x, 0, -80));
        line.target = Kit.Obj("Target" + index, line.transform, new Vector3(x, 0, 0));
        line.outPoint = Kit.Obj("Out" + index, line.transform, new Vector3(x, 0, 80));
        // Both cameras stand 18 to the right of the line and 6 up, and are turned to face target;
        // the wagon camera stands 18 further back than the train camera, at z -30.
        line.trainCamera = Kit.Obj("TrainCamera" + index, line.transform, new Vector3(x + 18, 6, -12));
        line.trainCamera.transform.LookAt(line.target.transform);
        line.carriedgeCamera = Kit.Obj("WagonCamera" + index, line.transform, new Vector3(x + 18, 6, -30));
        line.carriedgeCamera.transform.LookAt(line.target.transform);
        return line;
    }

    /// <summary>
    /// A shop train: held outside the scene, so the selected one's data reaches the driving scene through the Saver.
    /// </summary>
    static ShopTrainObj Item(int index)
    {
        // The wagon prefab is only given a body here; TrainInShop clones it behind the locomotive,
        // one clone every carriedgeLength.
        GameObject wagon = EngineHost.CreatePrefab("ShopWagon" + index);
        Kit.Obj("WagonBody", wagon.transform);
        GameObject train = EngineHost.CreatePrefab("ShopTrain" + index);
        Kit.Obj("LocomotiveBody", train.transform);
        TrainInShop inShop = train.AddComponent<TrainInShop>();
        inShop.carriedgePrefab = wagon;
        // TrainInShop's line and target stay unset until ShopManager calls Init, so until then its
        // Update returns at once.
        inShop.speed = 30;

        ShopTrainObj item = EngineHost.CreatePrefab("TrainItem" + index).AddComponent<ShopTrainObj>();
        item.obj = train;
        // The item's stats name follows the index, for example Train0 for the first item.
        item.objStats.name = "Train" + index;
        return item;
    }
}
