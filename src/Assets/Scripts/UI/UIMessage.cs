/*
 * Shows a pop-up message panel with a single return button, which closes the panel through
 * UIManager by its own asset name. FindMember binds that button under RootAniTrans and sets a
 * pop-up, stacked layout.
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

namespace Assets.Scripts.UI
{
    public class UIMessage : LitFramework.HotFix.BaseUI
    {
        Button button_Return;


        public override void OnAwake()
        {
            // The listener is attached once in OnAwake, not per enable, and OnShow and OnClose do
            // nothing, so the panel shows whatever its prefab contains.
            button_Return.onClick.AddListener(OnClickExit);
        }

        public override void OnShow(params object[] args)
        {
        }

        public override void OnClose()
        {
        }


        void OnClickExit()
        {
            // Closes this screen by its own AssetsName rather than a literal prefab path.
            UIManager.Instance.Close(AssetsName);
        }

        void SetUIType()
        {
            this.CurrentUIType.uiNodeType = UINodeTypeEnum.PopUp;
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
            // Links the message prefab path to className; the return value is always 1.
            UIManager.Instance.RegistFunctionCallFun("Prefabs/UI/Canvas_Message", className);
            return 1;
        }

        public override void FindMember()
        {
            SetUIType();

            {
                RectTransform tmpObj = RootAniTrans.Find("Button_Return") as RectTransform;
                button_Return = tmpObj.GetComponent<Button>();
            }
        }
    }

}
