/*
 * Shows the pre-battle popup: three of the player's used cards, three enemy cards, the current bet
 * and its coin amount, and the level's theme condition, all read from UIBattleModel in OnShow.
 * FindMember binds the widgets and builds the six ElementCard slots from fixed child names;
 * OnAwake wires the four buttons once. UpdateRaiseBet turns the model's bet step into a coin
 * amount and stores it back in the model's result. Start and AD both close this popup and then
 * call StartBattle with different arguments, while Return uninstalls the battle model and closes
 * all UI.
 */
using LitFramework;
using LitFramework.HotFix;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class UIBattlePrepare : BaseUI
    { 
        #region 成员变量
        /// <summary>
        /// Cached model, valid only between OnEnabled and OnDisabled.
        /// </summary>
        private UIBattleModel _uiBattleModel;

        private Button button_Raise;
        private Text text_Raise;
        private Text text_BetNum;
        private Button button_Return;
        private Image image_Start;
        private Button button_Start;
        private Image image_AD;
        private Button button_AD;
        private Text text_OtherSide;
        private Text text_MySide;
        private Text text_Condition;

        #endregion

        #region 系统函数
        public override void OnAwake()
        {
            button_Return.onClick.AddListener(OnClickExit);
            button_AD.onClick.AddListener(OnClickAD);
            button_Start.onClick.AddListener(OnClickStart);
            button_Raise.onClick.AddListener(OnClickBet);
        }
        public override void OnEnabled(bool replay)
        {
            _uiBattleModel = UIBattleModel.Instance;
            _uiBattleModel.uiBattlePrepare = this;
        }
        public override void OnDisabled(bool freeze)
        {
            _uiBattleModel.uiBattlePrepare = null;
            _uiBattleModel = null;
        }
        public override void OnShow(params object[] args)
        {
            List<CardInfoModel> otherCards = _uiBattleModel.GetCurrentEnemeyCards();
            List<CardInfoModel> playerCards = _uiBattleModel.GetCurrentPlayerUsedCard(true);

            // Each slot gets its array position as index and side flag true for the player;
            // playerCards is indexed by slot, so it must hold at least three cards.
            for (int i = 0; i < element_Button_CardMyArray.Length; i++)
            {
                element_Button_CardMyArray[i].index = i;
                element_Button_CardMyArray[i].SetSide(true);
                element_Button_CardMyArray[i].SetElement(playerCards[i]);
                element_Button_CardMyArray[i].GotStatus();
            }
            // Same setup for the enemy row with side false; otherCards likewise needs at least
            // three entries.
            for (int i = 0; i < element_Button_CardArray.Length; i++)
            {
                element_Button_CardArray[i].index = i;
                element_Button_CardArray[i].SetSide(false);
                element_Button_CardArray[i].SetElement(otherCards[i]);
                element_Button_CardArray[i].GotStatus();
            }

            // Both the bet and the theme line read the model's current level info through
            // CurrentBattleLevelInfo(false).
            UpdateRaiseBet();
            UpdateSpecifyTheme();
        }

        private void UpdateSpecifyTheme()
        {
            // Theme IDs are keys into ThemeConfigDict; an ID missing from it throws.
            List<int> configThemes = _uiBattleModel.CurrentBattleLevelInfo(false).BattleLevelConfig.SpecifyThemeID;
            string themeStr = null;

            // Turned on first so a hide from an earlier show does not persist; only the empty case
            // below turns it off.
            text_Condition.enabled = true;
            if (configThemes.Count > 1)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < configThemes.Count; i++)
                {
                    sb.Append(Formula.GetLanguage(Configs.ThemeConfigDict[configThemes[i]].ThemeName));
                    // A separator follows every name and the last one is cut after the loop, e.g.
                    // themes A and B build "A、B、" and end as "A、B".
                    sb.Append("、");
                }
                sb.Remove(sb.Length - 1, 1);
                themeStr = sb.ToString();
            }
            else if (configThemes.Count == 1)
            {
                themeStr = Formula.GetLanguage(Configs.ThemeConfigDict[configThemes[0]].ThemeName);
            }
            else
            {
                // With no specified themes the condition line is hidden and its text is left as it
                // was.
                text_Condition.enabled = false;
                return;
            }


            // CONDITION is a format string whose {0} receives the joined theme names.
            text_Condition.text = string.Format(UIBattleModel.CONDITION, themeStr);
        }
        public override void OnClose()
        {
        }
        #endregion
        #region 自定义函数
        public void UpdateRaiseBet()
        {
            // The result's betNum indexes CommonData's BetNum table to get a multiplier, so betNum
            // must be within that table.
            int baseNum = CommonData.Instance.BetNum[_uiBattleModel.GetResult().betNum];
            // Coins are multiplier times the level's BaseBetCoin, e.g. a multiplier of 2 and
            // BaseBetCoin 100 give 200, shown as "+200" with "加注 X2".
            int result = baseNum * UIBattleModel.Instance.CurrentBattleLevelInfo(false).BattleLevelConfig.BaseBetCoin;
            // The amount is stored in the model's result before display, so after this call the
            // result holds the amount shown.
            _uiBattleModel.GetResult().Set(result);
            text_BetNum.text = $"+{result}";
            text_Raise.text = $"加注 X{baseNum}";
        }

        private void OnClickExit()
        {
            // The battle model is uninstalled before all UI is closed.
            UIBattleModel.Instance.Uninstall();
            LitFramework.UIManager.Instance.CloseAll(false);
        }
        private void OnClickAD()
        {
            LitFramework.UIManager.Instance.Close(AssetsName);
            // Closes this popup before starting the battle; unlike Start, it passes CommonData's
            // fakeMultiple as the argument.
            UIBattleModel.Instance.StartBattle(CommonData.Instance.fakeMultiple);
        }
        private void OnClickStart()
        {
            LitFramework.UIManager.Instance.Close(AssetsName);
            // Same as the AD path but with -1 as the argument.
            UIBattleModel.Instance.StartBattle(-1);
        }
        private void OnClickBet()
        {
            // Only asks the model to raise the bet; this method does not redraw the bet texts
            // itself.
            _uiBattleModel.RaiseBet();
        }
        private void SetUIType()
        {
            CurrentUIType.uiNodeType = LitFramework.UINodeTypeEnum.PopUp;
            CurrentUIType.uiShowMode = LitFramework.UIShowModeEnum.Stack;
            CurrentUIType.uiTransparent = LitFramework.UITransparentEnum.NoPenetratingMiddle;
            Flag = LitFramework.UIFlag.Normal;
            UseLowFrame = false;
        }

        #endregion
        #region 自动绑定与代码生成声明勿修改
        /// <summary>
        /// 精灵UI
        /// </summary>
        ElementCard[] element_Button_CardMyArray = new ElementCard[3];
        /// <summary>
        /// Enemy slots, built in FindMember from Container_OtherSide; the player row above comes
        /// from Container_MySide.
        /// </summary>
        ElementCard[] element_Button_CardArray = new ElementCard[3];

        /// <summary>
        /// 反射全类名调用
        /// </summary>
        public static int RegistSystem(string className)
        {
            UIManager.Instance.RegistFunctionCallFun(
                "Prefabs/UI/Battle/Canvas_BattlePrepare",
                className);
            return 1;
        }
        public override void FindMember()
        {
            SetUIType();
            var recTrans_Button_Raise = RootAniTrans.Find("Canvas_Bet/Button_Raise") as RectTransform;
            button_Raise = recTrans_Button_Raise.GetComponent<Button>();

            var recTrans_Text_Raise = RootAniTrans.Find("Canvas_Bet/Text_Raise") as RectTransform;
            text_Raise = recTrans_Text_Raise.GetComponent<Text>();

            var recTrans_Text_BetNum = RootAniTrans.Find("Canvas_Bet/Text_BetNum") as RectTransform;
            text_BetNum = recTrans_Text_BetNum.GetComponent<Text>();

            var recTrans_Button_Return = RootAniTrans.Find("Button_Return") as RectTransform;
            button_Return = recTrans_Button_Return.GetComponent<Button>();

            var recTrans_Button_Start = RootAniTrans.Find("Button_Start") as RectTransform;
            // The Start and AD buttons each yield both an Image and a Button from the same
            // transform.
            image_Start = recTrans_Button_Start.GetComponent<Image>();
            button_Start = recTrans_Button_Start.GetComponent<Button>();

            var recTrans_Button_AD = RootAniTrans.Find("Button_AD") as RectTransform;
            image_AD = recTrans_Button_AD.GetComponent<Image>();
            button_AD = recTrans_Button_AD.GetComponent<Button>();

            var recTrans_Text_OtherSide = RootAniTrans.Find("Text_OtherSide") as RectTransform;
            text_OtherSide = recTrans_Text_OtherSide.GetComponent<Text>();

            var recTrans_Text_MySide = RootAniTrans.Find("Text_MySide") as RectTransform;
            text_MySide = recTrans_Text_MySide.GetComponent<Text>();

            var recTrans_Text_Condition = RootAniTrans.Find("Text_Condition") as RectTransform;
            text_Condition = recTrans_Text_Condition.GetComponent<Text>();

            RectTransform[] child_recTrans_Container_MySide = new RectTransform[3];
            for (int i = 0; i < 3; i++)
            {
                // Child names run from "Button_CardMy (0)" to "(2)", so this order is the array
                // order OnShow assigns as each card's index.
                child_recTrans_Container_MySide[i] = RootAniTrans.Find("Container_MySide/Button_CardMy (" + i +")") as RectTransform;
            }
            for (int i = 0; i < 3; i++)
            {
                element_Button_CardMyArray[i] = new ElementCard(child_recTrans_Container_MySide[i]);
            }

            RectTransform[] child_recTrans_Container_OtherSide = new RectTransform[3];
            for (int i = 0; i < 3; i++)
            {
                // The enemy row uses the child names "Button_Card (0)" to "(2)" under
                // Container_OtherSide, in the same slot order.
                child_recTrans_Container_OtherSide[i] = RootAniTrans.Find("Container_OtherSide/Button_Card (" + i + ")") as RectTransform;
            }
            for (int i = 0; i < 3; i++)
            {
                element_Button_CardArray[i] = new ElementCard(child_recTrans_Container_OtherSide[i]);
            }
        }
        #endregion
    }
}
