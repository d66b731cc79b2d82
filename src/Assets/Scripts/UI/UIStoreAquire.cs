/*
 * Shows a confirmation dialog whose text, buttons and callbacks are all read from the shared
 * UIStoreModel singleton at show time. OnShow switches on CommonType: LackGold hides the buy
 * button, while ExitComfirm and BuyConfirm show both buttons with different labels, and
 * CommonContent fills the description. The return and buy buttons close the dialog and then run
 * CommonNoHandler or CommonYesHandler, which is taken out of the model and cleared before it is
 * called.
 */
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
    public class UIStoreAquire : LitFramework.HotFix.BaseUI
    {
        /// <summary>
        /// Button label strings chosen per dialog type in OnShow.
        /// </summary>
        const string CONFIRM_OK = "好吧";
        const string CONFIRM_EXIT_NO = "我再想想";
        const string CONFIRM_EXIT_XIACI = "下次来";
        const string CONFIRM_BUY = "买!";

        Button button_Return;
        Text text_Return;
        Button button_Buy;
        Text text_Buy;
        Text text_Desc;

        public override void OnAwake()
        {

        }

        public override void OnEnabled(bool replay)
        {
            // Listeners are added on enable and cleared on disable, so reopening the dialog does
            // not stack duplicate handlers.
            button_Return.onClick.AddListener(OnClickExit);
            button_Buy.onClick.AddListener(OnClickBuy);
        }

        public override void OnDisabled(bool freeze)
        {
            button_Return.onClick.RemoveAllListeners();
            button_Buy.onClick.RemoveAllListeners();
        }

        public override void OnShow(params object[] args)
        {
            // A CommonType outside these three cases leaves the buttons and labels as the last
            // show set them, although the description is still updated.
            switch (ILRBaseModel.Singleton.Singleton<UIStoreModel>.Instance.CommonType)
            {
                case UIStoreModel.CommonContentType.LackGold:
                    // With the buy button hidden, only the return button and the model's no
                    // handler can be reached.
                    button_Buy.gameObject.SetActive(false);
                    text_Return.text = CONFIRM_OK;
                    break;
                case UIStoreModel.CommonContentType.ExitComfirm:
                    button_Buy.gameObject.SetActive(true);
                    text_Buy.text = CONFIRM_EXIT_XIACI;
                    text_Return.text = CONFIRM_EXIT_NO;
                    break;
                case UIStoreModel.CommonContentType.BuyConfirm:
                    button_Buy.gameObject.SetActive(true);
                    text_Buy.text = CONFIRM_BUY;
                    text_Return.text = CONFIRM_EXIT_NO;
                    break;
            }
            text_Desc.text = ILRBaseModel.Singleton.Singleton<UIStoreModel>.Instance.CommonContent;
        }

        public override void OnClose()
        {
        }


        /// <summary>
        /// The dialog closes and the no callback is cleared before it runs once, so a later dialog
        /// never reruns an earlier request's handler, and one that the callback opens stays open.
        /// </summary>
        void OnClickExit()
        {
            UIManager.Instance.Close(AssetsName);
            var noHandler = ILRBaseModel.Singleton.Singleton<UIStoreModel>.Instance.CommonNoHandler;
            ILRBaseModel.Singleton.Singleton<UIStoreModel>.Instance.CommonNoHandler = null;
            noHandler?.Invoke();
        }

        void OnClickBuy()
        {
            // Works the same way as OnClickExit, but for the yes handler: close, take the handler,
            // clear it, then invoke it.
            UIManager.Instance.Close(AssetsName);
            var yesHandler = ILRBaseModel.Singleton.Singleton<UIStoreModel>.Instance.CommonYesHandler;
            ILRBaseModel.Singleton.Singleton<UIStoreModel>.Instance.CommonYesHandler = null;
            yesHandler?.Invoke();
        }

        void SetUIType()
        {
            this.CurrentUIType.uiNodeType = UINodeTypeEnum.PopUp;
            this.CurrentUIType.uiShowMode = UIShowModeEnum.Parallel;
            this.CurrentUIType.uiTransparent = UITransparentEnum.NoPenetratingMiddle;
            this.Flag = UIFlag.Normal;
            this.UseLowFrame = false;
        }

        /// <summary>
        /// Remind此处请写这个类本身的类名（非命名空间）注意区分大小写
        /// </summary>
        public static int RegistSystem(string className)
        {
            UIManager.Instance.RegistFunctionCallFun("Prefabs/UI/Canvas_StoreAquire", className);
            return 1;
        }

        /// <summary>
        /// The buttons and their labels are found under Container_Buttons, while Text_Desc sits
        /// directly under the root.
        /// </summary>
        public override void FindMember()
        {
            SetUIType();

            {
                RectTransform tmpObj = RootAniTrans.Find("Container_Buttons/Button_Return") as RectTransform;
                button_Return = tmpObj.GetComponent<Button>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Container_Buttons/Button_Return/Text_Return") as RectTransform;
                text_Return = tmpObj.GetComponent<Text>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Container_Buttons/Button_Buy") as RectTransform;
                button_Buy = tmpObj.GetComponent<Button>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Container_Buttons/Button_Buy/Text_Buy") as RectTransform;
                text_Buy = tmpObj.GetComponent<Text>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Text_Desc") as RectTransform;
                text_Desc = tmpObj.GetComponent<Text>();
            }



        }
    }

}
