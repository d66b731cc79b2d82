/*
 * Drives one card slot in a scrolling battle card list, built from a pooled prefab. FindMember
 * caches the child containers and widgets by path, and OnInit then wires the click handler, so
 * FindMember must run first. The slot shows one of four container layouts, chosen by UpdateInfo or
 * SetElement from the card at the element's index in UIBattleModel's list of all owned cards.
 * Clicks on the player's side either open the card change canvas for this index or, once a used
 * card has been chosen there, mark this card as its replacement.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using LitFramework;
using LitFramework.LitPool;

namespace Assets.Scripts.UI
{
    public class ElementCard : BaseScrollElement
    {
        /// <summary>
        /// Starts true; Dispose sets it false, so a reused element ignores clicks until
        /// SetSide(true) is called again.
        /// </summary>
        private bool _isMySide = true;
        private TextMeshProUGUI text_cardName;
        /// <summary>
        /// Set by SetElement, including to null, and cleared by Dispose.
        /// </summary>
        private CardInfoModel _storedCardInfo;
        public static string AssetsName = "Prefabs/UI/ExComItem/Element_Card";
        public RectTransform recTrans;
        internal Button button_self;
        internal Image image_EnemyBg;
        internal Image image_MyBg;
        private RectTransform recTrans_Container_Got;
        internal Image image_CardProfile;
        internal Text text_Force;
        private RectTransform recTrans_Container_NotGet;
        internal Text text_NotGet;
        private RectTransform recTrans_Container_Select;
        private RectTransform recTrans_Container_ToChoose;

        public ElementCard()
        { }

        public ElementCard(RectTransform tans)
        {
            linkedTrans = tans.transform;
            recTrans = tans;
        }

        public static ElementCard CreateInstance()
        {
            // The object comes from SpawnManager by prefab path rather than from a direct
            // instantiate; the constructor stores the same transform as both linkedTrans and
            // recTrans.
            RectTransform recTrans = SpawnManager.Instance.SpwanObject(ElementCard.AssetsName).transform as RectTransform;
            return new ElementCard(recTrans);
        }

        public override void OnInit()
        {
            text_cardName = UnityHelper.GetTheChildNodeComponetScripts<TextMeshProUGUI>(linkedTrans, "Text (TMP)_Name");
            // button_self is only assigned in FindMember, so calling OnInit before FindMember
            // throws a NullReferenceException here.
            button_self.onClick.AddListener(OnClickSelf);
        }

        void ResetStatus()
        {
            BlankStatus();
        }

        public void SetSide(bool isMySide)
        {
            _isMySide = isMySide;
            image_MyBg.enabled = isMySide;
            // Reads the enabled flag just set, so exactly one background is shown: true shows the
            // player background, false the enemy one.
            image_EnemyBg.enabled = !image_MyBg.enabled;
        }

        public void GotStatus()
        {
            recTrans_Container_Got.gameObject.SetActive(true);
            recTrans_Container_NotGet.gameObject.SetActive(false);
            recTrans_Container_Select.gameObject.SetActive(false);
            recTrans_Container_ToChoose.gameObject.SetActive(false);
        }

        public void NotGotStatus()
        {
            recTrans_Container_Got.gameObject.SetActive(false);
            recTrans_Container_NotGet.gameObject.SetActive(true);
            recTrans_Container_Select.gameObject.SetActive(false);
            recTrans_Container_ToChoose.gameObject.SetActive(false);
        }

        /// <summary>
        /// Unlike the other states, this keeps the got container visible and lays the select
        /// container over it; the select container's first two children then mark whether this card
        /// is the one being replaced.
        /// </summary>
        public void SelectStatus()
        {
            recTrans_Container_Got.gameObject.SetActive(true);
            recTrans_Container_NotGet.gameObject.SetActive(false);
            recTrans_Container_Select.gameObject.SetActive(true);
            recTrans_Container_ToChoose.gameObject.SetActive(false);

            // index must lie inside the owned-card list and ChoosedCardIndex inside the used-card
            // list, or the indexers throw; a ChoosedCardIndex of -1 is out of range, so this only
            // works after a used card has been chosen.
            CardInfoModel playerHadCard = UIBattleModel.Instance.PlayerAllHadCardsTotalInfoList()[index];
            // Example: if the used card at ChoosedCardIndex equals this owned card, child 1 is
            // shown and child 0 hidden; any other card shows child 0.
            if (UIBattleModel.Instance.GetCurrentPlayerUsedCard(true)[UIBattleModel.Instance.ChoosedCardIndex].Equals(playerHadCard))
            {
                recTrans_Container_Select.GetChild(0).gameObject.SetActive(false);
                recTrans_Container_Select.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                recTrans_Container_Select.GetChild(0).gameObject.SetActive(true);
                recTrans_Container_Select.GetChild(1).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows only the to-choose container; SetElement falls back to this state when given null.
        /// </summary>
        public void BlankStatus()
        {
            recTrans_Container_Got.gameObject.SetActive(false);
            recTrans_Container_NotGet.gameObject.SetActive(false);
            recTrans_Container_Select.gameObject.SetActive(false);
            recTrans_Container_ToChoose.gameObject.SetActive(true);
        }

        public void SetElement(CardInfoModel cardInfoModel)
        {
            _storedCardInfo = cardInfoModel;

            if (cardInfoModel != null)
            {
                // The card name is written into text_Force; no other value is set on it here.
                text_Force.text = cardInfoModel.YangHuaConfig.CardName.GetLanguage();
                image_CardProfile.sprite = SpriteAtlasHelper.Instance.GetSprite(cardInfoModel.YangHuaConfig.ProfileImg, "battleui");
            }
            else
            {
                BlankStatus();
            }
        }

        /// <summary>
        /// Two-step selection: the first click on a player card stores its index as
        /// ChoosedCardIndex and opens the change canvas; a later click, while that index is still
        /// set, picks this card as the replacement.
        /// </summary>
        void OnClickSelf()
        {
            if (!_isMySide) //敌人页面点击无功能
            {
                return;
            }

            if (UIBattleModel.Instance.ChoosedCardIndex > -1)//已选中卡牌
            {
                CardInfoModel playerHadCard = UIBattleModel.Instance.PlayerAllHadCardsTotalInfoList()[index];
                // A card already marked IsSelect is ignored, so the same card cannot be picked
                // twice.
                if (playerHadCard.IsSelect)
                {
                    return;
                }

                // The flag lives on the shared model, so UpdateInfo keeps showing this card as
                // selected when the element is redrawn.
                playerHadCard.IsSelect = true;
                SelectStatus();
                UIBattleModel.Instance.SelectChangeCard(index);
            }
            else
            {
                UIBattleModel.Instance.ChoosedCardIndex = index;
                UIManager.Instance.Show("Prefabs/UI/Battle/Canvas_BattleCardChange");
            }
        }

        public override void UpdateInfo(MsgArgs args)
        {
            // Redraws purely from the model by index, ignoring args and any card passed to
            // SetElement.
            CardInfoModel playerHadCard = UIBattleModel.Instance.PlayerAllHadCardsTotalInfoList()[index];
            text_Force.text = playerHadCard.YangHuaConfig.CardName.GetLanguage();
            image_CardProfile.sprite = SpriteAtlasHelper.Instance.GetSprite(playerHadCard.YangHuaConfig.ProfileImg, "battleui");
            if (playerHadCard.IsSelect)
            {
                SelectStatus();
            }
            else
            {
                GotStatus();
            }
        }

        public override void SetElement() { }

        /// <summary>
        /// Only resets fields; listeners and the spawned object are left as they are.
        /// </summary>
        public override void Dispose()
        {
            _isMySide = false;
            _storedCardInfo = null;
        }



        /// <summary>
        /// Each Find path is relative to this element's root; a missing child makes Find return
        /// null and the following GetComponent call throw.
        /// </summary>
        public override void FindMember()
        {
            recTrans = linkedTrans as RectTransform;
            button_self = this.recTrans.GetComponent<Button>();
            RectTransform image_EnemyBgRectTransform = this.recTrans.Find("Image_EnemyBg") as RectTransform;
            this.image_EnemyBg = image_EnemyBgRectTransform.GetComponent<Image>();
            RectTransform image_MyBgRectTransform = this.recTrans.Find("Image_MyBg") as RectTransform;
            this.image_MyBg = image_MyBgRectTransform.GetComponent<Image>();
            this.recTrans_Container_Got = this.recTrans.Find("_Container_Got") as RectTransform;
            RectTransform image_CardProfileRectTransform = this.recTrans.Find("_Container_Got/Image_CardProfile") as RectTransform;
            this.image_CardProfile = image_CardProfileRectTransform.GetComponent<Image>();
            RectTransform text_ForceRectTransform = this.recTrans.Find("_Container_Got/Text_Force") as RectTransform;
            this.text_Force = text_ForceRectTransform.GetComponent<Text>();
            this.recTrans_Container_NotGet = this.recTrans.Find("_Container_NotGet") as RectTransform;
            RectTransform text_NotGetRectTransform = this.recTrans.Find("_Container_NotGet/Text_NotGet") as RectTransform;
            this.text_NotGet = text_NotGetRectTransform.GetComponent<Text>();
            this.recTrans_Container_Select = this.recTrans.Find("_Container_Select") as RectTransform;
            this.recTrans_Container_ToChoose = this.recTrans.Find("_Container_ToChoose") as RectTransform;
        }
    }
}
