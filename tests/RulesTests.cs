/*
 * Exercises the game's classes inside the test process: CSV rows keyed by their header, BuyDialog
 * refusing or calling back according to the balances in Factory's static fields, and Main.Save
 * read back by Factory.Restore. The tests share those static fields, so each test sets every value
 * it later asserts on.
 */
using UnityEngine;
using Xunit;

// The rules under the new parts of the game, through its own classes on the stand-in engine.
public class RulesTests
{
    /// <summary>
    /// Runs once before any test here, so the save written below goes to a fresh, empty temp
    /// directory.
    /// </summary>
    static RulesTests()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
    }

    [Fact]
    public void ParseCsvKeysEachRowByTheHeader()
    {
        // The input is a header and a CRLF, then a full row whose last cell is empty, then a
        // two-cell row, then blank lines that give no rows.
        var rows = CSVLoad.ParseCsv("name,level,sound\r\n太行山,1,\n王屋山,2\n\n");
        Assert.Equal(2, rows.Count);
        Assert.Equal("太行山", rows[0]["name"]);
        Assert.Equal("", rows[0]["sound"]);
        Assert.Equal("2", rows[1]["level"]);
        Assert.False(rows[1].ContainsKey("sound"));
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    [Fact]
    public void BuyDialogCallsBackOnlyWhenThePriceCanBePaid()
    {
        BuyDialog dialog = null;
        // Host.LoadScene("buy") runs this builder, which wires each label and button of the dialog
        // as a named child.
        Host.Scenes["buy"] = () =>
        {
            var go = new GameObject("BuyDialog");
            dialog = go.AddComponent<BuyDialog>();
            dialog.icon = Child<UISprite>(go, "icon");
            dialog.nameLabel = Child<UILabel>(go, "name");
            dialog.priceLabel = Child<UILabel>(go, "price");
            dialog.countLabel = Child<UILabel>(go, "count");
            dialog.descLabel = Child<UILabel>(go, "desc");
            dialog.buyBtn = Child<Button>(go, "buy");
            dialog.closeBtn = Child<Button>(go, "close");
        };
        Host.LoadScene("buy");
        Assert.False(dialog.gameObject.activeSelf);

        int bought = 0;
        // A price of 100 against 99 descendants is refused; at exactly 100 the callback runs, so a
        // balance equal to the price pays.
        Factory.HistoryCount = 99;
        BuyDialog.Show("1", "草丛", 100, 3, "", () => bought++);
        Assert.True(dialog.gameObject.activeSelf);
        Host.Send(dialog.buyBtn.gameObject, "OnClick");
        Assert.Equal(0, bought);
        Factory.HistoryCount = 100;
        Host.Send(dialog.buyBtn.gameObject, "OnClick");
        Assert.Equal(1, bought);

        // A coin price shows no owned count; 50 coins against a price of 60 is refused, and 60
        // coins is accepted.
        Factory.Coin = 50;
        Factory.HistoryCoinCost = 0;
        BuyDialog.ShowCoin2("1", "技能", 60, "", () => bought++);
        Assert.False(dialog.countLabel.gameObject.activeSelf);
        Host.Send(dialog.buyBtn.gameObject, "OnClick");
        Assert.Equal(1, bought);
        Factory.Coin = 60;
        Host.Send(dialog.buyBtn.gameObject, "OnClick");
        Assert.Equal(2, bought);

        Host.Send(dialog.closeBtn.gameObject, "OnClick");
        Assert.False(dialog.gameObject.activeSelf);
    }

    [Fact]
    public void MainSaveIsGivenBackByTheRestores()
    {
        var go = new GameObject("Main");
        // Main is added while its object is inactive, so under Unity's rules its start-up work
        // waits for SetActive(true), which comes after Restore has filled the fields.
        go.SetActive(false);
        var main = go.AddComponent<Main>();
        main.openAni = new GameObject("OpenAni");
        main.openAni.SetActive(false);

        Factory.Coin = 321;
        Factory.HistoryCount = 4567;
        Stat.clickTimes = 15;
        StoreUI.list.Clear();
        StoreUI.list.Add(20);
        main.Save();

        // Zeroing before Restore proves that the asserted values come from the save and not from
        // what the test left behind.
        Factory.Coin = 0;
        Factory.HistoryCount = 0;
        Stat.clickTimes = 0;
        StoreUI.list.Clear();
        Factory.Restore();
        go.SetActive(true);

        Assert.Equal(0, Factory.IsFirstRun);
        Assert.False(main.openAni.activeSelf);
        Assert.Equal(321UL, Factory.Coin);
        Assert.Equal(4567UL, Factory.HistoryCount);
        Assert.Equal(15L, Stat.clickTimes);
        Assert.Equal(new[] { 20 }, StoreUI.list);
    }
}
