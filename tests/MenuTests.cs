/*
 * Tests the menu scene: saved coins, the start answer, the gift pages, the coin gift, the skin
 * shop, unlocking a skin and the turning preview. Each constructor saves zero coins, sets
 * Begin.yincang and loads "Begin", so every test starts from the same menu with only that scene's
 * requests recorded.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

public class MenuTests
{
    public MenuTests()
    {
        PlayerPrefs.SetInt("TotalCoins", 0);
        Begin.yincang = true;
        Load("Begin");
    }

    [Fact]
    public void MenuShowsSavedCoinsAsksTheActivityAndStartsTheGame()
    {
        // Loaded again so that the menu reads the 120 saved after the constructor's load.
        PlayerPrefs.SetInt("TotalCoins", 120);
        Load("Begin");
        Assert.Equal("120", Text("TotalCoinstext"));
        // "Hei_Back" is the only request a newly loaded menu makes.
        Assert.Equal(new[] { "Hei_Back" }, Host.Requests);
        Play.Click("start_btn");
        Assert.Equal("Game", Scenes.Current);
    }

    [Fact]
    public void StartAnswerShowsFirstGiftPageOnlyWhileYincang()
    {
        // The answer "1" shows the first gift page only while Begin.yincang is true; "0", or "1"
        // with it false, shows the three buttons instead.
        Send("Canvas", "StartCallBack", "1");
        Assert.True(Shown("xiayiye_11"));
        Assert.False(Shown("SangeAnniu_obj"));
        Send("Canvas", "StartCallBack", "0");
        Assert.False(Shown("xiayiye_11"));
        Assert.True(Shown("SangeAnniu_obj"));
        Begin.yincang = false;
        Send("Canvas", "StartCallBack", "1");
        Assert.False(Shown("xiayiye_11"));
        Assert.True(Shown("SangeAnniu_obj"));
    }

    [Fact]
    public void GiftPagesStepToTheGiftPanelAndMenuButtonsOpenPanels()
    {
        Send("Canvas", "StartCallBack", "1");
        // The pages step from xiayiye_1 to xiayiye_2 to xiayiye_33, and xiayiye_3 then leads to
        // Image_gift_buy.
        Play.Click("xiayiye_1");
        Play.Click("xiayiye_2");
        Assert.True(Shown("xiayiye_33"));
        Play.Click("xiayiye_3");
        Assert.False(Shown("xiayiye_33"));
        Assert.True(Shown("Image_gift_buy"));
        Play.Click("gift_close");
        Assert.False(Shown("Image_gift_buy"));
        Assert.True(Shown("SangeAnniu_obj"));
        // buyzuanshi opens the gift panel straight from the menu, and qiuxuanze_btn opens the
        // shop.
        Play.Click("buyzuanshi");
        Assert.True(Shown("Image_gift_buy"));
        Play.Click("qiuxuanze_btn");
        Assert.True(Shown("QiuXuan_btn"));
    }

    [Fact]
    public void GiftIsAskedForAndOnlyAPaidAnswerAddsCoins()
    {
        Play.Click("buyzuanshi");
        Play.Click("Gift_Panel");
        Play.Click("buy");
        // Both Gift_Panel and buy record a "Gift_Onclick" request after the menu's own request.
        Assert.Equal(new[] { "Hei_Back", "Gift_Onclick", "Gift_Onclick" }, Host.Requests);
        // The answer "0" keeps the coins at 0 and the panel open; "1" adds 450 and closes the
        // panel.
        Send("Canvas", "Gift_CallBack", "0");
        Assert.Equal("0", Text("TotalCoinstext"));
        Assert.True(Shown("Image_gift_buy"));
        Send("Canvas", "Gift_CallBack", "1");
        Assert.Equal("450", Text("TotalCoinstext"));
        Assert.False(Shown("Image_gift_buy"));
        Assert.True(Shown("SangeAnniu_obj"));
    }

    [Fact]
    public void ShopFillsTheGridAndTellsOwnedSkinsFromLockedOnes()
    {
        // Keys "5" and "6" mark skin 5 as owned and skin 6 as locked.
        PlayerPrefs.SetInt("5", 1);
        PlayerPrefs.SetInt("6", 0);
        Play.Click("qiuxuanze_btn");
        Transform grid = Scenes.Get("grid").transform;
        // The shop grid has ten children named by index, and child 9 shows ItemSprites[9].
        Assert.Equal(10, grid.childCount);
        Assert.Equal("9", grid.GetChild(9).gameObject.name);
        Assert.Same(Scenes.Get("Canvas").GetComponent<Item>().ItemSprites[9], grid.GetChild(9).GetComponent<Image>().sprite);
        // A locked skin shows asdasd without shiyong_obj, while an owned one shows shiyong_obj.
        Play.Click("6");
        Assert.True(Shown("asdasd"));
        Assert.False(Shown("shiyong_obj"));
        Play.Click("5");
        Assert.True(Shown("shiyong_obj"));
        Play.Click("9");
        // After clicking 5 and then 9, Item.id is still 5, and shiyong_btn then copies it to
        // Item.pifuid and closes the shop.
        Assert.Equal(5, Item.id);
        Play.Click("shiyong_btn");
        Assert.Equal(5, Item.pifuid);
        Assert.False(Shown("QiuXuan_btn"));
    }

    [Fact]
    public void UnlockSpendsCoinsBoughtAfterTheShopOpenedAndRefusesWhenShort()
    {
        PlayerPrefs.SetInt("2", 0);
        Play.Click("qiuxuanze_btn");
        Play.Click("2");
        Play.Click("qiubtn");
        // With zero coins the unlock is refused and jiesuoBtn stays shown.
        Play.Click("jiesuo_btn");
        Assert.True(Shown("jiesuoBtn"));
        // Coins paid for while the shop is open still count: 450 minus the unlock leaves 350, key
        // "2" is saved as 1 and the shop closes.
        Send("Canvas", "Gift_CallBack", "1");
        Play.Click("jiesuo_btn");
        Assert.Equal("350", Text("TotalCoinstext"));
        Assert.Equal(1, PlayerPrefs.GetInt("2", 0));
        Assert.False(Shown("jiesuoBtn"));
        Assert.False(Shown("QiuXuan_btn"));
        // Starting from 150 coins, the two further open, choose and unlock rounds end at 50.
        PlayerPrefs.SetInt("TotalCoins", 150);
        Play.Click("qiuxuanze_btn");
        Play.Click("qiubtn");
        Play.Click("jiesuo_btn");
        Play.Click("qiuxuanze_btn");
        Play.Click("qiubtn");
        Play.Click("jiesuo_btn");
        Assert.Equal(50, PlayerPrefs.GetInt("TotalCoins", 0));
        Play.Click("btn");
        Assert.False(Shown("QiuXuan_btn"));
    }

    [Fact]
    public void PreviewTurnsWithOneFingerAndGrowsWithTwoButNotToNothing()
    {
        Transform preview = Scenes.Get("Preview").transform;
        Play.Drag(30, 10);
        // A drag of (30, 10) gives euler angles (10, -30, 0), so the vertical move turns x and the
        // horizontal move turns y the opposite way. The angles are compared as strings, so the
        // rounding of Vector3.ToString applies.
        Assert.Equal(new Vector3(10, -30, 0).ToString(), preview.eulerAngles.ToString());
        Play.Pinch(80);
        Assert.Equal(1.8f, preview.localScale.x, 3);
        // A pinch of -160 after the pinch of 80 leaves the scale at 1.8.
        Play.Pinch(-160);
        Assert.Equal(1.8f, preview.localScale.x, 3);
    }
}
