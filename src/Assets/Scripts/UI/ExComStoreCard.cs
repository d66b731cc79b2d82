/*
 * Controls one face-down card on the store's draw screen. A card can show a tips overlay naming a
 * card. A click on a closed card, while UIStoreModel still has draws left, stores the tips card as
 * the chosen card, leaves a handler on the model and opens the store result canvas; that handler
 * later flips this card face up with the drawn card and an effect object. DoRotate and
 * ChangeCardCover swap the face between the card's front image and a random back image, either at
 * once or with a scale flip tween, while the opened and tips flags record the current face and
 * overlay.
 */
using Assets.Scripts.RuntimeScript.HotFixLogic.UI.Models;
using DG.Tweening;
using LitFramework;
using LitFramework.LitTool;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class ExComStoreCard : BaseScrollElement
    {
        public static string AssetsName = "Prefabs/UI/ExComItem/ExCom_StoreCard";

        /// <summary>
        /// Prefix of the back-face sprite names; ChangeCardCover appends a random number to pick
        /// one.
        /// </summary>
        private const string BACKWARD_IMG_NAME = "shop_icon_choujiang";

        private int _id;
        private Action _callBack;
        public RectTransform recTrans;
        private Image image_self;
        private Button button_self;
        private Image image_Content;
        private Button button_Tips;
        private Text text_Main;
        public bool opened { get; set; }
        public bool tips { get; set; }

        public Transform SelfTrans
        {
            // recTrans is set when the card is built through the constructor with a transform;
            // otherwise linkedTrans from the base element is used.
            get { return recTrans ?? linkedTrans; }
        }

        #region Init And UpdateInfo
        public void OnInite()
        {
            button_self.onClick.AddListener(OnClickOpen);
            button_Tips.onClick.AddListener(OnClickShowTipsInfo);
        }

        public void SetExCom(int aID, Action aCallBack = null)
        {
            _id = aID;
            _callBack = aCallBack;
        }

        public void CloseExCom()
        {
            _id = -1;
            _callBack = null;

            // Only the card button's listeners are removed here; SetElement adds both listeners
            // again through OnInite.
            button_self.onClick.RemoveAllListeners();
        }

        public override void UpdateInfo(MsgArgs args)
        {
            
        }

        public override void SetElement()
        {
            this.OnInite();
        }

        public override void Dispose()
        {
            this.CloseExCom();
        }
        #endregion

        #region Touch Functions
        void OnClickOpen()
        {
            // Example: with CurrentChooseTime at 0, or on a card already opened, the click does
            // nothing.
            if (!opened && UIStoreModel.Instance.CurrentChooseTime > 0)
            {
                // TipsCardModel is null unless ShowTips ran after the last HideTips or DoRotate,
                // so the chosen card stored here may be null.
                UIStoreModel.Instance.choosedCardInfo = this.TipsCardModel;
                // The handler runs later with the drawn card e: it flips this card face up at
                // once, attaching the mask effect object, then calls the model's check-over
                // handler if one is set.
                UIStoreModel.Instance.DelayCallStoreMainHandler = delegate (CardInfoModel e)
                {
                    DoRotate(true, true, e, RsLoadManager.Instance.Get("Prefabs/Effect/vfx_UI_mask"));
                    UIStoreModel.Instance.StoreMainCheckOverHandler?.Invoke();
                };
                UIManager.Instance.Show("Prefabs/UI/Canvas_StoreResult");
            }
        }

        void OnClickShowTipsInfo()
        {

        }
        #endregion


        #region Tips functions
        public CardInfoModel TipsCardModel { get; set; }

        public void ShowTips(CardInfoModel cardInfoModel)
        {
            this.TipsCardModel = cardInfoModel;
            button_Tips.gameObject.SetActive(true);
            text_Main.enabled = true;
            text_Main.text = cardInfoModel.YangHuaConfig.CardName.GetLanguage();
            // The tips overlay uses one fixed back sprite rather than a random one.
            image_Content.sprite = SpriteAtlasHelper.Instance.GetSprite("shop_icon_choujiang5", "storeui");
            tips = true;
        }

        public void HideTips()
        {
            button_Tips.gameObject.SetActive(false);
            text_Main.enabled = false;
            TipsCardModel = null;
            tips = false;
        }
        #endregion

        #region Rotate Functions

        public void DoRotate(bool toForward, bool immediate = true, CardInfoModel cardInfoModel = null, GameObject sp = null)
        {
            // opened follows the target face; HideTips also clears TipsCardModel, so any flip
            // removes the tips overlay.
            opened = toForward;
            tips = false;
            HideTips();

            if (immediate)
            {
                ChangeCardCover(toForward, cardInfoModel, sp);
            }
            else
            {
                // The flip squeezes the button to zero width, swaps the face at the midpoint, then
                // widens it back, each half taking CardFlipTime; this path passes no effect
                // object.
                button_self.transform.DOScaleX(0, CommonData.Instance.CardFlipTime).SetEase(Ease.InOutQuint).OnComplete(delegate
                {
                    ChangeCardCover(toForward, cardInfoModel);
                    button_self.transform.DOScaleX(1, CommonData.Instance.CardFlipTime).SetEase(Ease.InOutQuint);
                });
            }
        }

        public void ResetCard()
        {
            DoRotate(false);
        }

        void ChangeCardCover(bool toForward, CardInfoModel cardInfoModel = null, GameObject sp = null)
        {
            // The front image is used only when turning forward with a card; otherwise a back
            // image named BACKWARD_IMG_NAME plus RandomNumber(1, 5), such as shop_icon_choujiang3,
            // comes from the storeui atlas.
            image_Content.sprite = toForward && cardInfoModel != null ? RsLoadManager.Instance.Get<Sprite>(cardInfoModel.YangHuaConfig.FWImg)
                : SpriteAtlasHelper.Instance.GetSprite(BACKWARD_IMG_NAME + RandomHelper.RandomNumber(1, 5).ToString(), "storeui");
           if(sp!=null)
            {
                // The effect is parented to this card, reset to the local origin, shown at half
                // scale and destroyed after a delay of 2.
                sp.transform.SetParent(SelfTrans);
                sp.transform.IdentityTransform();
                sp.transform.localScale = Vector3.one * 0.5f;
                LitTool.DelayPlayFunction(2, delegate
                {
                    RsLoadManagerSystem.Destroy(sp);
                }, true, true);
            }
        }
        #endregion

        public ExComStoreCard(RectTransform tans)
        {
            this.recTrans = tans;
            this.FindMember();
            this.OnInite();
        }

        public static ExComStoreCard CreateInstance()
        {
            RectTransform recTrans = UnityEngine.Object.Instantiate<GameObject>(RsLoadManager.Instance.Load<GameObject>(ExComStoreCard.AssetsName)).transform as RectTransform;
            return new ExComStoreCard(recTrans);
        }

        public void FindMember()
        {
            this.image_self = this.recTrans.GetComponent<Image>();
            this.button_self = this.recTrans.GetComponent<Button>();
            RectTransform image_ContentRectTransform = this.recTrans.Find("Image_Content") as RectTransform;
            this.image_Content = image_ContentRectTransform.GetComponent<Image>();
            RectTransform button_TipsRectTransform = this.recTrans.Find("Button_Tips") as RectTransform;
            this.button_Tips = button_TipsRectTransform.GetComponent<Button>();
            RectTransform text_MainTextRectTransform = this.recTrans.Find("Text_MainText") as RectTransform;
            this.text_Main = text_MainTextRectTransform.GetComponent<Text>();
        }
    }
}
