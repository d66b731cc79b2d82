/*
 * Draws one entry of the store's theme list from UIStoreModel.uiStoreThemeList at the element's
 * index. A locked theme shows only the lock panel with its unlock level. An unlocked one shows the
 * title, a version label, three card images from GetTop3Card and a grade badge taken from the top
 * card. The constructor runs FindMember and then OnInit, both reading children through SelfTrans,
 * so the parameterless constructor needs linkedTrans set before either runs.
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
    public class ExComStoreTheme : BaseScrollElement
    {
        public static string AssetsName = "Prefabs/UI/ExComItem/ExCom_StoreTheme";

        /// <summary>
        /// Version label format, filled with DataModel.GetChineseNum of the one-based theme number.
        /// </summary>
        private const string VERSION_DESC = "第 {0} 版";

        /// <summary>
        /// Unlock hint format; the level number goes in {0} and is colored by the rich-text color
        /// tag.
        /// </summary>
        private const string CONDITION_UNLOCK = "挑战<color=#FFB300>{0}</color>关成功后解锁";

        /// <summary>
        /// These five are looked up by child name through UnityHelper in OnInit, alongside the
        /// path-based fields from FindMember.
        /// </summary>
        private Image _imageCard1;
        private Image _imageCard2;
        private Image _imageCard3;
        private Image _imageTheme;
        private Text _textVersion;

        private int _id;
        private Action _callBack;
        public RectTransform recTrans;
        private RectTransform recTrans_Container_RealTheme;
        private Image image_NomalTitle;
        private Image image_Grade;
        private Text text_Version;
        private RectTransform recTrans_Image_Lock;
        private Image image_UnLockTitle;
        private Text text_UnlockDesc;

        public Transform SelfTrans
        {
            get { return recTrans ?? linkedTrans; }
        }

        public ExComStoreTheme()
        { }


        public void OnInite()
        {
            // A separate entry point used by the constructor; it only forwards to OnInit.
            this.OnInit();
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
        }

        public override void OnInit()
        {
            _imageCard1 = UnityHelper.GetTheChildNodeComponetScripts<Image>(SelfTrans, "Image_Card_0");
            _imageCard2 = UnityHelper.GetTheChildNodeComponetScripts<Image>(SelfTrans, "Image_Card_1");
            _imageCard3 = UnityHelper.GetTheChildNodeComponetScripts<Image>(SelfTrans, "Image_Card_2");
            _imageTheme = UnityHelper.GetTheChildNodeComponetScripts<Image>(SelfTrans, "Image_NomalTitle");
            _textVersion = UnityHelper.GetTheChildNodeComponetScripts<Text>(SelfTrans, "Text_Version");
        }
        #region Init And UpdateInfo

        public override void UpdateInfo(MsgArgs args)
        {
            _imageTheme.sprite = SpriteAtlasHelper.Instance.GetSprite(UIStoreModel.Instance.uiStoreThemeList[index].StoreThemeConfig.TheTitle, "storeui");
            _imageTheme.SetNativeSize();

            // IsUnLocked picks exactly one of the two panels: the real theme container when
            // unlocked, the lock image otherwise.
            recTrans_Container_RealTheme.gameObject.SetActive(UIStoreModel.Instance.uiStoreThemeList[index].IsUnLocked);
            recTrans_Image_Lock.gameObject.SetActive(!UIStoreModel.Instance.uiStoreThemeList[index].IsUnLocked);

            // index is zero-based, so the first theme is labeled with the number 1.
            _textVersion.text = string.Format(VERSION_DESC, DataModel.GetChineseNum(index + 1));
            if (!UIStoreModel.Instance.uiStoreThemeList[index].IsUnLocked)
            {
                // Only locked themes get the unlock text; the card images and grade keep their old
                // sprites, hidden with their container.
                text_UnlockDesc.text = string.Format(CONDITION_UNLOCK, UIStoreModel.Instance.uiStoreThemeList[index].StoreThemeConfig.UnlockLevel);
            }
            else
            {
                // GetTop3Card must return at least three entries, or the indexing below throws.
                CardInfoModel[] cardInfoModels = UIStoreModel.Instance.GetTop3Card(UIStoreModel.Instance.uiStoreThemeList[index]);
                _imageCard1.sprite = RsLoadManager.Instance.Get<Sprite>(cardInfoModels[0].YangHuaConfig.FWImg);
                _imageCard2.sprite = RsLoadManager.Instance.Get<Sprite>(cardInfoModels[1].YangHuaConfig.FWImg);
                _imageCard3.sprite = RsLoadManager.Instance.Get<Sprite>(cardInfoModels[2].YangHuaConfig.FWImg);
                // The badge name counts down from DataModel.MAX_GRADE: a top card whose Grade is
                // two less than MAX_GRADE gives shop_icon_lv2. This GetSprite call passes no atlas
                // name.
                image_Grade.sprite = SpriteAtlasHelper.Instance.GetSprite(string.Format("shop_icon_lv{0}", DataModel.MAX_GRADE - cardInfoModels[0].YangHuaConfig.Grade));
            }
        }

        public override void SetElement()
        {
        }

        public override void Dispose()
        {
        }
        #endregion

        public ExComStoreTheme(RectTransform tans)
        {
            this.recTrans = tans;
            this.FindMember();
            this.OnInite();
        }

        public static ExComStoreTheme CreateInstance()
        {
            RectTransform recTrans = UnityEngine.Object.Instantiate<GameObject>(RsLoadManager.Instance.Load<GameObject>(ExComStoreTheme.AssetsName)).transform as RectTransform;
            return new ExComStoreTheme(recTrans);
        }

        /// <summary>
        /// Paths are resolved from SelfTrans, so lookup works both for constructor-built instances
        /// and for base-element instances; a missing child makes GetComponent throw on the null
        /// result.
        /// </summary>
        public override void FindMember()
        {
            this.recTrans_Container_RealTheme = this.SelfTrans.Find("_Container_RealTheme") as RectTransform;
            RectTransform image_NomalTitleRectTransform = this.SelfTrans.Find("_Container_RealTheme/Image_NomalTitle") as RectTransform;
            this.image_NomalTitle = image_NomalTitleRectTransform.GetComponent<Image>();
            RectTransform image_GradeRectTransform = this.SelfTrans.Find("_Container_RealTheme/Image_Grade") as RectTransform;
            this.image_Grade = image_GradeRectTransform.GetComponent<Image>();
            RectTransform text_VersionRectTransform = this.SelfTrans.Find("_Container_RealTheme/Text_Version") as RectTransform;
            this.text_Version = text_VersionRectTransform.GetComponent<Text>();
            this.recTrans_Image_Lock = this.SelfTrans.Find("_Image_Lock") as RectTransform;
            RectTransform image_UnLockTitleRectTransform = this.SelfTrans.Find("_Image_Lock/Image_UnLockTitle") as RectTransform;
            this.image_UnLockTitle = image_UnLockTitleRectTransform.GetComponent<Image>();
            RectTransform text_UnlockDescRectTransform = this.SelfTrans.Find("_Image_Lock/Text_UnlockDesc") as RectTransform;
            this.text_UnlockDesc = text_UnlockDescRectTransform.GetComponent<Text>();
        }
    }
}
