/*
 * Drives the main menu screen, which shows physical points, gold, prestige and a restored coin
 * count, all read from DataModel.Instance. FindMember binds the buttons and text fields by their
 * child paths under RootAniTrans and sets the layout type. OnEnabled and OnDisabled attach and
 * detach the click handlers and a per-frame GameDriver callback. OnShow, GotRestoredCoin and
 * MainMenuUpdate messages refresh the counters. The store and battle buttons install their model
 * before showing its prefab, and the shared UIMainModel singleton gets a reference back to this
 * screen in OnAwake.
 */
using System.Collections;
using System.Collections.Generic;
using LitFramework;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;
using Toggle = UnityEngine.UI.Toggle;
using TextMeshProUGUI = TMPro.TextMeshProUGUI;
using Assets.Scripts.RuntimeScript.HotFixLogic.UI.Models;

namespace Assets.Scripts.UI
{
    public class UIMainMenu : LitFramework.HotFix.BaseUI
    {
        /// <summary>
        /// Shared model singleton; OnAwake stores this screen in its uiMainMenu field so the model
        /// can reach back to it, and CheckResotreFuncOpen asks it whether restoring is available.
        /// </summary>
        UIMainModel _uiModel;
        Button button_Store;
        Button button_StartBattle;
        Button button_Setting;

        Button button_Value1;
        Button button_Value2;
        Button button_Value3;
        /// <summary>
        /// Text fields under Canvas_TopLeftValues that show physical points, gold and prestige, in
        /// that order.
        /// </summary>
        Text text_Value1;
        Text text_Value2;
        Text text_Value3;

        Button button_RestoreCoin;
        /// <summary>
        /// Child label of the restore button; it shows DataModel.Instance.RestoredCoin and is
        /// written by both CheckResotreFuncOpen and OnUpdateTitleValue.
        /// </summary>
        Text text_Time;

        public override void OnAwake()
        {
            _uiModel = ILRBaseModel.Singleton.Singleton<UIMainModel>.Instance;
            _uiModel.uiMainMenu = this;
            // Flag is set to Fix here, while SetUIType, called from FindMember, sets it to Normal,
            // so the value that remains depends on which of the two runs last.
            this.Flag = UIFlag.Fix;
            MsgManager.Instance.Register<UIMsg>(UIMsg.MainMenuUpdate, OnUpdateTitleValue);
        }

        public override void OnEnabled(bool replay)
        {
            // Listeners are added here and cleared with RemoveAllListeners in OnDisabled, so each
            // enable and disable pair leaves one listener per button instead of stacking
            // duplicates.
            button_Store.onClick.AddListener(OnClickStore);
            button_Setting.onClick.AddListener(OnClickSetting);
            button_StartBattle.onClick.AddListener(OnClickStartBattle);
            button_RestoreCoin.onClick.AddListener(OnClickRestoreCoin);

            button_Value1.onClick.AddListener(OnClickValue1);
            button_Value2.onClick.AddListener(OnClickValue2);
            button_Value3.onClick.AddListener(OnClickValue3);
            // Subscribes to GameDriver's per-frame event; the matching -= in OnDisabled keeps the
            // handler from firing after the menu is disabled.
            LitFramework.Singleton.SingletonMono<GameDriver>.Instance.UpdateEventHandler += OnUpdateCalculateTime;
        }

        public override void OnDisabled(bool freeze)
        {
            LitFramework.Singleton.SingletonMono<GameDriver>.Instance.UpdateEventHandler -= OnUpdateCalculateTime;
            button_Store.onClick.RemoveAllListeners();
            button_Setting.onClick.RemoveAllListeners();
            button_StartBattle.onClick.RemoveAllListeners();
            button_RestoreCoin.onClick.RemoveAllListeners();

            button_Value1.onClick.RemoveAllListeners();
            button_Value2.onClick.RemoveAllListeners();
            button_Value3.onClick.RemoveAllListeners();
        }


        public override void OnShow(params object[] args)
        {
            // Restore-button visibility is checked first and then all counters are rewritten.
            // Because OnUpdateTitleValue also writes text_Time, the restore count is set even when
            // the button is hidden.
            CheckResotreFuncOpen();
            OnUpdateTitleValue();
        }

        public override void OnClose()
        {
        }

        /// <summary>
        /// Public refresh for callers outside this screen after restored coin changes; it repeats
        /// the same two steps as OnShow.
        /// </summary>
        public void GotRestoredCoin()
        {
            CheckResotreFuncOpen();
            OnUpdateTitleValue();
        }

        void CheckResotreFuncOpen()
        {
            // UIMainModel decides whether restoring is available. When it is, the button is shown
            // and its label gets the current restored coin count; otherwise the button is only
            // hidden.
            var isCanRestored = _uiModel.CheckRestoreFunc();
            if (isCanRestored)
            {
                button_RestoreCoin.gameObject.SetActive(true);
                text_Time.text = DataModel.Instance.RestoredCoin.ToString(); 
                return;
            }
            button_RestoreCoin.gameObject.SetActive(false);
        }

        /// <summary>
        /// The optional MsgArgs lets this method serve both as the MainMenuUpdate handler and as a
        /// direct call with no arguments.
        /// </summary>
        void OnUpdateTitleValue(MsgArgs msgArgs = null)
        {
            text_Value1.text = DataModel.Instance.PhysicalPoint.ToString();
            text_Value2.text = DataModel.Instance.Gold.ToString();
            text_Value3.text = DataModel.Instance.Prestige.ToString();

            text_Time.text = DataModel.Instance.RestoredCoin.ToString();
        }

        /// <summary>
        /// Attached to GameDriver's update event in OnEnabled, so it runs every frame while the
        /// menu is enabled.
        /// </summary>
        void OnUpdateCalculateTime()
        {

        }

        void OnClickStore()
        {
            // The model's Install runs before Show, so the model is set up before its screen
            // appears.
            ILRBaseModel.Singleton.Singleton<UIStoreModel>.Instance.Install();
            UIManager.Instance.Show("Prefabs/UI/Canvas_StoreSelect");
        }

        void OnClickStartBattle()
        {
            ILRBaseModel.Singleton.Singleton<UIBattleModel>.Instance.Install();
            UIManager.Instance.Show("Prefabs/UI/Battle/Canvas_BattlePrepare");
        }

        void OnClickSetting()
        {
        }

        void OnClickRestoreCoin()
        {
            UIManager.Instance.Show("Prefabs/UI/Canvas_RestoreCoin");
        }

        void OnClickValue1()
        {
        }

        void OnClickValue2()
        {
        }

        void OnClickValue3()
        {
        }

        /// <summary>
        /// Sets a fixed node with stack show mode and no click-through to middle layers, turns off
        /// UseLowFrame, and sets Flag to Normal.
        /// </summary>
        void SetUIType()
        {
            this.CurrentUIType.uiNodeType = UINodeTypeEnum.Fixed;
            this.CurrentUIType.uiShowMode = UIShowModeEnum.Stack;
            this.CurrentUIType.uiTransparent = UITransparentEnum.NoPenetratingMiddle;
            this.Flag = UIFlag.Normal;
            this.UseLowFrame = false;
        }

        /// <summary>
        /// Remind此处请写这个类本身的类名（非命名空间）注意区分大小写
        /// </summary>
        public static int RegistSystem(string className)
        {
            // Links the main menu prefab path to className in UIManager; the return value is
            // always 1.
            UIManager.Instance.RegistFunctionCallFun("Prefabs/UI/Canvas_MainMenu", className);
            return 1;
        }

        /// <summary>
        /// SetUIType runs first, and then each field is looked up by its child path. If a child is
        /// renamed or moved, Find returns null and the GetComponent call on it throws.
        /// </summary>
        public override void FindMember()
        {
            SetUIType();

            {
                RectTransform tmpObj = RootAniTrans.Find("Button_Store") as RectTransform;
                button_Store = tmpObj.GetComponent<Button>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Button_StartBattle") as RectTransform;
                button_StartBattle = tmpObj.GetComponent<Button>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Button_Setting") as RectTransform;
                button_Setting = tmpObj.GetComponent<Button>();
            }


            {
                RectTransform tmpObj = RootAniTrans.Find("Button_Value1") as RectTransform;
                button_Value1 = tmpObj.GetComponent<Button>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Button_Value2") as RectTransform;
                button_Value2 = tmpObj.GetComponent<Button>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Button_Value3") as RectTransform;
                button_Value3 = tmpObj.GetComponent<Button>();
            }



            {
                RectTransform tmpObj = RootAniTrans.Find("Canvas_TopLeftValues/Text_Value1") as RectTransform;
                text_Value1 = tmpObj.GetComponent<Text>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Canvas_TopLeftValues/Text_Value2") as RectTransform;
                text_Value2 = tmpObj.GetComponent<Text>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Canvas_TopLeftValues/Text_Value3") as RectTransform;
                text_Value3 = tmpObj.GetComponent<Text>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Canvas_TopLeftValues/Button_RestoreCoin") as RectTransform;
                button_RestoreCoin = tmpObj.GetComponent<Button>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Canvas_TopLeftValues/Button_RestoreCoin/Text_Time") as RectTransform;
                text_Time = tmpObj.GetComponent<Text>();
            }
        }

    }

}
