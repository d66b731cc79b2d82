/*
 * Shows the coin-restore pop-up: restore level, stored coin against capacity, the speed at this
 * level and the next, and the upgrade cost. These values come from DataModel, CommonData and
 * Configs.RestoreCoinConfigDict, keyed by level. OnShow and every MainMenuUpdate message, which is
 * subscribed in OnEnabled and removed in OnDisabled, call OnUpdateCostInfo to rewrite those
 * fields. The collect buttons pass a count to UIMainModel.GetRestoredCoin, 1 for a plain collect
 * and 2 after a rewarded ad reports success, then close the pop-up. The upgrade button asks
 * UIMainModel to raise the level and then redraws.
 */
using LitFramework;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;
using Toggle = UnityEngine.UI.Toggle;
using TextMeshProUGUI = TMPro.TextMeshProUGUI;

namespace Assets.Scripts.UI
{
    public class UIRestoreCoin : LitFramework.HotFix.BaseUI
    {
        /// <summary>
        /// The Text_Normal, Text_Ad and Text_Upgrade label fields are bound in FindMember but not
        /// written by this class.
        /// </summary>
        Button button_Normal;
        Text text_Normal;
        Button button_AD;
        Text text_Ad;
        Button button_Upgrade;
        Text text_Upgrade;

        /// <summary>
        /// Fields under Canvas_Dynamic that OnUpdateCostInfo rewrites on each refresh.
        /// </summary>
        Text text_Level;
        Text text_Capacity;
        Text text_LastSpeed;
        Text text_NextSpeed;
        Text text_Cost;

        public override void OnAwake()
        {

        }

        public override void OnEnabled(bool replay)
        {
            button_AD.onClick.AddListener(OnClickAD);
            button_Normal.onClick.AddListener(OnClickGot);
            button_Upgrade.onClick.AddListener(OnClickUpgrade);
            // The same handler is also called directly from OnShow through its optional argument.
            MsgManager.Instance.Register<UIMsg>(UIMsg.MainMenuUpdate, OnUpdateCostInfo);
        }

        public override void OnDisabled(bool freeze)
        {
            button_AD.onClick.RemoveAllListeners();
            button_Normal.onClick.RemoveAllListeners();
            button_Upgrade.onClick.RemoveAllListeners();
            MsgManager.Instance.UnRegister<UIMsg>(UIMsg.MainMenuUpdate, OnUpdateCostInfo);
        }

        public override void OnShow(params object[] args)
        {
            OnUpdateCostInfo();
        }

        public override void OnClose()
        {
        }


        void OnUpdateCostInfo(MsgArgs msgArgs=null)
        {
            // The current level indexes RestoreCoinConfigDict directly, so each level reachable
            // here is expected to have an entry.
            var curUpgradeLevel = DataModel.Instance.RestoredLevel;
            var curData = Configs.RestoreCoinConfigDict[curUpgradeLevel];
            // Capacity reads stored over maximum; for example, 12 stored with a maximum of 50
            // gives 12/50.
            text_Capacity.text = string.Format("{0}/{1}", DataModel.Instance.RestoredCoin, CommonData.Instance.maxRestoreCapacity);
            text_Level.text = curUpgradeLevel.ToString();
            text_LastSpeed.text = Configs.RestoreCoinConfigDict[curUpgradeLevel].Speed.ToString();

            // When the entry count is not greater than the current level, the upgrade is treated
            // as unavailable: the button is disabled and the next-speed and cost fields show
            // dashes. With 5 entries, level 5 takes this branch and level 4 goes on.
            if (!(Configs.RestoreCoinConfigDict.Count > curUpgradeLevel))
            {
                button_Upgrade.SetEnable(false);
                text_NextSpeed.text = "--";
                text_Cost.text = "--";
                return;
            }

            // The next level's entry supplies the next speed.
            var nextData = Configs.RestoreCoinConfigDict[curUpgradeLevel + 1];
            text_NextSpeed.text = nextData.Speed.ToString();
            // The cost shown is the current level's Price, not the next entry's.
            text_Cost.text = curData.Price.ToString();

            // Upgrade unlocks only when battle progress is strictly greater than the current level's
            // condition. With a condition of 10, progress 10 keeps the button disabled and red,
            // and progress 11 enables it.
            if (DataModel.Instance.CurrentBattleProcess <= curData.Condition)
            {
                button_Upgrade.SetEnable(false);
                // The red and white colours are set in both branches because the fields keep their
                // last colour between refreshes.
                text_NextSpeed.color = text_Cost.color = Color.red;
            }
            else
            {
                button_Upgrade.SetEnable(true);
                text_NextSpeed.color = text_Cost.color = Color.white;
            }
        }



        void OnClickGot()
        {
            // Collects without an ad by passing 1 to GetRestoredCoin, then closes this pop-up by
            // its asset name.
            ILRBaseModel.Singleton.Singleton<UIMainModel>.Instance.GetRestoredCoin(1);
            UIManager.Instance.Close(AssetsName);
        }

        void OnClickAD()
        {
            // The reward callback is assigned with =, replacing any earlier handler, before the
            // video is requested. It credits 2 and closes only when the result flag is true; a
            // false result leaves the pop-up open and grants nothing.
            ADManager.Instance.RewardPlayEventHandler = e =>
            {
                if (e)
                {
                    ILRBaseModel.Singleton.Singleton<UIMainModel>.Instance.GetRestoredCoin(2);
                    UIManager.Instance.Close(AssetsName);
                }
            };

            ADManager.Instance.ShowRewardedVedio();
        }

        void OnClickUpgrade()
        {
            // The info is redrawn after the upgrade call for any returned code, so the level,
            // speeds and cost reflect the model's new state.
            var e = ILRBaseModel.Singleton.Singleton<UIMainModel>.Instance.UpgradeRestoredLevel();
            switch (e)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    break;
            }
            OnUpdateCostInfo();
        }

        /// <summary>
        /// Pop-up in parallel show mode with UseLowFrame on, unlike the stacked message and main
        /// menu screens.
        /// </summary>
        void SetUIType()
        {
            this.CurrentUIType.uiNodeType = UINodeTypeEnum.PopUp;
            this.CurrentUIType.uiShowMode = UIShowModeEnum.Parallel;
            this.CurrentUIType.uiTransparent = UITransparentEnum.NoPenetratingMiddle;
            this.Flag = UIFlag.Normal;
            this.UseLowFrame = true;
        }

        /// <summary>
        /// Remind此处请写这个类本身的类名（非命名空间）注意区分大小写
        /// </summary>
        public static int RegistSystem(string className)
        {
            UIManager.Instance.RegistFunctionCallFun("Prefabs/UI/Canvas_RestoreCoin", className);
            return 1;
        }

        public override void FindMember()
        {
            SetUIType();

            {
                RectTransform tmpObj = RootAniTrans.Find("Button_Normal") as RectTransform;
                button_Normal = tmpObj.GetComponent<Button>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Button_Normal/Text_Normal") as RectTransform;
                text_Normal = tmpObj.GetComponent<Text>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Button_AD") as RectTransform;
                button_AD = tmpObj.GetComponent<Button>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Button_AD/Text_Ad") as RectTransform;
                text_Ad = tmpObj.GetComponent<Text>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Button_Upgrade") as RectTransform;
                button_Upgrade = tmpObj.GetComponent<Button>();
            }

            {
                // Text_Upgrade is looked up directly under the root, not under Button_Upgrade like
                // the other button labels.
                RectTransform tmpObj = RootAniTrans.Find("Text_Upgrade") as RectTransform;
                text_Upgrade = tmpObj.GetComponent<Text>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Canvas_Dynamic/Text_Level") as RectTransform;
                text_Level = tmpObj.GetComponent<Text>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Canvas_Dynamic/Text_Capacity") as RectTransform;
                text_Capacity = tmpObj.GetComponent<Text>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Canvas_Dynamic/Text_LastSpeed") as RectTransform;
                text_LastSpeed = tmpObj.GetComponent<Text>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Canvas_Dynamic/Text_NextSpeed") as RectTransform;
                text_NextSpeed = tmpObj.GetComponent<Text>();
            }

            {
                RectTransform tmpObj = RootAniTrans.Find("Canvas_Dynamic/Text_Cost") as RectTransform;
                text_Cost = tmpObj.GetComponent<Text>();
            }
        }
    }

}
