/*
 * Plays whole battles and single rounds by feeding mouse input frame by frame, so the gesture code
 * sees real strokes. The tests then check scores, the result window, saved progress, AI strokes,
 * stroke strength rules, cards that land off the table, the fake battle and skills. StartBattle
 * seeds the game and leaves preparation, and WaitMyRound advances frames until a RoundShowOver
 * message names the player's round. The stroke helpers turn world points into screen points with
 * Camera.main and pass them to Input.SetMouse. PlayToResult alternates WaitMyRound with one round
 * action until the result window stops the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI;
using GestureModel;
using LitFramework.InputSystem;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// Shorthand for the card manager, whose live, dead and full card lists the tests read.
    /// </summary>
    static BattleYangHuaManager Cards => BattleYangHuaManager.Instance;

    /// <summary>
    /// The seed goes to TestGame.Start. The button picks how preparation ends: "Button_Start" for a
    /// normal battle, "Button_AD" for the fake battle tested below.
    /// </summary>
    static void StartBattle(int seed, string button = "Button_Start")
    {
        TestGame.Start(seed);
        TestGame.Tap("Button_StartBattle");
        TestGame.Tap(button);
    }

    /// <summary>
    /// Lets the battle run until the player's round is open (closing the help when it shows), or
    /// the result shows.
    /// </summary>
    static bool WaitMyRound()
    {
        bool myTurn = false;
        // An enemy round resets myTurn to false, so only a RoundShowOver for RoundTP.Self ends the
        // loop.
        Action<MsgArgs> onRound = a => myTurn = a.Get<RoundTP>(0) == RoundTP.Self;
        MsgManager.Instance.Register(UIMsg.RoundShowOver, onRound);
        // Gives up after 900 frames. A false return means the result window showed or the limit
        // was hit, and PlayToResult uses that to stop.
        for (int i = 0; i < 900 && !myTurn && TestGame.Shown<UIResult>() == null; i++)
        {
            if (TestGame.Shown<UIHelp>() != null)
            {
                TestGame.Tap("Button_Return");
            }
            TestGame.Frames(1);
        }
        // MsgManager outlives this call, so a handler left registered would keep writing its
        // captured flag in every later round.
        MsgManager.Instance.UnRegister(UIMsg.RoundShowOver, onRound);
        return myTurn;
    }

    /// <summary>
    /// A player's stroke as the host does it: press at a, drag to b, lift.
    /// </summary>
    static void Swipe(Vector3 a, Vector3 b)
    {
        var cam = Camera.main;
        // Seven pressed samples at i/6 put the pointer at a, at five points between, then at b on
        // successive frames. The release at b takes one more frame, so a stroke lasts eight
        // frames.
        for (int i = 0; i <= 6; i++)
        {
            Input.SetMouse(cam.WorldToScreenPoint(Vector3.Lerp(a, b, i / 6f)), true);
            TestGame.Frames(1);
        }
        Input.SetMouse(cam.WorldToScreenPoint(b), false);
        TestGame.Frames(1);
    }

    /// <summary>
    /// Slaps the centre of the card and drags for a strength in the one-half-turn window.
    /// </summary>
    static void FlipStroke(BattleYangHuaControl card)
    {
        var data = BattleGestureModelData.Instance;
        // Gives the drag length in world units for a strength halfway between the first two
        // BackNumToIntensity entries: with 10 and 20 and InitIntensityPram 5, that is 15 / 5 = 3.
        float length = (data.BackNumToIntensity[0] + data.BackNumToIntensity[1]) / 2 / data.InitIntensityPram;
        Vector3 c = card.transform.position;
        // z is zeroed so the stroke lies in the plane z = 0 whatever the card's depth.
        c.z = 0;
        Swipe(c, c + Vector3.down * length);
    }

    /// <summary>
    /// A short stroke at the point of the table farthest from every live card: reaches none.
    /// </summary>
    static void PassStroke()
    {
        // The candidates are whole-unit points with x from -7 to 7 and y from -9 to 9, 285 in all.
        // Each is scored by its distance to the nearest live card, and the highest score wins.
        // Vector2.Distance drops z through the implicit conversion.
        var points = Enumerable.Range(-7, 15).SelectMany(x => Enumerable.Range(-9, 19).Select(y => new Vector3(x, y, 0)));
        var far = points.OrderByDescending(p => Cards.LiveBattleYangHuaList.Min(c => Vector2.Distance(c.transform.position, p))).First();
        Swipe(far, far + Vector3.right * 0.6f);
    }

    static void PlayToResult(Action myRound)
    {
        // Each player round gets one action, and the enemy rounds run inside WaitMyRound. After
        // the loop, one more second of game time passes before the caller asserts.
        while (WaitMyRound())
        {
            myRound();
        }
        TestGame.Wait(1);
    }

    static void FlipFirstFreeCard()
    {
        // Picks the first live card for which IsInRect is false against every other live card;
        // First throws if no card qualifies.
        FlipStroke(Cards.LiveBattleYangHuaList.First(c => !Cards.LiveBattleYangHuaList.Any(o => o != c && c.IsInRect(o))));
    }

    [Fact]
    public void AWholeBattleIsWonAndTheMenuShowsTheProgressSaved()
    {
        TestGame.Start(2);
        TestGame.Tap("Button_StartBattle");
        // Two raises take the bet to X3, which the result window reports as "加注X3".
        TestGame.Tap("Canvas_Bet/Button_Raise");
        TestGame.Tap("Canvas_Bet/Button_Raise");
        TestGame.Tap("Button_Start");
        PlayToResult(FlipFirstFreeCard);

        var model = UIBattleModel.Instance;
        Assert.NotNull(TestGame.Shown<UIResult>());
        // All six points are shared between the two sides, and with seed 2 and FlipFirstFreeCard
        // the player is ahead.
        Assert.Equal(6, model.MyScore + model.EnemeyScore);
        Assert.True(model.MyScore > model.EnemeyScore);
        Assert.True(TestGame.Shown<UIResult>().RootAniTrans.Find("_Container_Success").gameObject.activeSelf);
        Assert.Equal("+50", TestGame.Text<UIResult>("_Container_Common/Text_Reward"));
        Assert.Equal("加注X3", TestGame.Text<UIResult>("_Container_Common/Text_Bet"));
        var flags = Enumerable.Range(0, 3).Select(i => TestGame.Shown<UIResult>().RootTrans.GetTheChildNodeComponetScripts<UnityEngine.UI.Image>($"Image_Flag ({i})").enabled);
        Assert.Equal(new[] { true, true, false }, flags);
        Assert.Equal(2, DataModel.Instance.CurrentBattleProcess);

        TestGame.Tap("_Container_Success/Button_SuccessConfirm");
        Assert.Same(TestGame.Shown<UIMainMenu>(), TestGame.Top);
        Assert.Empty(Cards.BattleYangHuaList);
        Assert.Equal("50", TestGame.Text<UIMainMenu>("Canvas_TopLeftValues/Text_Value3"));
        Assert.True(TestGame.Shown<UIMainMenu>().RootAniTrans.Find("Canvas_TopLeftValues/Button_RestoreCoin").gameObject.activeSelf);
        // Restart reloads the saved data, so the level still being 2 shows the win was saved, not
        // just held in memory.
        TestGame.Restart();
        Assert.Equal(2, DataModel.Instance.CurrentBattleProcess);
    }

    [Fact]
    public void ALostBattleLeavesOnlyThroughASuccessfulAd()
    {
        StartBattle(2);
        PlayToResult(PassStroke);
        Assert.True(UIBattleModel.Instance.EnemeyScore > UIBattleModel.Instance.MyScore);
        Assert.True(TestGame.Shown<UIResult>().RootAniTrans.Find("_Container_Fail").gameObject.activeSelf);

        // With RewardResult false the ad fails and the result window stays on top. Only a true
        // result leaves to the menu, and the level stays at 1.
        ADManager.Instance.RewardResult = false;
        TestGame.Tap("_Container_Fail/Button_FailAD");
        Assert.Same(TestGame.Shown<UIResult>(), TestGame.Top);

        ADManager.Instance.RewardResult = true;
        TestGame.Tap("_Container_Fail/Button_FailAD");
        Assert.Same(TestGame.Shown<UIMainMenu>(), TestGame.Top);
        Assert.Equal(1, DataModel.Instance.CurrentBattleProcess);
    }

    [Fact]
    public void ATieIsPlayedAgainWithTheSameCards()
    {
        StartBattle(1);
        PlayToResult(() =>
        {
            var model = UIBattleModel.Instance;
            // The player flips only while not ahead and below 3, and passes otherwise, which
            // steers both scores to 3.
            if (model.MyScore <= model.EnemeyScore && model.MyScore < 3) FlipFirstFreeCard(); else PassStroke();
        });
        Assert.Equal(3, UIBattleModel.Instance.MyScore);
        Assert.Equal(3, UIBattleModel.Instance.EnemeyScore);
        // The IDs are sorted so the check after the replay compares the same cards regardless of
        // order.
        var cards = Cards.BattleYangHuaList.Select(c => c.CurYangHuaConfig.ID).OrderBy(i => i).ToList();

        TestGame.Tap("_Container_Tie/Button_TieAgain");
        TestGame.Wait(2);
        Assert.Null(TestGame.Shown<UIResult>());
        Assert.Same(TestGame.Shown<UIBattle>(), TestGame.Top);
        Assert.Equal(0, UIBattleModel.Instance.MyScore + UIBattleModel.Instance.EnemeyScore);
        Assert.Equal(cards, Cards.LiveBattleYangHuaList.Select(c => c.CurYangHuaConfig.ID).OrderBy(i => i));
        Assert.True(WaitMyRound());
    }

    [Fact]
    public void TheHelpHoldsTheFirstRoundOnceAndThePlayersStrokeTakesACard()
    {
        StartBattle(1);
        // Waits up to 300 frames for the help to show; while it shows, timeScale is 0.
        for (int i = 0; i < 300 && TestGame.Shown<UIHelp>() == null; i++)
        {
            TestGame.Frames(1);
        }
        Assert.Equal(0, Time.timeScale);
        var card = Cards.LiveBattleYangHuaList[0];
        // A stroke made while the help shows takes nothing, so all six cards stay live.
        FlipStroke(card);
        TestGame.Wait(2);
        Assert.Equal(6, Cards.LiveBattleYangHuaList.Count);

        // Closing the help restores timeScale 1, re-enables input and records HadSeenHelp, so the
        // help does not show again in this battle.
        TestGame.Tap("Button_Return");
        Assert.Equal(1, Time.timeScale);
        Assert.True(InputControlManager.Instance.IsEnable);
        Assert.True(DataModel.Instance.HadSeenHelp);
        Assert.True(WaitMyRound());
        var finger = TestGame.Shown<UIBattle>().RootAniTrans.Find("Canvas_Dynamic/_Guide_finger");
        Assert.True(finger.gameObject.activeSelf);
        Assert.Equal("UI_Guide_Finger_slide", finger.GetComponent<Animator>().LastPlayedState);
        FlipStroke(card);
        TestGame.Wait(1.5f);

        // Killer 0 marks a card taken by the player's stroke; the AI test below expects 1 on the
        // cards the AI turns.
        Assert.Equal(0, card.Killer);
        Assert.Contains(card, Cards.DeathBattleYangHuaList);
        Assert.Equal(1, UIBattleModel.Instance.MyScore);
        // One taken card scores one point and hands the round to the enemy, and a result card
        // image is added to the battle window.
        Assert.Equal(RoundTP.Enemy, SGameManager.Instance.CurRound);
        Assert.NotNull(TestGame.Shown<UIBattle>().RootTrans.GetTheChildNodeComponetScripts<RectTransform>("Image_ResultCard(Clone)"));
        Assert.True(WaitMyRound());
        Assert.Null(TestGame.Shown<UIHelp>());
    }

    [Fact]
    public void TheAiDrawsItsAimByWeightAndTakesTheCardsItsStrokeTurnsOver()
    {
        StartBattle(2);
        var aim = GestureModelManager.Instance.CurEnemyConfig.AIRandom;
        // AIRandom is left with two entries, 0 with weight 0 and 1 with weight 1, so each draw can
        // only pick entry 1.
        aim.Clear();
        aim[0] = 0;
        aim[1] = 1;
        var turned = new List<BattleYangHuaControl>();
        // On every enemy stroke this records the live cards that IsCanBack says the stroke turns
        // over; the handler is never removed in this test.
        TouchScreenManager.Instance.EndCallBack += (a, b) =>
        {
            if (SGameManager.Instance.CurRound == RoundTP.Enemy)
            {
                turned.AddRange(Cards.LiveBattleYangHuaList.Where(c => c.IsCanBack(a, b)));
            }
        };
        // Each enemy round turns exactly one card, so before player round n the list holds n
        // cards. The player always passes, so after three rounds the enemy has 3 points.
        for (int round = 0; round < 3; round++)
        {
            Assert.True(WaitMyRound());
            Assert.Equal(round + 1, turned.Count);
            PassStroke();
        }

        Assert.Equal(3, UIBattleModel.Instance.EnemeyScore);
        Assert.All(turned, c => Assert.Equal(1, c.Killer));
        Assert.All(turned, c => Assert.Contains(c, Cards.DeathBattleYangHuaList));
    }

    [Fact]
    public void StrokeStrengthFallsWithDistanceAndCoverAndGivesTheTurns()
    {
        StartBattle(1);
        Assert.True(WaitMyRound());
        var data = BattleGestureModelData.Instance;
        var a = Cards.LiveBattleYangHuaList[0];
        var b = Cards.LiveBattleYangHuaList[1];
        Vector3 c = a.transform.position;
        c.z = 0;
        // Starts the stroke offset units left of the card centre and drags down. Adding offset *
        // IntensityPram back makes the strength left at the card equal the given one. E.g.
        // strength 15, offset 1, IntensityPram 2 and InitIntensityPram 5 give (15 + 2) / 5 = 3.4
        // units.
        Func<float, float, bool> turns = (strength, offset) =>
            a.IsCanBack(c + Vector3.left * offset, c + Vector3.left * offset + Vector3.down * ((strength + offset * data.IntensityPram) / data.InitIntensityPram));

        // "one" is the midpoint of the first window and turns the card. "two", between the second
        // and third thresholds, does not, and neither does half the first threshold. Three times
        // IntensityMax still turns it.
        float one = (data.BackNumToIntensity[0] + data.BackNumToIntensity[1]) / 2;
        float two = (data.BackNumToIntensity[1] + data.BackNumToIntensity[2]) / 2;
        Assert.True(turns(one, 0));
        Assert.True(turns(one, 1));
        Assert.False(turns(two, 0));
        Assert.False(turns(data.BackNumToIntensity[0] / 2, 0));
        Assert.True(turns(data.IntensityMax * 3, 0));
        // A horizontal stroke 5 units left of the card never reaches it.
        Assert.False(a.IsCanBack(c + Vector3.left * 5, c + Vector3.left * 5.5f));

        // b is moved 1 unit right of a and 0.1 lower in z, so a counts as covered. The same stroke
        // then fails, and twice the strength is needed.
        b.transform.position = a.transform.position + new Vector3(1, 0, -0.1f);
        Assert.True(a.IsInRect(b));
        Assert.False(turns(one, 0));
        Assert.True(turns(one * 2, 0));
    }

    [Fact]
    public void ACardThatLandsOffTheTableIsMarkedAndPutBack()
    {
        StartBattle(1);
        Assert.True(WaitMyRound());
        var data = BattleGestureModelData.Instance;
        var card = Cards.LiveBattleYangHuaList[0];
        // The card sits at x 6.5 and the others move to x -5, out of the stroke's reach.
        card.transform.position = new Vector3(6.5f, 0, 0);
        foreach (var other in Cards.LiveBattleYangHuaList.Where(o => o != card))
        {
            other.transform.position = new Vector3(-5, other.transform.position.y, 0);
        }
        float two = (data.BackNumToIntensity[1] + data.BackNumToIntensity[2]) / 2;
        Vector3 slap = new Vector3(5.5f, 0, 0);
        // A canvas scaled to half the screen: the marker stays where the card is, well inside it.
        LitFramework.UIManager.Instance.CanvasScaler.referenceResolution = new Vector2(2160, 3840);
        // The slap lands 1 unit left of the card, so one IntensityPram is added for the distance
        // on top of strength "two".
        Swipe(slap, slap + Vector3.down * ((two + data.IntensityPram) / data.InitIntensityPram));
        TestGame.Wait(1);

        // Right after the stroke, IsOverCardAreaRect is true for the card. A marker is also placed
        // at the card's UI position, matched to two decimals.
        Assert.True(Cards.IsOverCardAreaRect(card.transform.position));
        var marker = TestGame.Shown<UIBattle>().RootTrans.GetTheChildNodeComponetScripts<RectTransform>("Canvas_OutLine(Clone)");
        var cardOnUI = LitFramework.LitTool.LitTool.World2UIPos(card.transform.position, Camera.main, LitFramework.UIManager.Instance.UICam, TestGame.Shown<UIBattle>().RootTrans);
        Assert.Equal(cardOnUI.x, marker.position.x, 2);
        Assert.Equal(cardOnUI.y, marker.position.y, 2);
        // After CheckTime plus half a second the check is false again. The card is still live and
        // the round has gone to the enemy.
        TestGame.Wait(data.CheckTime + 0.5f);
        Assert.False(Cards.IsOverCardAreaRect(card.transform.position));
        Assert.Contains(card, Cards.LiveBattleYangHuaList);
        Assert.Equal(RoundTP.Enemy, SGameManager.Instance.CurRound);
    }

    [Fact]
    public void TheFakeBattleDealsEveryCardBeforeTheFirstRound()
    {
        var landedAtFirstRound = new List<int>();
        StartBattle(1, "Button_AD");
        // Counts the cards at z 0 when FirstRound fires.
        MsgManager.Instance.Register(BattleMsg.FirstRound, a => landedAtFirstRound.Add(Cards.BattleYangHuaList.Count(c => c.transform.position.z == 0)));
        TestGame.Wait(4);

        // The fake battle deals fakeMultiple times six cards, and FirstRound must fire exactly
        // once with all of them landed at z 0.
        int cards = CommonData.Instance.fakeMultiple * 6;
        Assert.Equal(cards, Cards.BattleYangHuaList.Count);
        Assert.Equal(new[] { cards }, landedAtFirstRound);
        // After the fake battle, the gesture data still equals a fresh load of the config.
        Assert.Equal(LocalDataHandle.LoadConfig_Specify<BattleGestureModelData>().BackNumToIntensity, BattleGestureModelData.Instance.BackNumToIntensity);
    }

    [Fact]
    public void ASkillPlaysItsAnimationAndDisablesTheSkillButtons()
    {
        StartBattle(1);
        Assert.True(WaitMyRound());
        SkillAttr played = null;
        // The SkillAttr arrives as the message's second argument (index 1).
        MsgManager.Instance.Register(SkillBattleMsg.PlaySkillUIAniEnd, a => played = a.Get<SkillAttr>(1));
        TestGame.Tap("_Container_Bottom/ExCom_Skill (0)");
        TestGame.Frames(2);

        // The skill played is the one on the player's first used card.
        Assert.Equal(UIBattleModel.Instance.GetCurrentPlayerUsedCard(true)[0].YangHuaConfig.SkillID, played.ConfigID);
        var ui = TestGame.Shown<UIBattle>();
        Assert.All(Enumerable.Range(0, 3), i => Assert.False(ui.RootAniTrans.Find($"_Container_Bottom/ExCom_Skill ({i})").GetComponent<UnityEngine.UI.Button>().enabled));

        // The battle played again has its skills back.
        UIBattleModel.Instance.RestartCurrentBattle();
        Assert.True(WaitMyRound());
        // No assert follows: the check is that this tap, after the restart, throws no exception.
        TestGame.Tap("_Container_Bottom/ExCom_Skill (1)");
    }
}
