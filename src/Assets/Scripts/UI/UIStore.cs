/*
 * Runs three pop-up screens of the store flow on top of the BaseUI lifecycle: theme selection, the
 * card reveal result and a test screen. Each class registers its prefab path in RegistSystem and
 * sets its UI type from FindMember, which also binds widgets by path. The two store screens add
 * button listeners in OnEnabled, remove them in OnDisabled, reset their visuals in OnShow and undo
 * them in OnClose. The selection screen moves UIStoreModel.CurrentThemeIndex with arrows and a
 * looping scroll view, and its confirm button opens Canvas_StoreMain. The result screen starts on
 * the card back; a cover click picks a card from UIStoreModel, swaps in its image and chains
 * animations that end in DataModel.GotCard.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using LitFramework.HotFix;
using LitFramework;
using LitFramework.Singleton;
using System.Collections;
using Assets.Scripts.RuntimeScript.HotFixLogic.UI.Models;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Reveals one store card: OnShow shows the card back, OnClickOpen flips it and plays the
    /// reveal animations, and OnClickExit closes the screen before running the model's delayed
    /// function.
    /// </summary>
    public class UIStoreResult
        : BaseUI
    {
        /// <summary>
        /// Gets the Play trigger when the card opens and the Blank trigger on close.
        /// </summary>
        private Animator _animator;
        private RectTransform recTrans_Container_CoverFrameAnim;
        private Image image_bg;
        private Image image_coverframe;
        private Image image_left;
        private Image image_right;
        private CanvasGroup _canvasGroup;
        private Canvas _resultCardCavas;
        private Canvas _coverCanvas;
        private ParticleSystem _winSP;
        /// <summary>
        /// Set to true only when the r3 animation starts in OnClickOpen and reset in OnShow;
        /// OnClickExit uses it to decide whether the two side images stay enabled.
        /// </summary>
        private bool _boysShowed;
        /// <summary>
        /// Effect object spawned by OnPlayCardSp; this screen owns it and destroys it in OnClose.
        /// </summary>
        private GameObject _sp;
        private Image image_Title;
        private Image image_ResultCard;
        private RectTransform recTrans_Canvas_Cover;
        private Image image_Flipper;
        private Image image_image_Cover_mask;
        private Image image_Cover;
        private Text text_CoverDesc;
        private Text text_CoverDesc2;
        private RectTransform recTrans_Container_Skill;
        private Image image_SkillIcon;
        private Image image_Grade;
        private Text text_SkillName;
        private Text text_Desc;
        private Button button_Return;
        private Button button_Cover;
        private RectTransform recTrans_Container_SP;
        private Text text_Return;

        private Image[] image_CoverFrameAnimArray=new Image[6];

        /// <summary>
        /// Finds these nodes by name under RootTrans through UnityHelper, while FindMember uses
        /// fixed paths under RootAniTrans.
        /// </summary>
        public override void OnAwake()
        {
            this.recTrans_Container_CoverFrameAnim=UnityHelper.GetTheChildNodeComponetScripts<RectTransform>(this.RootTrans, "Image_CoverFrameAnim");
            this.image_bg=UnityHelper.GetTheChildNodeComponetScripts<Image>(this.RootTrans, "Image_Bg");
            this.image_coverframe=UnityHelper.GetTheChildNodeComponetScripts<Image>(this.RootTrans, "Image_CoverFrame");
            this.image_left=UnityHelper.GetTheChildNodeComponetScripts<Image>(this.RootTrans, "Image_Left");
            this.image_right=UnityHelper.GetTheChildNodeComponetScripts<Image>(this.RootTrans, "Image_Right");
            this._winSP=UnityHelper.GetTheChildNodeComponetScripts<ParticleSystem>(this.RootTrans, "vfx_win_firework");
            this._resultCardCavas=UnityHelper.GetTheChildNodeComponetScripts<Canvas>(this.RootTrans, "Image_ResultCard");
            this._coverCanvas=UnityHelper.GetTheChildNodeComponetScripts<Canvas>(this.RootTrans, "_Canvas_Cover");
            this._canvasGroup=UnityHelper.GetTheChildNodeComponetScripts<CanvasGroup>(this.RootTrans, "_Container_Skill");
            _animator=UnityHelper.GetTheChildNodeComponetScripts<Animator>(RootTrans, "Container_Anim");
            _animator.enabled=true;
            // text_Return is assigned in FindMember, so FindMember must already have run or this
            // dereferences null.
            text_Return.text=UIStoreModel.GOT;
        }

        public override void OnEnabled(bool replay)
        {
            // Every listener is removed again in OnDisabled, so enabling the screen again does not
            // stack duplicate handlers.
            this.button_Return.onClick.AddListener(this.OnClickExit);
            this.button_Cover.onClick.AddListener(this.OnClickOpen);

            // Paired with the UnRegister in OnDisabled, so PlayCardSp messages reach only an
            // enabled screen.
            Singleton<MsgManager>.Instance.Register<UIMsg>(UIMsg.PlayCardSp, this.OnPlayCardSp);
        }

        public override void OnDisabled(bool freeze)
        {
            this.button_Return.onClick.RemoveAllListeners();
            this.button_Cover.onClick.RemoveAllListeners();

            Singleton<MsgManager>.Instance.UnRegister<UIMsg>(UIMsg.PlayCardSp, this.OnPlayCardSp);
        }

        public override void OnShow(params object[] args)
        {
            // Starts the skill container fully transparent, and clears the flag so an earlier
            // reveal cannot affect OnClickExit.
            this._canvasGroup.alpha=0;
            this._boysShowed=false;

            // The two side images start mirrored, at x = 600 and x = -600, with the same y of
            // -167.
            this.image_left.rectTransform.anchoredPosition=new Vector2(600, -167);
            this.image_right.rectTransform.anchoredPosition=new Vector2(-600, -167);
            this.image_bg.gameObject.SetActive(true);
            this.image_coverframe.gameObject.SetActive(true);

            // The return button starts at zero scale and so is not visible when the screen opens.
            this.button_Return.transform.localScale=Vector3.zero;

            //卡片恢复为卡背
            this.image_ResultCard.sprite=Singleton<SpriteAtlasHelper>.Instance.GetSprite("shop_icon_choujiang1", "storeui");

            // The frame animation container stays hidden until OnClickOpen activates it.
            this.recTrans_Container_CoverFrameAnim.gameObject.SetActive(false);
        }

        public override void OnClose()
        {
            // Resets the animator so the next show does not start in the state the Play trigger
            // left.
            this._animator.SetTrigger("Blank");
            // Re-enables the cover button that OnClickOpen disabled, so the next showing can open
            // a card again.
            this.button_Cover.enabled=true;

            //卸载资源
            RsLoadManagerSystem.Destroy(this.image_ResultCard.sprite);
            // The lines below put back the cover state that OnClickOpen changed: the flip image
            // and cover texts return, the description and side images are hidden, and the title
            // goes back to half scale at (-6, 200).
            this.button_Return.transform.localScale=Vector3.zero;
            this.text_Return.transform.localScale=Vector3.zero;
            this.text_CoverDesc.enabled=this.text_CoverDesc2.enabled=true;
            this.text_Desc.enabled=false;
            this.image_Flipper.enabled=true;
            this.image_Title.transform.localScale=Vector3.one*0.5f;
            this.image_Title.rectTransform.anchoredPosition=new Vector2(-6, 200);
            this.image_left.enabled=this.image_right.enabled=false;
            // The cast to object compares plain references and skips Unity's overloaded null
            // check, so Destroy is called whenever a reference is held.
            if ((object)this._sp!=null)
                RsLoadManagerSystem.Destroy(this._sp);
            // Cleared so that a later close cannot destroy the same object a second time.
            this._sp=null;
        }

        void OnClickExit()
        {
            // The side images stay enabled only if the r3 branch of OnClickOpen ran.
            this.image_left.enabled=this.image_right.enabled=this._boysShowed;
            if (this._winSP.isPlaying)
            {
                this._winSP.Stop();
            }
            // The callback runs only after the close finishes, so UIStoreModel.ExecuteDelayFunc
            // runs once this screen is gone.
            Singleton<LitFramework.UIManager>.Instance.Close(this.AssetsName, false, true, false, delegate  
           {
               //处理是在关闭界面之后
               UIStoreModel.Instance.ExecuteDelayFunc();
            });
        }

        /// <summary>
        /// Flips the card, picks the card to show and starts the reveal animations; skill details,
        /// fireworks and GotCard come only for cards whose ThemeID is not 0.
        /// </summary>
        void OnClickOpen()
        {
            // Disabled first so that a second click cannot decrement CurrentChooseTime again or
            // restart the animations; OnClose enables it again.
            this.button_Cover.enabled=false;

            this.image_Flipper.enabled=false;
            this.text_CoverDesc.enabled=this.text_CoverDesc2.enabled=false;
            this.image_left.enabled=this.image_right.enabled=true;

            // The count is lowered only when the model already holds a chosen card; without one,
            // GetCard(null, true) supplies the card and the count stays as it is.
            if (UIStoreModel.Instance.choosedCardInfo!=null)
                UIStoreModel.Instance.CurrentChooseTime--;

            CardInfoModel cardModelInfo=UIStoreModel.Instance.choosedCardInfo??UIStoreModel.Instance.GetCard(null, true);
            // Replaces the card back set in OnShow with the card's FWImg sprite taken from
            // RsLoadManager.
            this.image_ResultCard.sprite=Singleton<RsLoadManager>.Instance.Get<Sprite>(cardModelInfo.YangHuaConfig.FWImg);
            this._animator.SetTrigger("Play");

            this.recTrans_Container_CoverFrameAnim.gameObject.SetActive(true);
            // For a ThemeID of 0 only the r2 animation plays: no skill details are shown, no
            // fireworks play, GotCard is not called and _boysShowed stays false.
            if (cardModelInfo.YangHuaConfig.ThemeID!=0)
            {
                //播放技能图标
                this.image_SkillIcon.sprite=Singleton<SpriteAtlasHelper>.Instance.GetSprite(Configs.SkillBaseConfigDict[cardModelInfo.YangHuaConfig.SkillID].Icon, "battleui");

                //播放技能等级框
                this.image_Grade.sprite=Singleton<SpriteAtlasHelper>.Instance.GetSprite($"shop_icon_lv{DataModel.MAX_GRADE-cardModelInfo.YangHuaConfig.Grade}");

                this.text_Desc.enabled=true;
                this.text_Desc.text=cardModelInfo.YangHuaConfig.Desc.GetLanguage();

                //播放技能名字
                this.text_SkillName.text=Configs.SkillBaseConfigDict[cardModelInfo.YangHuaConfig.SkillID].Name.GetLanguage();

                // Sets the order of the reveal: s1 runs first, its callback starts the fireworks
                // and r2, and r2's callback may start r3.
                AnimationManager.Restart(this.DotAnims, "s1", delegate  
               {
                //播放烟花动画，暂时用粒子。

                this._winSP.Play();

                //播放详情动画
                AnimationManager.Restart(this.DotAnims, "r2", delegate  
                   {
                       // Lower grades pass this check; with PlayAnimGrade 2, cards of grade 1 or 2
                       // play r3 and set _boysShowed, while grade 3 does not.
                       if (cardModelInfo.YangHuaConfig.Grade<=CommonData.Instance.PlayAnimGrade)
                       {
                           this._boysShowed=true;
                           AnimationManager.Restart(this.DotAnims, "r3");
                       }
                   });

                // Runs inside the s1 callback right after r2 is started, not after r2 finishes.
                ILRBaseModel.Singleton.Singleton<DataModel>.Instance.GotCard(cardModelInfo);
               });
            }
            else
            {
                AnimationManager.Restart(this.DotAnims, "r2");
            }
        }

        /// <summary>
        /// Handles the PlayCardSp message by spawning the chosen card's effect under the SP
        /// container; it reads choosedCardInfo directly, not the GetCard fallback used in
        /// OnClickOpen.
        /// </summary>
        void OnPlayCardSp(MsgArgs obj)
        {
            var list = UIStoreModel.Instance.choosedCardInfo.YangHuaConfig.Sp;

            if (list.Count > 0)
            {
                // Only the first entry of the Sp list is spawned; any further entries are ignored.
                this._sp=Singleton<RsLoadManager>.Instance.Get(list[0]);
                this._sp.transform.SetParent(this.recTrans_Container_SP);
                this._sp.transform.IdentityTransform();
            }
        }

        void SetUIType()
        {
            // Parallel show mode with a PopUp node; FindMember calls this before it binds any
            // widgets.
            this.CurrentUIType.uiNodeType=UINodeTypeEnum.PopUp;
            this.CurrentUIType.uiShowMode=UIShowModeEnum.Parallel;
            this.CurrentUIType.uiTransparent=UITransparentEnum.NoPenetratingMiddle;
            this.Flag=UIFlag.Normal;
            this.UseLowFrame=false;
        }

        public static int RegistSystem(string className)
        {
            // Links the prefab path to the given class name with the UI manager; the return value
            // is always 1.
            Singleton<LitFramework.UIManager>.Instance.RegistFunctionCallFun("Prefabs/UI/Canvas_StoreResult", className);
            return 1;
        }

        /// <summary>
        /// Every path below must exist and be a RectTransform, because a missing node gives null
        /// and the GetComponent call that follows throws.
        /// </summary>
        public override void FindMember()
        {
            SetUIType();
            RectTransform rect_Title=this.RootAniTrans.Find("Image_Title") as RectTransform;
this.image_Title=rect_Title.GetComponent<Image>();
            RectTransform rect_ResultCard=this.RootAniTrans.Find("Image_ResultCard") as RectTransform;
this.image_ResultCard=rect_ResultCard.GetComponent<Image>();
            this.recTrans_Canvas_Cover=this.RootAniTrans.Find("_Canvas_Cover") as RectTransform;
            RectTransform rect_Flipper=this.RootAniTrans.Find("_Canvas_Cover/GameObject_scale/Image_Flipper") as RectTransform;
this.image_Flipper=rect_Flipper.GetComponent<Image>();
            RectTransform rect_Cover_mask=this.RootAniTrans.Find("_Canvas_Cover/GameObject_scale/image_Cover_mask") as RectTransform;
this.image_image_Cover_mask=rect_Cover_mask.GetComponent<Image>();
            RectTransform rect_Cover=this.RootAniTrans.Find("_Canvas_Cover/GameObject_scale/image_Cover_mask/Image_Cover") as RectTransform;
this.image_Cover=rect_Cover.GetComponent<Image>();
            RectTransform rect_CoverDesc=this.RootAniTrans.Find("_Canvas_Cover/GameObject_scale/Text_CoverDesc") as RectTransform;
this.text_CoverDesc=rect_CoverDesc.GetComponent<Text>();
            RectTransform rect_CoverDesc2=this.RootAniTrans.Find("_Canvas_Cover/GameObject_scale/Text_CoverDesc2") as RectTransform;
this.text_CoverDesc2=rect_CoverDesc2.GetComponent<Text>();
            this.recTrans_Container_Skill=this.RootAniTrans.Find("_Container_Skill") as RectTransform;
            RectTransform rect_SkillIcon=this.RootAniTrans.Find("_Container_Skill/Image_SkillIcon") as RectTransform;
this.image_SkillIcon=rect_SkillIcon.GetComponent<Image>();
            // The grade image is the nested child "Image_Grade (1)", not the Image_Grade node
            // itself.
            RectTransform rect_Grade=this.RootAniTrans.Find("_Container_Skill/Image_Grade/Image_Grade (1)") as RectTransform;
this.image_Grade=rect_Grade.GetComponent<Image>();
            RectTransform rect_SkillName=this.RootAniTrans.Find("_Container_Skill/Text_SkillName") as RectTransform;
this.text_SkillName=rect_SkillName.GetComponent<Text>();
            RectTransform rect_Desc=this.RootAniTrans.Find("_Container_Skill/Text_Desc") as RectTransform;
this.text_Desc=rect_Desc.GetComponent<Text>();
            RectTransform rect_Return=this.RootAniTrans.Find("Button_Return") as RectTransform;
this.button_Return=rect_Return.GetComponent<Button>();
            RectTransform rect_ButtonCover=this.RootAniTrans.Find("Button_Cover") as RectTransform;
this.button_Cover=rect_ButtonCover.GetComponent<Button>();
            this.recTrans_Container_SP=this.RootAniTrans.Find("Canvas_Sp/_Container_SP") as RectTransform;
            RectTransform rect_TextReturn=this.RootAniTrans.Find("Text_Return") as RectTransform;
this.text_Return=rect_TextReturn.GetComponent<Text>();
            RectTransform[] recTrans_CoverFrameAnimArray=new RectTransform[6];
            for (int onint_i=0; onint_i<6; onint_i++)
                {
                    recTrans_CoverFrameAnimArray[onint_i]=this.RootAniTrans.Find("_Canvas_Cover/GameObject_scale/Image_CoverFrameAnim/Image_CoverFrameAnim ("+onint_i.ToString()+")") as RectTransform;
                }
        }
    }
    /// <summary>
    /// Lets the player scroll through store themes and confirm one: the arrows and the scroll view
    /// move UIStoreModel.CurrentThemeIndex, and the texts refresh each time scrolling ends.
    /// </summary>
    public class UIStoreSelect
        : BaseUI
    {
        private Image image_Select;
        private Image image_SelectPres;
        private Button button_Return;
        private Button button_Left;
        private Button button_Right;
        private Button button_Select;
        private Text text_Gradle_Lock;
        private Text text_Desc;
        private Text text_Dialog;
        private LoopHorizontalScrollRect loop_;

        public override void OnAwake()
        {
            // The scroll view uses this factory to create a new ExComStoreTheme for each cell it
            // builds.
            this.loop_.prefabSource.ExecuteTypeScript=delegate  
           {
               return new ExComStoreTheme();
           };
            // Sets an initial count here; OnShow sets it again because the theme list can change
            // between showings.
            this.loop_.totalCount=UIStoreModel.Instance.uiStoreThemeList.Count;

            // Subscribed once in OnAwake, so the description and saying refresh only when a scroll
            // stops.
            this.loop_.ScrollEndHandler+=this.OnScrollEnd;
        }

        public override void OnEnabled(bool replay)
        {
            this.button_Return.onClick.AddListener(this.OnClickExit);
            this.button_Right.onClick.AddListener(this.OnClickRight);
            this.button_Left.onClick.AddListener(this.OnClickLeft);
            this.button_Select.onClick.AddListener(this.OnClickConfirm);
        }

        public override void OnDisabled(bool freeze)
        {
            this.button_Return.onClick.RemoveAllListeners();
            this.button_Right.onClick.RemoveAllListeners();
            this.button_Left.onClick.RemoveAllListeners();
            this.button_Select.onClick.RemoveAllListeners();
        }


        public override void OnShow(params object[] args)
        {
            this.loop_.totalCount=UIStoreModel.Instance.uiStoreThemeList.Count;
            // Rebuilds the cells from index 0 before scrolling to the current theme, since OnClose
            // cleared them.
            this.loop_.RefillCells(0, false);

            // Scrolls to the index stored in the model, so the screen reopens on the theme shown
            // last.
            this.loop_.SrollToCell(UIStoreModel.Instance.CurrentThemeIndex, 1000);

            UpdateArrowStatus();
        }


        public override void OnClose()
        {
            this.loop_.ClearCells();
        }

        /// <summary>
        /// 更新箭头状态
        /// </summary>
        void UpdateArrowStatus()
        {
            // Hides the arrows at the ends and shows them again elsewhere, as OnClickLeft and
            // OnClickRight do.
            if (UIStoreModel.Instance.CurrentThemeIndex<=0)
            {
                // Clearing both Button.enabled and image.enabled stops clicks and also hides the
                // arrow graphic.
                button_Left.enabled=false;
                button_Left.image.enabled=false;
            }
            else
            {
                button_Left.enabled=true;
                button_Left.image.enabled=true;
            }
            // With 3 themes, index 2 is at least 2 and hides the right arrow; with an empty list
            // Count-1 is -1, so index 0 hides the right arrow as well.
            if (UIStoreModel.Instance.CurrentThemeIndex>=UIStoreModel.Instance.uiStoreThemeList.Count-1)
            {
                button_Right.enabled=false;
                button_Right.image.enabled=false;
            }
            else
            {
                button_Right.enabled=true;
                button_Right.image.enabled=true;
            }
        }

        /// <summary>
        /// Shows the lock text only for a locked theme, and the quality badge and select button
        /// only for an unlocked one; the description is always set.
        /// </summary>
        void UpdateThemeDesc()
        {
            var themeData=UIStoreModel.Instance.CurrentShowTheme();
            var isUnLocked=themeData.IsUnLocked;
            text_Gradle_Lock.enabled=!isUnLocked;
            image_Select.gameObject.SetActive(isUnLocked);
            if (isUnLocked)
                image_Select.sprite=Singleton<SpriteAtlasHelper>.Instance.GetSprite(themeData.StoreThemeConfig.Quality, "storeui");

            button_Select.SetEnable(isUnLocked);

            text_Desc.text=themeData.StoreThemeConfig.Description.GetLanguage();
        }

        void UpdateBossSaying()
        {
            var themeData=UIStoreModel.Instance.CurrentShowTheme();

            // Picks from the unlocked or the locked saying array depending on the theme's lock
            // state, passes it through RandomArray and then localises the result.
            text_Dialog.text=(themeData.IsUnLocked? themeData.StoreThemeConfig.SayingUnLock: themeData.StoreThemeConfig.SayingLocked).RandomArray().GetLanguage();
        }

        void OnClickExit()
        {
            // UIStoreModel.Uninstall runs in the close callback, after this screen has closed.
            Singleton<LitFramework.UIManager>.Instance.Close(this.AssetsName, false, true, false, delegate  
           {
               UIStoreModel.Instance.Uninstall();
            });
        }

        /// <summary>
        /// Does not check bounds itself; the index stays in range only because UpdateArrowStatus
        /// and this handler hide the left arrow at index 0.
        /// </summary>
        void OnClickLeft()
        {
            UIStoreModel.Instance.CurrentThemeIndex--;
            this.loop_.SrollToCell(UIStoreModel.Instance.CurrentThemeIndex, 1000);

            if (UIStoreModel.Instance.CurrentThemeIndex<=0)
            {
                button_Left.enabled=false;
                button_Left.image.enabled=false;
            }
            // After a step left there is always a theme to the right, so the right arrow is shown
            // without a check.
            button_Right.enabled=true;
            button_Right.image.enabled=true;
        }

        void OnClickRight()
        {
            // Relies on the right arrow being hidden at the last index to keep the index inside
            // the list.
            UIStoreModel.Instance.CurrentThemeIndex++;
            this.loop_.SrollToCell(UIStoreModel.Instance.CurrentThemeIndex, 1000);

            if (UIStoreModel.Instance.CurrentThemeIndex>=UIStoreModel.Instance.uiStoreThemeList.Count-1)
            {
                button_Right.enabled=false;
                button_Right.image.enabled=false;
            }
            // After a step right there is always a theme to the left, so the left arrow is shown
            // without a check.
            button_Left.enabled=true;
            button_Left.image.enabled=true;
        }

        void OnClickConfirm()
        {
            // Resets the model's data for the current theme before the main store screen opens.
            UIStoreModel.Instance.ResetCurrentThemeData();

            //进入下一个界面
            Singleton<LitFramework.UIManager>.Instance.Show("Prefabs/UI/Canvas_StoreMain");

        }

        /// <summary>
        /// Runs when the loop scroll view finishes scrolling, so both texts follow the theme that
        /// ends up at the current index.
        /// </summary>
        void OnScrollEnd()
        {
            UpdateThemeDesc();
            UpdateBossSaying();
        }

        void SetUIType()
        {
            this.CurrentUIType.uiNodeType=UINodeTypeEnum.PopUp;
            // Stack show mode with NoPenetratingBlank, where the result screen uses Parallel with
            // NoPenetratingMiddle.
            this.CurrentUIType.uiShowMode=UIShowModeEnum.Stack;
            this.CurrentUIType.uiTransparent=UITransparentEnum.NoPenetratingBlank;
            this.Flag=UIFlag.Normal;
            this.UseLowFrame=false;
        }

        public static int RegistSystem(string className)
        {
            // Links the selection prefab path to the class name; the return value is always 1.
            Singleton<LitFramework.UIManager>.Instance.RegistFunctionCallFun("Prefabs/UI/Canvas_StoreSelect", className);
            return 1;
        }

        /// <summary>
        /// Sets the UI type first, then binds widgets by fixed paths under RootAniTrans; a missing
        /// path gives null and the following GetComponent call throws.
        /// </summary>
        public override void FindMember()
        {
            SetUIType();
            RectTransform rect_Select=this.RootAniTrans.Find("Image_Select") as RectTransform;
this.image_Select=rect_Select.GetComponent<Image>();
            RectTransform rect_SelectPres=this.RootAniTrans.Find("Image_Select/Image_SelectPres") as RectTransform;
this.image_SelectPres=rect_SelectPres.GetComponent<Image>();
            RectTransform rect_Return=this.RootAniTrans.Find("Button_Return") as RectTransform;
this.button_Return=rect_Return.GetComponent<Button>();
            RectTransform rect_Left=this.RootAniTrans.Find("Button_Left") as RectTransform;
this.button_Left=rect_Left.GetComponent<Button>();
            RectTransform rect_Right=this.RootAniTrans.Find("Button_Right") as RectTransform;
this.button_Right=rect_Right.GetComponent<Button>();
            RectTransform rect_ButtonSelect=this.RootAniTrans.Find("Button_Select") as RectTransform;
this.button_Select=rect_ButtonSelect.GetComponent<Button>();
            RectTransform rect_Gradle_Lock=this.RootAniTrans.Find("Text_Gradle_Lock") as RectTransform;
this.text_Gradle_Lock=rect_Gradle_Lock.GetComponent<Text>();
            RectTransform rect_Desc=this.RootAniTrans.Find("Text_Desc") as RectTransform;
this.text_Desc=rect_Desc.GetComponent<Text>();
            RectTransform rect_Dialog=this.RootAniTrans.Find("Text_Dialog") as RectTransform;
this.text_Dialog=rect_Dialog.GetComponent<Text>();
            RectTransform rect_Loop=this.RootAniTrans.Find("Loop Horizontal Scroll Rect") as RectTransform;
this.loop_=rect_Loop.GetComponent<LoopHorizontalScrollRect>();
        }
    }
    /// <summary>
    /// Test screen that puts the same battleui icon into three images each time it is shown.
    /// </summary>
    public class UITest
        : BaseUI
    {

        public override void OnAwake()
        {

        }

        public override void OnShow(params object[] args)
        {

            // The three images are looked up by name under RootTrans on every show instead of
            // being stored in fields.
            var image_downloading = UnityHelper.GetTheChildNodeComponetScripts<Image>(RootTrans, "Image");
            var image_downloading1 = UnityHelper.GetTheChildNodeComponetScripts<Image>(RootTrans, "Image (1)");
            var image_downloading2 = UnityHelper.GetTheChildNodeComponetScripts<Image>(RootTrans, "Image (2)");
            image_downloading.sprite=Singleton<SpriteAtlasHelper>.Instance.GetSprite("gameplay-icon_bu", "battleui");
            image_downloading1.sprite=Singleton<SpriteAtlasHelper>.Instance.GetSprite("gameplay-icon_bu", "battleui");
            image_downloading2.sprite=Singleton<SpriteAtlasHelper>.Instance.GetSprite("gameplay-icon_bu", "battleui");
        }

        public override void OnClose()
        {
            //本界面关闭时调用
        }

        void OnClickExit()
        {
            // Closes with the same arguments the store screens use, but passes null as the
            // after-close callback.
            Singleton<LitFramework.UIManager>.Instance.Close(this.AssetsName, false, true, false, null);
        }

        void SetUIType()
        {
            this.CurrentUIType.uiNodeType=UINodeTypeEnum.PopUp;
            this.CurrentUIType.uiShowMode=UIShowModeEnum.Stack;
            // PopUp and Stack mode, as on the selection screen, but with NoPenetratingMiddle
            // transparency.
            this.CurrentUIType.uiTransparent=UITransparentEnum.NoPenetratingMiddle;
            this.Flag=UIFlag.Normal;
            this.UseLowFrame=false;
        }

        public static int RegistSystem(string className)
        {
            // Links the test prefab path to the class name; the return value is always 1.
            Singleton<LitFramework.UIManager>.Instance.RegistFunctionCallFun("Prefabs/UI/Canvas_Test", className);
            return 1;
        }

        public override void FindMember()
        {
            // Only sets the UI type; this screen binds no widgets here.
            SetUIType();
        }
    }
}
