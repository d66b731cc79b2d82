/*
 * Runs the help popup: while it is shown, game time is paused, touch input is frozen and the input
 * manager is disabled, and closing it restores all three. FindMember sets the popup's UI type and
 * finds the return button, which closes the panel and hands UIBattleModel's delayed animation to
 * UIManager.
 */
using DG.Tweening;
using GestureModel;
using LitFramework;
using LitFramework.HotFix;
using LitFramework.InputSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class UIHelp : BaseUI
    {
        private Button button_Return;
        public override void OnAwake()
        {
            button_Return.onClick.AddListener(OnClickExit);
        }

        public override void OnShow(params object[] args)
        {
            Time.timeScale = 0;

            TouchScreenManager.Instance.Freeze = true;
            // Input control is turned off here and turned back on in OnClose, with touch freeze
            // and time scale.
            LitFramework.Singleton.SingletonMono<InputControlManager>.Instance.IsEnable = false;
            DataModel.Instance.HadSeenHelp = true;
        }

        public override void OnClose()
        {
            // Time scale goes back to 1, not to whatever value it held before OnShow.
            Time.timeScale = 1;

            TouchScreenManager.Instance.Freeze = false;
            LitFramework.Singleton.SingletonMono<InputControlManager>.Instance.IsEnable = true;
        }

        void OnClickExit()
        {
            UIManager.Instance.Close(AssetsName, false, true, false, UIBattleModel.Instance.ExcuteDelayAnim);
        }

        void SetUIType()
        {
            CurrentUIType.uiNodeType = UINodeTypeEnum.PopUp;
            CurrentUIType.uiShowMode = UIShowModeEnum.Parallel;
            CurrentUIType.uiTransparent = UITransparentEnum.NoPenetratingMiddle;
            Flag = UIFlag.Normal;
            UseLowFrame = false;
        }



        public static int RegistSystem(string className)
        {
            // Maps the Canvas_Help prefab path to the given class name in UIManager; the return
            // value is always 1.
            UIManager.Instance.RegistFunctionCallFun("Prefabs/UI/Canvas_Help", className);
            return 1;
        }

        public override void FindMember()
        {
            SetUIType();
            RectTransform button_ReturnRectTransform = this.RootAniTrans.Find("Button_Return") as RectTransform;
            this.button_Return = button_ReturnRectTransform.GetComponent<Button>();
        }
    }
}
