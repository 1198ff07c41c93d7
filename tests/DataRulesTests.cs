using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The menu's tables as the spreadsheet service hands them over: on a later frame, typed, and missing books or sheets.
/// </summary>
public class DataRulesTests : HostTest
{
    /// <summary>
    /// Restarts with the books read from the given folder, and puts the setting back.
    /// </summary>
    void RestartWithBooks(string books)
    {
        // BooksPath reads the variable on every call, and the variable is put back as soon as
        // Restart returns, so all loading must happen inside Restart; the finally keeps later
        // tests on data/ even if Restart throws.
        string old = Environment.GetEnvironmentVariable("LANRIDOR_CLOUD_BOOKS");
        Environment.SetEnvironmentVariable("LANRIDOR_CLOUD_BOOKS", books);
        try
        {
            Restart();
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANRIDOR_CLOUD_BOOKS", old);
        }
    }

    [Fact]
    public void TablesArriveOnALaterFrameAsFieldTypes()
    {
        EngineHost.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        ShopManager shop = Find<ShopManager>();
        // Before any frame has run, nothing is loaded and LoadingPrev is up, because FetchBook
        // answers only on a later frame.
        Assert.DoesNotContain(true, shop.isLoaded);
        Assert.NotNull(Commands.Find("LoadingPrev"));
        Frames(2);
        Assert.All(shop.isLoaded, Assert.True);
        Assert.Null(Commands.Find("LoadingPrev"));
        Assert.Equal("Express", shop.loadStats[2].name);
        // ReadSheet converts each cell by its field's type, so a cell "3000" becomes 3000f through
        // Convert.ChangeType with the invariant culture.
        Assert.Equal(3000f, shop.loadStats[2].cost);
        Assert.Equal(3, shop.loadStats[2].lvlNeed);
        Assert.Equal(120f, shop.paramValues[5].speed);
        Assert.Equal(1700, shop.capacityStats[5].capacityCost);
    }

    [Fact]
    public void MissingBookKeepsTheLoadingScreen()
    {
        // With the books read from dir alone, the test expects FetchBook to report the book
        // missing, so the menu never appears.
        RestartWithBooks(dir);
        ShopManager shop = Find<ShopManager>();
        Assert.DoesNotContain(true, shop.isLoaded);
        Assert.NotNull(Commands.Find("LoadingPrev"));
        Assert.Null(Commands.Find("MainMenu"));
    }

    [Fact]
    public void MissingSheetLeavesItsTableNull()
    {
        string book = Path.Combine(dir, "books", "TrainShop");
        Directory.CreateDirectory(book);
        // Copies every sheet except Goods.csv; ReadSheet gives null for the missing file, while
        // the other sheets still load and the menu opens.
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data", "TrainShop")))
        {
            if (Path.GetFileName(file) != "Goods.csv")
            {
                File.Copy(file, Path.Combine(book, Path.GetFileName(file)));
            }
        }
        RestartWithBooks(Path.Combine(dir, "books"));
        ShopManager shop = Find<ShopManager>();
        Assert.Null(shop.goods);
        Assert.Equal(4, shop.loadStats.Length);
        Assert.NotNull(Commands.Find("MainMenu"));
    }
}
