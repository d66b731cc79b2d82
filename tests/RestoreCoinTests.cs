/*
 * Drives the idle coin generator through a running game. Once battle progress passes the opening,
 * it fills at a level-based speed every 10-second interval up to a cap and catches up on time
 * spent away. A popup pays it into gold, normally or doubled through an ad, and upgrades it
 * against gold and battle-progress limits. Helpers read menu and popup texts by path, and Upgrade
 * calls the model directly to get its result code.
 */
using System;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RestoreCoinTests
{
    const string RESTORE = "Canvas_TopLeftValues/Button_RestoreCoin";

    /// <summary>
    /// A new account whose battle progress is past the generator's opening level, started again.
    /// </summary>
    static void StartPastOpening(int progress)
    {
        TestGame.Start();
        // Progress 2 is enough to show the generator button, which a new account lacks. Restart
        // reloads the game with the new value.
        DataModel.Instance.CurrentBattleProcess = progress;
        TestGame.Restart();
    }

    static string Coins
    {
        get { return TestGame.Text<UIMainMenu>(RESTORE + "/Text_Time"); }
    }

    static string Gold
    {
        get { return TestGame.Text<UIMainMenu>("Canvas_TopLeftValues/Text_Value2"); }
    }

    static string Popup(string name)
    {
        return TestGame.Text<UIRestoreCoin>("Canvas_Dynamic/" + name);
    }

    static Button UpgradeButton
    {
        get { return TestGame.Shown<UIRestoreCoin>().RootAniTrans.Find("Button_Upgrade").GetComponent<Button>(); }
    }

    static int Upgrade()
    {
        return ILRBaseModel.Singleton.Singleton<UIMainModel>.Instance.UpgradeRestoredLevel();
    }

    [Fact]
    public void GeneratorAddsTheSpeedEveryIntervalUpToTheCapAndCountsTimeAway()
    {
        StartPastOpening(2);
        Assert.True(TestGame.Shown<UIMainMenu>().RootAniTrans.Find(RESTORE).gameObject.activeSelf);
        // Level 1 adds 5 coins per 10 seconds: nothing at 9.5 s, 5 at 10.5 s, and 15 at 30.5 s
        // after three intervals.
        TestGame.Wait(9.5f);
        Assert.Equal("0", Coins);
        TestGame.Wait(1);
        Assert.Equal("5", Coins);
        TestGame.Wait(20);
        Assert.Equal("15", Coins);

        // 498 plus one interval's 5 would be 503, but the level 1 cap is 500.
        DataModel.Instance.RestoredCoin = 498;
        TestGame.Wait(10);
        Assert.Equal("500", Coins);

        // The player quit 35 seconds ago: three whole intervals pass while away.
        DataModel.Instance.RestoredCoin = 100;
        // The key holds a Unix time in seconds, and 35 seconds back gives 100 + 3 × 5 = 115.
        PlayerPrefs.SetString("FuncRecord_FUNC_RESOTRED", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 35).ToString());
        TestGame.Restart();
        Assert.Equal("115", Coins);
    }

    [Fact]
    public void PopupShowsTheGeneratorAndCollectsIntoGold()
    {
        StartPastOpening(2);
        TestGame.Wait(10);
        TestGame.Tap(RESTORE);
        Assert.Equal("1", Popup("Text_Level"));
        // Capacity reads stored/cap. The two speeds are the current and next level's coins per
        // interval, and cost is the gold for the next level.
        Assert.Equal("5/500", Popup("Text_Capacity"));
        Assert.Equal("5", Popup("Text_LastSpeed"));
        Assert.Equal("8", Popup("Text_NextSpeed"));
        Assert.Equal("100", Popup("Text_Cost"));

        TestGame.Tap("Button_Normal");
        Assert.Null(TestGame.Shown<UIRestoreCoin>());
        // Collecting moves the 5 stored coins into gold, 1000 + 5, and empties the generator.
        Assert.Equal("1005", Gold);
        Assert.Equal("0", Coins);
    }

    [Fact]
    public void AdCollectsDoubleAndAFailedAdCollectsNothing()
    {
        StartPastOpening(2);
        TestGame.Wait(20);
        TestGame.Tap(RESTORE);
        // RewardResult decides the ad outcome. False leaves the popup open, gold at 1000 and the
        // 10 coins stored, while true pays 2 × 10 = 20.
        ADManager.Instance.RewardResult = false;
        TestGame.Tap("Button_AD");
        Assert.NotNull(TestGame.Shown<UIRestoreCoin>());
        Assert.Equal("1000", Gold);
        Assert.Equal("10", Coins);

        ADManager.Instance.RewardResult = true;
        TestGame.Tap("Button_AD");
        Assert.Null(TestGame.Shown<UIRestoreCoin>());
        Assert.Equal("1020", Gold);
        Assert.Equal("0", Coins);
    }

    [Fact]
    public void UpgradeSucceedsOrTellsWhyNot()
    {
        StartPastOpening(2);
        TestGame.Tap(RESTORE);
        TestGame.Tap("Button_Upgrade");
        TestGame.Tap("Button_Upgrade");
        // The two upgrades cost 100 then 200, so 1000 − 300 = 700. Level 3 yields 12 per interval
        // and costs 400 to raise.
        Assert.Equal("700", Gold);
        Assert.Equal("3", Popup("Text_Level"));
        Assert.Equal("12", Popup("Text_LastSpeed"));
        Assert.Equal("16", Popup("Text_NextSpeed"));
        Assert.Equal("400", Popup("Text_Cost"));

        // Level 3 needs battle progress past 2.
        Assert.False(UpgradeButton.interactable);
        Assert.Equal("Unlit/Gray", UpgradeButton.GetComponent<Image>().material.shader.name);
        Assert.Equal(Color.red, TestGame.Shown<UIRestoreCoin>().RootAniTrans.Find("Canvas_Dynamic/Text_Cost").GetComponent<Text>().color);
        // Upgrade returns 3 when battle progress blocks the level, 2 when gold is short (399 <
        // 400), 0 on success, and 1 at level 5, whose next speed and cost show --. A failed call
        // leaves the level unchanged.
        Assert.Equal(3, Upgrade());
        Assert.Equal(3, DataModel.Instance.RestoredLevel);

        DataModel.Instance.CurrentBattleProcess = 3;
        DataModel.Instance.Gold = 399;
        Assert.Equal(2, Upgrade());
        Assert.Equal(3, DataModel.Instance.RestoredLevel);

        DataModel.Instance.Gold = 1200;
        // At 1200 gold the direct call pays 400 for level 4, leaving 800, which the tap then
        // spends on level 5.
        Assert.Equal(0, Upgrade());
        Assert.True(UpgradeButton.interactable);
        TestGame.Tap("Button_Upgrade");
        Assert.Equal("0", Gold);
        Assert.Equal("5", Popup("Text_Level"));
        Assert.Equal("--", Popup("Text_NextSpeed"));
        Assert.Equal("--", Popup("Text_Cost"));
        Assert.False(UpgradeButton.interactable);
        Assert.Equal(1, Upgrade());
        Assert.Equal(5, DataModel.Instance.RestoredLevel);
    }
}
