/*
 * Shows a battle popup that lists every card the player owns in a recycling vertical list, with a
 * detail panel for the card at UIBattleModel's ChoosedCardIndex among the player's used cards.
 * FindMember binds the widgets, and OnAwake wires the return button and the cell factory.
 * OnEnabled and OnDisabled attach the popup to the shared UIBattleModel and to the CardChange
 * message, then detach it again. OnShow sizes and fills the list from the model and then draws the
 * detail panel; a CardChange message redraws both without resizing the list.
 */
using LitFramework;
using LitFramework.HotFix;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class UIBattleCardChange : BaseUI
    {
        #region 成员变量
        /// <summary>
        /// Cached UIBattleModel singleton, set in OnEnabled and cleared in OnDisabled, so it is
        /// null while the popup is disabled.
        /// </summary>
        private UIBattleModel _uiBattleModel;

        private Image image_ChoosedCard;
        private Image image_ChoosedCardNameBg;
        private Image image_Grade;
        private Button button_Return;
        private Text text_Line;
        private Text text_ChoosedName;
        private Text text_ChoosedDesc;
        private Text text_ChoosedForce;
        private Text text_ChoosedSkill;

        private LoopVerticalScrollRect loop_;

        #endregion

        #region 系统函数
        public override void OnAwake()
        {
            button_Return.onClick.AddListener(OnClickExit);
            // Every cell the list builds gets its own new ElementCard from this factory.
            loop_.prefabSource.ExecuteTypeScript = () => { return new ElementCard(); };
        }
        public override void OnEnabled(bool replay)
        {
            // Registered only while the popup is enabled, so a CardChange message refreshes both
            // the list and the detail panel and never reaches a closed popup.
            MsgManager.Instance.Register<UIMsg>(UIMsg.CardChange, OnUpdateCallBack);
            _uiBattleModel = UIBattleModel.Instance;
            // Lets the model reach this popup while it is enabled; OnDisabled sets it back to
            // null.
            _uiBattleModel.uiBattleCardChange = this;
        }
        public override void OnDisabled(bool freeze)
        {
            MsgManager.Instance.UnRegister<UIMsg>(UIMsg.CardChange, OnUpdateCallBack);
            _uiBattleModel.uiBattleCardChange = null;
            _uiBattleModel = null;
        }
        public override void OnShow(params object[] args)
        {
            // The list length comes from all cards the player owns, while UpdateSkillInfo reads
            // the used-card list, so the two views draw on different lists.
            List<CardInfoModel> allCards = UIBattleModel.Instance.PlayerAllHadCardsTotalInfoList();
            loop_.totalCount = allCards.Count;
            // RefillCells rebuilds the cells from the totalCount just set.
            loop_.RefillCells();

            UpdateSkillInfo();
        }
        public override void OnClose()
        {
            // Resets the selection to -1 on close; OnDisabled has already stopped CardChange, so
            // UpdateSkillInfo does not run again until an index is chosen.
            UIBattleModel.Instance.ChoosedCardIndex = -1;
            // Empties the list so the next OnShow refills it from the model rather than reusing
            // old cells.
            loop_.ClearCells();
        }
        #endregion
        #region 自定义函数
        private void UpdateSkillInfo()
        {
            // The chosen card is looked up by ChoosedCardIndex in GetCurrentPlayerUsedCard(true),
            // so the index must be within that list when this runs.
            CardInfoModel choose = UIBattleModel.Instance.GetCurrentPlayerUsedCard(true)[UIBattleModel.Instance.ChoosedCardIndex];
            image_ChoosedCard.sprite = RsLoadManager.Instance.Get<Sprite>(choose.YangHuaConfig.FWImg);
            // The sprite suffix is MAX_GRADE minus the card's Grade: a card whose Grade equals
            // MAX_GRADE uses suffix 0, and each grade lower raises the suffix by one; the grade
            // icon on the next line uses the same suffix.
            image_ChoosedCardNameBg.sprite = SpriteAtlasHelper.Instance.GetSprite($"ready__bg_yanse ({DataModel.MAX_GRADE - choose.YangHuaConfig.Grade})", "battleui");
            image_Grade.sprite = SpriteAtlasHelper.Instance.GetSprite($"shop_icon_lv{DataModel.MAX_GRADE - choose.YangHuaConfig.Grade}");
            text_ChoosedDesc.text = Formula.GetLanguage(choose.YangHuaConfig.Desc);
            // Force is wrapped in rich-text color and size tags, so the Text component needs rich
            // text enabled for the tags not to show as text.
            text_ChoosedForce.text = $"战力 <color=#CB442C><size=70>{choose.Force}</size></color>";
            // The skill description comes from the skill config keyed by the card's SkillID; a
            // SkillID missing from SkillBaseConfigDict throws.
            text_ChoosedSkill.text = Formula.GetLanguage(Configs.SkillBaseConfigDict[choose.YangHuaConfig.SkillID].Des);
            text_ChoosedName.text = Formula.GetLanguage(choose.YangHuaConfig.CardName);
        }
        private void OnClickExit()
        {
            UIManager.Instance.Close(AssetsName);
        }
        private void OnUpdateCallBack(MsgArgs obj)
        {
            // RefreshCells redraws the existing cells, and totalCount is not changed here, so a
            // change in the number of owned cards appears only after OnShow runs again.
            loop_.RefreshCells();
            UpdateSkillInfo();
        }
        private void SetUIType()
        {
            CurrentUIType.uiNodeType = UINodeTypeEnum.PopUp;
            CurrentUIType.uiShowMode = UIShowModeEnum.Stack;
            CurrentUIType.uiTransparent = UITransparentEnum.NoPenetratingMiddle;
            Flag = UIFlag.Normal;
            UseLowFrame = false;
        }
        #endregion
        #region 自动绑定与代码生成声明勿修改
        /// <summary>
        /// 反射全类名调用
        /// </summary>
        public static int RegistSystem(string className)
        {
            // Registers the prefab path under the given class name so UIManager can create this
            // popup by that name; the return value is always 1.
            UIManager.Instance.RegistFunctionCallFun(
                "Prefabs/UI/Battle/Canvas_BattleCardChange",
                className);
            return 1;
        }
        public override void FindMember()
        {
            // SetUIType runs first, so node type, show mode and transparency are set before any
            // widget is looked up.
            SetUIType();
            // Every lookup is relative to RootAniTrans and expects the named child to exist with
            // the named component on it.
            var recTrans_Image_ChoosedCard = RootAniTrans.Find("Image_ChoosedCard") as RectTransform;
            image_ChoosedCard = recTrans_Image_ChoosedCard.GetComponent<Image>();

            var recTrans_Image_ChoosedCardNameBg = RootAniTrans.Find("Image_ChoosedCardNameBg") as RectTransform;
            image_ChoosedCardNameBg = recTrans_Image_ChoosedCardNameBg.GetComponent<Image>();

            var recTrans_Image_Grade = RootAniTrans.Find("Image_Grade") as RectTransform;
            image_Grade = recTrans_Image_Grade.GetComponent<Image>();

            var recTrans_Button_Return = RootAniTrans.Find("Button_Return") as RectTransform;
            button_Return = recTrans_Button_Return.GetComponent<Button>();

            var recTrans_Text_Line = RootAniTrans.Find("Text_Line") as RectTransform;
            text_Line = recTrans_Text_Line.GetComponent<Text>();

            var recTrans_Text_ChoosedName = RootAniTrans.Find("Text_ChoosedName") as RectTransform;
            text_ChoosedName = recTrans_Text_ChoosedName.GetComponent<Text>();

            var recTrans_Text_ChoosedDesc = RootAniTrans.Find("Text_ChoosedDesc") as RectTransform;
            text_ChoosedDesc = recTrans_Text_ChoosedDesc.GetComponent<Text>();

            var recTrans_Text_ChoosedForce = RootAniTrans.Find("Text_ChoosedForce") as RectTransform;
            text_ChoosedForce = recTrans_Text_ChoosedForce.GetComponent<Text>();

            var recTrans_Text_ChoosedSkill = RootAniTrans.Find("Text_ChoosedSkill") as RectTransform;
            text_ChoosedSkill = recTrans_Text_ChoosedSkill.GetComponent<Text>();

            var recTrans_Loop_Vertical_Scroll_Rect = RootAniTrans.Find("Loop Vertical Scroll Rect") as RectTransform;
            // The child's name contains spaces, so this path must match it exactly.
            loop_ = recTrans_Loop_Vertical_Scroll_Rect.GetComponent<LoopVerticalScrollRect>();
        }
        #endregion

    }
}
