/*
 * Tests what a blue segment does in the game scene: the pass-through window after a fall, the
 * death panel and stopped time, the paid revive, the retry back to the menu and the in-game gift
 * offer. Each constructor saves zero coins and loads "Game" through TestScene.Load, which also
 * clears the recorded requests and sets time scale to 1 first.
 */
using UnityEngine;
using Xunit;
using static TestScene;

public class DeathTests
{
    /// <summary>
    /// Looked up on each read, so it gives the collider of the ball in whichever scene was loaded
    /// last.
    /// </summary>
    private static Collider Ball => Play.Ball.GetComponent<Collider>();

    public DeathTests()
    {
        PlayerPrefs.SetInt("TotalCoins", 0);
        Load("Game");
    }

    /// <summary>
    /// Takes the first index Play.Segments returns for the ring Play.Ring gives; indexing the array
    /// throws if that ring has no blue segment.
    /// </summary>
    private static void HitBlue() => Play.Hit(Play.Segments(Play.Ring(), Play.Blue)[0]);

    [Fact]
    public void BlueSegmentKillsSoonAfterALandingAndNotAfterAQuietSpell()
    {
        // Just after Play.Fall a blue hit leaves the ball a trigger with time at 2, so it passes;
        // 0.6 s later the trigger is off and the same hit stops time and shows Panel.
        Play.Wait(1.1f);
        Play.Fall();
        HitBlue();
        Assert.True(Ball.isTrigger);
        Assert.Equal(2, Time.timeScale);
        Play.Wait(0.6f);
        Assert.False(Ball.isTrigger);
        HitBlue();
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("Panel"));
        // The answer "0" to HeiText shows ZhengChang_text and "1" shows Hei_text instead.
        Assert.Contains("Hei_Text_Back", Host.Requests);
        Send("Sphere", "HeiText", "0");
        Assert.True(Shown("ZhengChang_text"));
        Assert.False(Shown("Hei_text"));
        Send("Sphere", "HeiText", "1");
        Assert.False(Shown("ZhengChang_text"));
        Assert.True(Shown("Hei_text"));
    }

    [Fact]
    public void OnlyAPaidReviveLiftsTheBallAndLetsItPassForTwoSeconds()
    {
        Play.Fall();
        HitBlue();
        Vector3 died = Play.Ball.position;
        // Cleared so that only the requests made by the revive steps below are compared.
        Host.Requests.Clear();
        Play.Click("Gift_btn_Fuhuo");
        Play.Click("reviveButton");
        Send("Sphere", "Buy_Fuhuo_CallBack", "0");
        Send("Sphere", "Buy_Fuhuo_CallBack", "1");
        Send("Sphere", "Buy_Fuhuo_Success", "0");
        // Up to here time stays at 0, so neither button click nor the "0" answers revive the ball.
        Assert.Equal(new[] { "Hei_Fuhuo", "FuHuo_IsSuccess", "FuHuo_IsSuccess" }, Host.Requests);
        Assert.Equal(0, Time.timeScale);
        // Only Buy_Fuhuo_Success "1" revives: the ball rises 2 above where it died, Panel hides,
        // time returns to 2, and the ball stays a trigger for a while.
        Send("Sphere", "Buy_Fuhuo_Success", "1");
        Assert.Equal(died.y + 2, Play.Ball.position.y);
        Assert.False(Shown("Panel"));
        Assert.Equal(2, Time.timeScale);
        Assert.True(Ball.isTrigger);
        Play.Wait(1.1f);
        Assert.False(Ball.isTrigger);
    }

    [Fact]
    public void RetryGoesBackToTheMenuButtons()
    {
        // Set so that a StartCallBack "1" would show xiayiye_11 on a fresh menu; seeing the
        // buttons instead shows the retry path.
        Begin.yincang = true;
        Play.Fall();
        HitBlue();
        Play.Click("chongshi_Btn");
        // LoadScene only names the next scene, and it is built at the end of a frame, so one frame
        // has to run before Scenes.Current changes.
        Host.Frame(0);
        Assert.Equal("Begin", Scenes.Current);
        Send("Canvas", "StartCallBack", "1");
        Assert.True(Shown("SangeAnniu_obj"));
        Assert.False(Shown("xiayiye_11"));
    }

    [Fact]
    public void InGameGiftIsOfferedWhenAllowedAndOnlyAPaidAnswerAddsCoins()
    {
        // The game scene has already made this request by the time Load returns.
        Assert.Equal(new[] { "Hei_Gift_2_OnClick" }, Host.Requests);
        Send("Sphere", "Hei_Gift_2_CallBack", "0");
        Play.Wait(3.1f);
        Assert.False(Shown("giftPanel"));
        Send("Sphere", "Hei_Gift_2_CallBack", "1");
        Play.Wait(3.1f);
        Assert.True(Shown("giftPanel"));
        Assert.Equal(0, Time.timeScale);
        Play.Click("buy_btn");
        Play.Click("Gift_2_btn");
        Assert.Equal(new[] { "Hei_Gift_2_OnClick", "Gift_2_OnClick", "Gift_2_OnClick" }, Host.Requests);
        Send("Sphere", "Gift_2_CallBack", "2");
        Assert.True(Shown("giftPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("TotalCoins", 0));
        Play.Click("Gift_Close_btn");
        Assert.False(Shown("giftPanel"));
        Assert.Equal(2, Time.timeScale);
        // The panel is reopened by hand with time at 0 so that the paid answer "1" can be seen to
        // close it, restore time 2 and add 450 to the zero coins saved by the constructor.
        Time.timeScale = 0;
        Scenes.Get("giftPanel").SetActive(true);
        Send("Sphere", "Gift_2_CallBack", "1");
        Assert.False(Shown("giftPanel"));
        Assert.Equal(2, Time.timeScale);
        Assert.Equal(450, PlayerPrefs.GetInt("TotalCoins", 0));
    }
}
