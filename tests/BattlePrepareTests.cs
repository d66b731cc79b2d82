/*
 * Drives the battle preparation and card swap screens through TestGame, which starts the game,
 * taps buttons by path and reads texts. The tests then check sprites, texts and which window is on
 * top. Profiles and Marks walk the children of the shown window's RootAniTrans in order, so that
 * window must be shown; otherwise Shown gives null and the call fails. The last test changes the
 * saved card flags and calls TestGame.Restart so the game reads them back.
 */
using System.Linq;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattlePrepareTests
{
    /// <summary>
    /// The trailing space belongs to the row name: appending "(2)" gives the path ".../Element_Card
    /// (2)", the third row.
    /// </summary>
    const string LIST = "Loop Vertical Scroll Rect/Content/Element_Card ";

    /// <summary>
    /// Gives the sprite names of the card slots under one side, in child order, each read from the
    /// slot's _Container_Got/Image_CardProfile image.
    /// </summary>
    static string[] Profiles(string side)
    {
        var node = TestGame.Shown<UIBattlePrepare>().RootAniTrans.Find(side);
        return Enumerable.Range(0, node.childCount)
            .Select(i => node.GetChild(i).Find("_Container_Got/Image_CardProfile").GetComponent<Image>().sprite.name).ToArray();
    }

    // "" unmarked, "selected" another card in use, "choosing" the card in the chosen slot.
    static string[] Marks()
    {
        var content = TestGame.Shown<UIBattleCardChange>().RootAniTrans.Find("Loop Vertical Scroll Rect/Content");
        // A row whose _Container_Select is hidden counts as unmarked; otherwise the active state
        // of that container's second child (index 1) tells "choosing" from "selected".
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).Find("_Container_Select"))
            .Select(s => !s.gameObject.activeSelf ? "" : s.GetChild(1).gameObject.activeSelf ? "choosing" : "selected").ToArray();
    }

    [Fact]
    public void PreparationShowsBothSidesRaisesTheBetRoundAndReturnsToTheMenu()
    {
        TestGame.Start();
        TestGame.Tap("Button_StartBattle");

        Assert.Same(TestGame.Shown<UIBattlePrepare>(), TestGame.Top);
        Assert.Equal(new[] { "card_profile_104", "card_profile_105", "card_profile_106" }, Profiles("Container_MySide"));
        Assert.Equal(new[] { "card_profile_106", "card_profile_107", "card_profile_206" }, Profiles("Container_OtherSide"));
        Assert.False(TestGame.Shown<UIBattlePrepare>().RootAniTrans.Find("Text_Condition").GetComponent<Text>().enabled);
        // The label is read before each tap, so the reads 1, 2, 3, 4, 1 show the fourth tap, at
        // X4, wrapping back to X1. The bet grows by 100 per step, e.g. X3 gives "+300".
        foreach (var multiplier in new[] { 1, 2, 3, 4, 1 })
        {
            Assert.Equal($"加注 X{multiplier}", TestGame.Text<UIBattlePrepare>("Canvas_Bet/Text_Raise"));
            Assert.Equal($"+{multiplier * 100}", TestGame.Text<UIBattlePrepare>("Canvas_Bet/Text_BetNum"));
            TestGame.Tap("Canvas_Bet/Button_Raise");
        }

        TestGame.Tap("Button_Return");
        Assert.Null(TestGame.Shown<UIBattlePrepare>());
        Assert.Same(TestGame.Shown<UIMainMenu>(), TestGame.Top);
    }

    [Fact]
    public void TappingACardOpensTheSwapListAndTheSwappedCardTakesTheSlot()
    {
        TestGame.Start();
        TestGame.Tap("Button_StartBattle");
        TestGame.Tap("Container_MySide/Button_CardMy (1)");

        Assert.Same(TestGame.Shown<UIBattleCardChange>(), TestGame.Top);
        Assert.Equal("猪八戒", TestGame.Text<UIBattleCardChange>("Text_ChoosedName"));
        // Only ">11<" is matched, so whatever text surrounds the force value is left free.
        Assert.Contains(">11<", TestGame.Text<UIBattleCardChange>("Text_ChoosedForce"));
        // owned: 104, 106, 108, 105, 107; in use: 104, 105, 106, slot 1 holds 105
        Assert.Equal(new[] { "selected", "selected", "", "choosing", "" }, Marks());

        // Row 0 is a card already used in another slot, so tapping it changes no mark. Row 2 holds
        // 108, which no slot uses, so it takes "choosing" and the row of 105 becomes unmarked.
        TestGame.Tap(LIST + "(0)");
        Assert.Equal(new[] { "selected", "selected", "", "choosing", "" }, Marks());
        TestGame.Tap(LIST + "(2)");
        Assert.Equal("林冲", TestGame.Text<UIBattleCardChange>("Text_ChoosedName"));
        Assert.Contains(">10<", TestGame.Text<UIBattleCardChange>("Text_ChoosedForce"));
        Assert.Equal(new[] { "selected", "selected", "choosing", "", "" }, Marks());

        TestGame.Tap("Button_Return");
        Assert.Null(TestGame.Shown<UIBattleCardChange>());
        Assert.Same(TestGame.Shown<UIBattlePrepare>(), TestGame.Top);
        // Back in preparation, slot 1 shows 108 where 105 was.
        Assert.Equal(new[] { "card_profile_104", "card_profile_108", "card_profile_106" }, Profiles("Container_MySide"));
    }

    [Fact]
    public void ALevelWithThemesPicksOnlyTheirCardsAndNamesThem()
    {
        TestGame.Start();
        // This is set before tapping start so preparation reads level 2, which limits the theme.
        // The bet then starts at +150 instead of +100.
        DataModel.Instance.CurrentBattleProcess = 2;
        TestGame.Tap("Button_StartBattle");

        // theme 1 only (105 and 107 are theme 2), by grade: 104 (3), 106 (5), 108 (5)
        Assert.Equal(new[] { "card_profile_104", "card_profile_106", "card_profile_108" }, Profiles("Container_MySide"));
        Assert.Equal("本场战斗限定水浒主题洋画片", TestGame.Text<UIBattlePrepare>("Text_Condition"));
        Assert.Equal("+150", TestGame.Text<UIBattlePrepare>("Canvas_Bet/Text_BetNum"));

        TestGame.Tap("Button_Return");
        DataModel.Instance.CurrentBattleProcess = 3;
        TestGame.Tap("Button_StartBattle");
        Assert.Equal("本场战斗限定水浒、西游主题洋画片", TestGame.Text<UIBattlePrepare>("Text_Condition"));
    }

    [Fact]
    public void ASavedSelectionIsUsedInsteadOfThePick()
    {
        TestGame.Start();
        // Marks 106, 107 and 108 as selected and saves them. After the restart the slots show them
        // in owned order (106, 108, 107) instead of the usual pick.
        foreach (var record in AccountManager.Instance.LocalData.AllCardsGotList.Where(r => r.cardID >= 106))
        {
            record.isSelect = true;
        }
        AccountManager.Instance.LocalData.SaveFlag();
        TestGame.Restart();
        TestGame.Tap("Button_StartBattle");

        Assert.Equal(new[] { "card_profile_106", "card_profile_108", "card_profile_107" }, Profiles("Container_MySide"));
        TestGame.Tap("Container_MySide/Button_CardMy (0)");
        // Slot 0 holds 106, so its row is "choosing" while 108 and 107 are "selected". Tapping row
        // 0 (104, unused) moves "choosing" there and frees 106.
        Assert.Equal(new[] { "", "choosing", "selected", "", "selected" }, Marks());
        TestGame.Tap(LIST + "(0)");
        Assert.Equal(new[] { "choosing", "", "selected", "", "selected" }, Marks());
    }
}
