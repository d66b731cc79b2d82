/*
 * Plays the card store through its screens: the theme picker, the grid of 16 face-down cards, the
 * draw result, and the buy or leave popup. It then checks UIStoreModel's draw rules directly.
 * Helpers find nodes under a shown screen by path, open the store from the main menu, and run one
 * full draw with waits between taps. The model is a shared singleton, so tests set its counters
 * and weights directly to reach rare cases.
 */
using System.Linq;
using Assets.Scripts.RuntimeScript.HotFixLogic.UI.Models;
using Assets.Scripts.UI;
using LitFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Formats a card slot by index. THEME is only a prefix, closed with the index and a
    /// parenthesis at each use.
    /// </summary>
    const string CARD = "Loop Vertical Scroll Rect/Content/ExCom_StoreCard ({0})";
    const string THEME = "Loop Horizontal Scroll Rect/Content/ExCom_StoreTheme (";

    static UIStoreModel Model
    {
        get { return UIStoreModel.Instance; }
    }

    static Transform Node<T>(string path) where T : LitFramework.HotFix.BaseUI
    {
        return TestGame.Shown<T>().RootAniTrans.Find(path);
    }

    static void OpenStore()
    {
        TestGame.Tap("Button_Store");
        // Button_Select on the picker opens the store on the shown theme.
        TestGame.Tap("Button_Select");
        TestGame.Wait(0.5f);
    }

    /// <summary>
    /// Taps face-down card i, tears the cover, closes the result.
    /// </summary>
    static void Draw(int i)
    {
        TestGame.Tap(string.Format(CARD, i));
        TestGame.Wait(0.5f);
        TestGame.Tap("Button_Cover");
        TestGame.Wait(2);
        TestGame.Tap("Button_Return");
        TestGame.Wait(1);
    }

    [Fact]
    public void ThePickerBrowsesTheThemesAndLeaves()
    {
        TestGame.Start();
        TestGame.Tap("Button_Store");
        var picker = TestGame.Shown<UIStoreSelect>();
        Assert.Same(picker, TestGame.Top);
        Assert.Equal("第 一 版", TestGame.Text<UIStoreSelect>(THEME + "0)/_Container_RealTheme/Text_Version"));
        Assert.Equal("Sprites/Card/card_102_fw", Node<UIStoreSelect>(THEME + "0)/_Container_RealTheme/Image_Card_0").GetComponent<Image>().sprite.name);
        // Theme 1 is locked, so its content is hidden and its unlock text carries 1. There is no
        // theme 2, and the left arrow is hidden on the first theme.
        Assert.False(Node<UIStoreSelect>(THEME + "1)/_Container_RealTheme").gameObject.activeSelf);
        Assert.Contains(">1<", TestGame.Text<UIStoreSelect>(THEME + "1)/_Image_Lock/Text_UnlockDesc"));
        Assert.Null(Node<UIStoreSelect>(THEME + "2)"));
        Assert.False(Node<UIStoreSelect>("Button_Left").GetComponent<Image>().enabled);
        Assert.Equal("梁山好汉和取经师徒都在这一版里", TestGame.Text<UIStoreSelect>("Text_Desc"));
        // The dialog line is one of three, so only membership is checked.
        Assert.Contains(TestGame.Text<UIStoreSelect>("Text_Dialog"), new[] { "今天手气不错，来撕一张吧", "撕到宋江，叔叔请你吃糖", "好卡都藏在里面，撕撕看" });

        TestGame.Tap("Button_Right");
        // On the last theme the right arrow hides, selection is disabled and the grade lock text
        // shows.
        Assert.False(Node<UIStoreSelect>("Button_Right").GetComponent<Image>().enabled);
        Assert.False(Node<UIStoreSelect>("Button_Select").GetComponent<Button>().interactable);
        Assert.True(Node<UIStoreSelect>("Text_Gradle_Lock").GetComponent<Text>().enabled);
        TestGame.Tap("Button_Left");
        TestGame.Tap("Button_Right");
        TestGame.Tap("Button_Return");
        Assert.Same(TestGame.Shown<UIMainMenu>(), TestGame.Top);
        Assert.Null(Model.uiStoreThemeList);

        // Reopened on the first theme, the right arrow shows again.
        TestGame.Tap("Button_Store");
        Assert.True(Node<UIStoreSelect>("Button_Right").GetComponent<Image>().enabled);
        TestGame.Tap("Button_Select");
        TestGame.Wait(0.5f);
        Assert.Equal("第 一 版", TestGame.Text<UIStoreMain>("Text_Ttile"));
        // A fresh store shows 3 tries, and selecting closes the picker.
        Assert.Contains(">3<", TestGame.Text<UIStoreMain>("Text_Times"));
        Assert.Null(TestGame.Shown<UIStoreSelect>());
    }

    [Fact]
    public void ADrawnCardIsShownFlippedAndSaved()
    {
        TestGame.Start(4);
        OpenStore();
        // Tapping slot 5 opens the result screen on top, and tapping the cover reveals the card's
        // front image.
        TestGame.Tap(string.Format(CARD, 5));
        var result = TestGame.Shown<UIStoreResult>();
        Assert.Same(result, TestGame.Top);
        TestGame.Tap("Button_Cover");
        var card = Model.choosedCardInfo.YangHuaConfig;
        Assert.NotEqual(0, card.ThemeID);
        Assert.Equal(card.FWImg, Node<UIStoreResult>("Image_ResultCard").GetComponent<Image>().sprite.name);
        TestGame.Wait(2);
        var skill = Configs.SkillBaseConfigDict[card.SkillID];
        Assert.Equal(skill.Icon, Node<UIStoreResult>("_Container_Skill/Image_SkillIcon").GetComponent<Image>().sprite.name);
        Assert.Equal(skill.Name.GetLanguage(), TestGame.Text<UIStoreResult>("_Container_Skill/Text_SkillName"));
        Assert.Equal(card.Desc.GetLanguage(), TestGame.Text<UIStoreResult>("_Container_Skill/Text_Desc"));
        // Grade icons count down from the top, so a card of grade g shows shop_icon_lv(MAX_GRADE −
        // g).
        Assert.Equal("shop_icon_lv" + (DataModel.MAX_GRADE - card.Grade), Node<UIStoreResult>("_Container_Skill/Image_Grade/Image_Grade (1)").GetComponent<Image>().sprite.name);
        var before = AccountManager.Instance.LocalData.AllCardsGotList.Count;

        TestGame.Tap("Button_Return");
        TestGame.Wait(1);
        Assert.Null(TestGame.Shown<UIStoreResult>());
        // After the result closes, slot 5 shows the drawn card's face and one try has been used.
        Assert.Equal(card.FWImg, Node<UIStoreMain>(string.Format(CARD, 5) + "/Image_Content").GetComponent<Image>().sprite.name);
        Assert.Contains(">2<", TestGame.Text<UIStoreMain>("Text_Times"));

        // A new account owns 104 to 108 at level 1: one goes up a level, any other card is added.
        var owned = card.ID >= 104 && card.ID <= 108;
        // Restarting checks that the draw was saved, not just shown.
        TestGame.Restart();
        var record = AccountManager.Instance.LocalData.AllCardsGotList.Single(r => r.cardID == card.ID);
        Assert.Equal(owned ? 2 : 1, record.cardLevel);
        Assert.Equal(before + (owned ? 0 : 1), AccountManager.Instance.LocalData.AllCardsGotList.Count);
    }

    [Fact]
    public void OutOfTriesOffersMoreThenRevealsTheRest()
    {
        TestGame.Start(2);
        OpenStore();
        // Lists the slots whose hint marker is visible.
        System.Func<int[]> hinted = () => Enumerable.Range(0, 16).Where(i => Node<UIStoreMain>(string.Format(CARD, i) + "/Button_Tips").gameObject.activeSelf).ToArray();
        TestGame.Tap("Button_ADTips");
        // Each tap hints one more card and shows its text. After two hints the button is disabled.
        Assert.Single(hinted());
        Assert.True(Node<UIStoreMain>(string.Format(CARD, hinted()[0]) + "/Text_MainText").GetComponent<Text>().enabled);
        TestGame.Tap("Button_ADTips");
        Assert.Equal(2, hinted().Length);
        Assert.False(Node<UIStoreMain>("Button_ADTips").GetComponent<Button>().interactable);

        // Only unhinted slots are drawn. next keeps counting across drawOut calls, so no slot is
        // drawn twice.
        var free = Enumerable.Range(0, 16).Except(hinted()).ToList();
        int next = 0;
        System.Action drawOut = () =>
        {
            while (Model.CurrentChooseTime > 0)
            {
                Draw(free[next++]);
            }
        };
        drawOut();
        // Running out of tries offers 2 more for 100. Buying leaves 900 gold, shows 2 tries and
        // re-enables hints, and the second offer costs 150, leaving 750.
        Assert.Equal("确定花费100毛再来2次?", TestGame.Text<UIStoreAquire>("Text_Desc"));
        TestGame.Tap("Container_Buttons/Button_Buy");
        Assert.Null(TestGame.Shown<UIStoreAquire>());
        Assert.Contains(">2<", TestGame.Text<UIStoreMain>("Text_Times"));
        Assert.Equal(900, DataModel.Instance.Gold);
        Assert.True(Node<UIStoreMain>("Button_ADTips").GetComponent<Button>().interactable);
        drawOut();
        Assert.Equal("确定花费150毛再来2次?", TestGame.Text<UIStoreAquire>("Text_Desc"));
        TestGame.Tap("Container_Buttons/Button_Buy");
        Assert.Equal(750, DataModel.Instance.Gold);

        // Offered once more at the same price, the player is short.
        Model.CurrentThemeBuyTimes = 1;
        drawOut();
        DataModel.Instance.Gold = 149;
        TestGame.Tap("Container_Buttons/Button_Buy");
        Assert.Equal(UIStoreModel.CommonContentType.LackGold, Model.CommonType);
        Assert.False(Node<UIStoreAquire>("Container_Buttons/Button_Buy").gameObject.activeSelf);
        Assert.Equal("回去再找爸爸妈妈要点零花钱吧，叔叔等你", TestGame.Text<UIStoreAquire>("Text_Desc"));
        TestGame.Tap("Container_Buttons/Button_Return");
        Assert.Null(TestGame.Shown<UIStoreAquire>());

        TestGame.Tap("Button_Return");
        // Leaving with tries left asks first. The popup's Return keeps the store open, and its Buy
        // leaves.
        Assert.Equal("当前有剩余抽卡次数，确定要离开吗？", TestGame.Text<UIStoreAquire>("Text_Desc"));
        TestGame.Tap("Container_Buttons/Button_Return");
        Assert.NotNull(TestGame.Shown<UIStoreMain>());
        TestGame.Tap("Button_Return");
        TestGame.Tap("Container_Buttons/Button_Buy");
        TestGame.Wait(1.5f);
        // 1.5 s after leaving, the closed cards are still being turned up, so between 1 and 10
        // show a shop_icon back. After 4 more seconds the picker is on top.
        var backs = Enumerable.Range(0, 16).Count(i => Node<UIStoreMain>(string.Format(CARD, i) + "/Image_Content").GetComponent<Image>().sprite.name.StartsWith("shop_icon"));
        Assert.InRange(backs, 1, 10);
        TestGame.Wait(4);
        Assert.Same(TestGame.Shown<UIStoreSelect>(), TestGame.Top);

        // Declining the offer reveals the rest; with no buy round left none is offered.
        foreach (var buys in new[] { 0, 2 })
        {
            TestGame.Tap("Button_Select");
            TestGame.Wait(0.5f);
            Model.CurrentChooseTime = 1;
            Model.CurrentThemeBuyTimes = buys;
            Draw(0);
            // With no purchase yet, the last draw offers more tries and Return declines. After 2
            // purchases no offer appears, and the remaining cards are revealed either way.
            Assert.Equal(buys == 0, TestGame.Shown<UIStoreAquire>() != null);
            if (buys == 0)
            {
                TestGame.Tap("Container_Buttons/Button_Return");
            }
            TestGame.Wait(5);
            Assert.Same(TestGame.Shown<UIStoreSelect>(), TestGame.Top);
        }

        // With every closed card hinted, leaving still reveals them all.
        TestGame.Tap("Button_Select");
        TestGame.Wait(0.5f);
        // Raising the hint allowance to 16 lets every slot be hinted. Leaving must still reveal
        // them all and re-enable input afterwards.
        Model.TipsChangeLeft = 16;
        while (Node<UIStoreMain>("Button_ADTips").GetComponent<Button>().interactable)
        {
            TestGame.Tap("Button_ADTips");
        }
        Assert.Equal(16, hinted().Length);
        TestGame.Tap("Button_Return");
        TestGame.Tap("Container_Buttons/Button_Buy");
        TestGame.Wait(5);
        Assert.Same(TestGame.Shown<UIStoreSelect>(), TestGame.Top);
        Assert.True(LitFramework.InputSystem.InputControlManager.Instance.IsEnable);
    }

    [Fact]
    public void TheDrawRules()
    {
        TestGame.Start();
        OpenStore();
        // BaseWeightList holds one weight per level from 0 to 5, and CardsPool holds one card list
        // per level.
        var theme = Model.CurrentShowTheme();
        var pool = theme.CardsPool;
        var tries = Model.CurrentChooseTime;

        // Only the last level: the drawn card drops to 0 and the level refills by 25, up to 100.
        theme.BaseWeightList = new System.Collections.Generic.List<int> { 0, 0, 0, 0, 0, 100 };
        pool[5].ForEach(c => c.Weight = 0);
        pool[5][0].Weight = 80;
        pool[5][1].Weight = 50;
        // The other cards each gain 25, capped at 100: 80 → 100 or 50 → 75 for the card not drawn,
        // and 0 → 25 for the rest. Each level weight gains its add, here 1, 2, 4, 8, 10 and 10, so
        // level 5 goes 100 → 110.
        var card = Model.GetCard();
        Assert.Same(card, Model.choosedCardInfo);
        Assert.Equal(25, card.Weight);
        Assert.Equal(card == pool[5][0] ? 75 : 100, (card == pool[5][0] ? pool[5][1] : pool[5][0]).Weight);
        Assert.Equal(25, pool[5][2].Weight);
        Assert.Equal(new[] { 1, 2, 4, 8, 10, 110 }, theme.BaseWeightList);
        Assert.Equal(tries - 1, Model.CurrentChooseTime);

        // The secret level empties and, after SecretCardTriggerTimes (1) hits, stays off.
        theme.BaseWeightList = new System.Collections.Generic.List<int> { 100, 0, 0, 0, 0, 0 };
        // Unlike the last level, the secret level gets no add back after its hit.
        Assert.Equal(0, Model.GetCard().YangHuaConfig.Grade);
        Assert.Equal(0, theme.BaseWeightList[0]);
        Assert.Equal(1, Model.SecretLevelTriggerTime);

        // A top level (<= TopThresholdLevel 1) keeps its weight until the second hit shuts 0..1 off.
        theme.BaseWeightList = new System.Collections.Generic.List<int> { 0, 100, 0, 0, 0, 0 };
        Model.GetCard();
        // Level 1 keeps 100 and gains its add of 2, and the description shows the hit count out of
        // 2.
        Assert.Equal(102, theme.BaseWeightList[1]);
        Assert.Contains("1/2", TestGame.Text<UIStoreMain>("Text_Desc"));
        theme.BaseWeightList = new System.Collections.Generic.List<int> { 0, 100, 0, 0, 0, 0 };
        Model.GetCard();
        // The second hit zeroes both the weights and the adds of levels 0 and 1.
        Assert.Equal(new[] { 0, 0, 0, 0 }, theme.BaseWeightList.Take(2).Concat(theme.BaseWeightAddList.Take(2)));

        // A low level (up to LowThresholdLevel 4) empties and refills by its add.
        theme.BaseWeightList = new System.Collections.Generic.List<int> { 0, 0, 0, 100, 0, 0 };
        Model.GetCard();
        // The level drops to 0 and gains 8, giving 8.
        Assert.Equal(8, theme.BaseWeightList[3]);

        // A GotBuff card gives its try back, drawn or hinted.
        pool[5].ForEach(c => c.Weight = c.YangHuaConfig.GotBuff == 1 ? 100 : 0);
        theme.BaseWeightList = new System.Collections.Generic.List<int> { 0, 0, 0, 0, 0, 100 };
        tries = Model.CurrentChooseTime;
        // Here the weighted GotBuff card is 110, and drawing it leaves the try count unchanged.
        Assert.Equal(110, Model.GetCard().YangHuaConfig.ID);
        Assert.Equal(tries, Model.CurrentChooseTime);
        // Passing a card draws that card, as a hint does. A GotBuff card keeps the try, and an
        // ordinary one costs it.
        Model.GetCard(pool[5].First(c => c.YangHuaConfig.ID == 110));
        Assert.Equal(tries, Model.CurrentChooseTime);
        Model.GetCard(pool[5][0]);
        Assert.Equal(tries - 1, Model.CurrentChooseTime);

        // Each purchase adds ChanceAddNum tries, refills the hints and raises the price by 50.
        Model.TipsChangeLeft = 0;
        Assert.Equal(100, Model.CurrentBuyPrice());
        // Starting from tries − 1 after the last draw, one purchase of 2 gives tries + 1, and the
        // price goes 100, 150, 200.
        Model.AddTimes();
        Assert.Equal(tries + 1, Model.CurrentChooseTime);
        Assert.Equal(CommonData.Instance.DefaultTipsNum, Model.TipsChangeLeft);
        Assert.Equal(150, Model.CurrentBuyPrice());
        Model.AddTimes();
        Assert.Equal(200, Model.CurrentBuyPrice());
    }
}
