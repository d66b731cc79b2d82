/*
 * Controls one skill button in the battle UI: it shows the skill's level, localized name and icon
 * for a card, sends the skill's ID to UIBattleModel when clicked, and turns the button off when a
 * PlayUseSkillUIAni message arrives. The constructor caches child widgets with FindMember and then
 * registers handlers in OnInite. CloseExCom marks the slot free with _id -1 and drops the message
 * handler until SetExCom fills the slot again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitFramework;
using LitFramework.LitTool;

namespace Assets.Scripts.UI
{
    public class ExComSkill
    {
        public static string AssetsName = "Prefabs/UI/ExComItem/ExCom_Skill";

        /// <summary>
        /// Slot number; -1 marks a closed slot, and otherwise it sets the stagger delay of the
        /// round tweens.
        /// </summary>
        private int _id;

        private int _skillID;

        private Action _callBack;
        public RectTransform recTrans;
        private Button button_self;
        private Text text_Ji;
        private Text text_Level;
        private Text text_Name;
        public Button btnSelf
        {
            get
            {
                return this.button_self;
            }
        }
        
        public void OnInite()
        {
            // Registered on construction; CloseExCom unregisters it and SetExCom registers it
            // again for a closed slot.
            MsgManager.Instance.Register<SkillBattleMsg>(SkillBattleMsg.PlayUseSkillUIAni, OnUseSkill);
            button_self.onClick.AddListener(OnClickSkill);
        }

        public void SetExCom(int index, CardInfoModel cardInfoModel)
        {
            // _id starts at 0 on a new instance, so the first SetExCom does not add a second
            // registration beside the one from OnInite.
            if (_id == -1)
                MsgManager.Instance.Register<SkillBattleMsg>(SkillBattleMsg.PlayUseSkillUIAni, OnUseSkill);
            _id = index;
            _skillID = cardInfoModel.YangHuaConfig.SkillID;
            // A new battle gives back the button that a skill used in the last one turned off.
            button_self.enabled = true;
            text_Level.text = cardInfoModel.Level.ToString();
            // The same SkillID entry in SkillBaseConfigDict supplies both the localized name here
            // and the icon on the next line.
            text_Name.text = Configs.SkillBaseConfigDict[cardInfoModel.YangHuaConfig.SkillID].Name.GetLanguage();
            button_self.image.sprite = SpriteAtlasHelper.Instance.GetSprite(Configs.SkillBaseConfigDict[cardInfoModel.YangHuaConfig.SkillID].Icon, "battleui");
        }

        public void CloseExCom()
        {
            _id = -1;
            _callBack = null;
            MsgManager.Instance.UnRegister<SkillBattleMsg>(SkillBattleMsg.PlayUseSkillUIAni, OnUseSkill);
        }

        void OnClickSkill()
        {
            UIBattleModel.Instance.SelectSkill(_skillID);
        }



        /// <summary>
        /// Only for the leader round: re-enables the button and slides it up to local Y 106 with an
        /// overshoot ease; the delay is 0.2 s per slot, so slot 2 starts after 0.4 s, staggering
        /// the buttons.
        /// </summary>
        void OnEndShowRound(MsgArgs msgArgs)
        {
            RoundTP p = msgArgs.Get<RoundTP>(0);
            if (p == RoundTP.LeaderRound)
            {
                button_self.SetEnable(true);
                button_self.transform.DOLocalMoveY(106, 0.4f)
                .SetEase(Ease.OutBack)
                .SetAutoKill()
                .SetDelay(0.2f * _id);
            }
        }

        /// <summary>
        /// For any round other than the leader round, the button is disabled and slides down to
        /// local Y -100 with the same per-slot stagger, mirroring OnEndShowRound.
        /// </summary>
        void OnBeginShowRound(MsgArgs msgArgs)
        {
            RoundTP p = msgArgs.Get<RoundTP>(0);
            if (p != RoundTP.LeaderRound)
            {
                button_self.SetEnable(false);
                button_self.transform.DOLocalMoveY(-100, 0.4f)
                .SetEase(Ease.InBack)
                .SetAutoKill()
                .SetDelay(0.2f * _id);
            }
        }

        void OnUseSkill(MsgArgs msgArgs)
        {
            // Disables the Button component itself, which stops clicks until SetExCom turns it on
            // again.
            button_self.enabled = false;
        }
        public ExComSkill(RectTransform tans)
        {
            this.recTrans = tans;
            this.FindMember();
            this.OnInite();
        }

        public static ExComSkill CreateInstance()
        {
            RectTransform recTrans = UnityEngine.Object.Instantiate<GameObject>(RsLoadManager.Instance.Load<GameObject>(ExComSkill.AssetsName)).transform as RectTransform;
            return new ExComSkill(recTrans);
        }

        public void FindMember()
        {
            this.button_self = this.recTrans.GetComponent<Button>();
            RectTransform text_JiRectTransform = this.recTrans.Find("Text_Ji") as RectTransform;
            this.text_Ji = text_JiRectTransform.GetComponent<Text>();
            RectTransform text_LevelRectTransform = this.recTrans.Find("Text_Level") as RectTransform;
            this.text_Level = text_LevelRectTransform.GetComponent<Text>();
            RectTransform text_NameRectTransform = this.recTrans.Find("Text_Name") as RectTransform;
            this.text_Name = text_NameRectTransform.GetComponent<Text>();
        }
    }
}
