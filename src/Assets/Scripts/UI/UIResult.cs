/*
 * Shows the end-of-battle popup. It compares the model's MyScore and EnemeyScore to pick the win,
 * loss or tie panel, fills the shared bet and reward panel, and plays a firework effect on a win.
 * OnAwake caches the flag images, four bet sprites and the particle system. OnEnabled attaches the
 * popup to UIBattleModel and adds the button listeners, and OnDisabled removes them again. The
 * exit buttons uninstall the battle and game managers and close all UI; the tie retry restarts the
 * current battle behind a fade, and the fail AD button exits only after a rewarded video reports
 * success.
 */
using DG.Tweening;
using LitFramework;
using LitFramework.HotFix;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class UIResult : BaseUI 
    {
        #region 成员变量
        private UIBattleModel _uiBattleModel;
        /// <summary>
        /// Firework particle system, started in OnShow only on a win and stopped in OnClickExit if
        /// still playing.
        /// </summary>
        private ParticleSystem _winSP;

        private RectTransform recTrans_Container_Success;
        private Button button_SuccessConfirm;
        private Text text_Confirm;

        private RectTransform recTrans_Container_Fail;
        private Button button_FailAD;
        private Text text_Fail;
        private Button button_FailConfirm;

        private RectTransform recTrans_Container_Tie;
        private Button button_TieExit;
        private Button button_TieAgain;

        private RectTransform recTrans_Container_Common;
        private Text text_Bet;
        private Text text_Reward;

        /// <summary>
        /// Three bet flag images; OnShow shows flag i only when i is less than the result's betNum.
        /// </summary>
        private Image[] _flagsImageArr = new Image[3];
        Sprite[] _betImageArr = new Sprite[4];
        #endregion

        #region 系统函数
        public override void OnAwake()
        {
            // Found by name under RootTrans once in OnAwake, unlike the widgets FindMember binds
            // from RootAniTrans.
            _flagsImageArr[0] = RootTrans.GetTheChildNodeComponetScripts<Image>("Image_Flag (0)");
            _flagsImageArr[1] = RootTrans.GetTheChildNodeComponetScripts<Image>("Image_Flag (1)");
            _flagsImageArr[2] = RootTrans.GetTheChildNodeComponetScripts<Image>("Image_Flag (2)");

            // The four bet sprites are fetched once from the "battleui" atlas and kept for the
            // popup's lifetime.
            _betImageArr[0] = SpriteAtlasHelper.Instance.GetSprite("gameplay_icon_weniz_weijiazhu", "battleui");
            _betImageArr[1] = SpriteAtlasHelper.Instance.GetSprite("gameplay_icon_weniz_putongjiazhu", "battleui");
            _betImageArr[2] = SpriteAtlasHelper.Instance.GetSprite("gameplay_icon_weniz_gaojijiazhu", "battleui"); 
            _betImageArr[3] = SpriteAtlasHelper.Instance.GetSprite("gameplay_icon_weniz_chaojijiazhu", "battleui");

            _winSP = RootTrans.GetTheChildNodeComponetScripts<ParticleSystem>("vfx_win_firework");
        }
        public override void OnEnabled(bool replay)
        {
            _uiBattleModel = UIBattleModel.Instance;
            _uiBattleModel.uiBattleResult = this;

            // Listeners are added on every enable and all removed on disable, so re-enabling the
            // popup does not stack duplicate handlers.
            button_SuccessConfirm.onClick.AddListener(OnClickExit);
            button_FailConfirm.onClick.AddListener(OnClickExit);

            button_FailAD.onClick.AddListener(OnClickADExit);
            button_TieExit.onClick.AddListener(OnClickExit);
            button_TieAgain.onClick.AddListener(OnClickAgain);
        }
        public override void OnDisabled(bool freeze)
        {
            _uiBattleModel.uiBattleResult = null;
            _uiBattleModel = null;

            // RemoveAllListeners drops every runtime listener on these buttons, including any
            // added outside this class.
            button_SuccessConfirm.onClick.RemoveAllListeners();
            button_FailConfirm.onClick.RemoveAllListeners();

            button_FailAD.onClick.RemoveAllListeners();
            button_TieExit.onClick.RemoveAllListeners();
            button_TieAgain.onClick.RemoveAllListeners();
        }
        public override void OnShow(params object[] args)
        {
            ResultInfo result = _uiBattleModel.GetResult();
            int myScore = _uiBattleModel.MyScore;
            int enemeyScore = _uiBattleModel.EnemeyScore;

            // A strictly higher score is a win, an equal score a tie, anything else a loss; the
            // common bet and reward panel shows on win and loss but is hidden on a tie.
            if (myScore > enemeyScore)
            {
                recTrans_Container_Success.gameObject.SetActive(true);
                recTrans_Container_Fail.gameObject.SetActive(false);

                recTrans_Container_Common.gameObject.SetActive(true);
                recTrans_Container_Tie.gameObject.SetActive(false);
            }
            else if (myScore == enemeyScore)
            {
                recTrans_Container_Success.gameObject.SetActive(false);
                recTrans_Container_Fail.gameObject.SetActive(false);

                recTrans_Container_Common.gameObject.SetActive(false);
                recTrans_Container_Tie.gameObject.SetActive(true);
            }
            else
            {
                recTrans_Container_Success.gameObject.SetActive(false);
                recTrans_Container_Fail.gameObject.SetActive(true);

                recTrans_Container_Common.gameObject.SetActive(true);
                recTrans_Container_Tie.gameObject.SetActive(false);
            }

            // The reward is set to 50 in the shared result and added to DataModel's Prestige each
            // time OnShow runs, so showing the popup again adds it again.
            result.gotResult = 50;
            DataModel.Instance.Prestige += result.gotResult;
            // Positive rewards get a leading "+"; zero and negative values print as they are,
            // negatives already carrying their minus sign.
            text_Reward.text = result.gotResult > 0 ? $"+{result.gotResult}" : $"{result.gotResult}";            
            
            for (int i = 0; i < _flagsImageArr.Length; i++)
            {
                // E.g. betNum 2 shows flags 0 and 1 and hides flag 2; betNum 0 hides all three.
                _flagsImageArr[i].enabled = i < result.betNum;
            }
            // The bet label shows betNum plus one, so betNum 0 displays as 1.
            text_Bet.text = string.Format(UIBattleModel.RESULT_BET, result.betNum + 1);
            if (myScore > enemeyScore)
            {
                // The firework plays only on a win and keeps running until OnClickExit stops it.
                _winSP.Play();
            }
        }
        private void OnClickAgain()
        {
            // Closing and restarting run inside the fade callback, so they happen while the screen
            // is covered; HideFade is called only after RestartCurrentBattle returns.
            LitFramework.UIManager.Instance.ShowFade(()=> {
                LitFramework.UIManager.Instance.CloseAll(false, false, false);

                UIBattleModel.Instance.RestartCurrentBattle();
                LitFramework.UIManager.Instance.HideFade();
            });
        }

        private void OnClickExit()
        {
            // Stops the firework before teardown so it does not keep playing after the UI closes.
            if (_winSP.isPlaying)
            {
                _winSP.Stop();
            }
            // The battle model and then the game manager are uninstalled before all UI closes.
            UIBattleModel.Instance.Uninstall();
            SGameManager.Instance.Uninstall();
            LitFramework.UIManager.Instance.CloseAll(false);
        }
        private void OnClickADExit()
        {
            // Assigning with = replaces any handler already set on ADManager, and it is set before
            // ShowRewardedVedio so the video's result reaches it.
            ADManager.Instance.RewardPlayEventHandler = (e)=> {
                if (e)
                {
                    LDebug.Log("成功播放了视频，赖账了", LogColor.green);
                    OnClickExit();
                }
                else
                {
                    // On failure the popup stays open and nothing else changes.
                    LDebug.Log("视频播放失败，无效", LogColor.green);
                }
            };
            ADManager.Instance.ShowRewardedVedio();
        }
        private void SetUIType()
        {
            CurrentUIType.uiNodeType = UINodeTypeEnum.PopUp;
            CurrentUIType.uiShowMode = UIShowModeEnum.Stack;
            CurrentUIType.uiTransparent = UITransparentEnum.NoPenetratingMiddle;
            Flag = UIFlag.Normal;

            UseLowFrame = false;
        }
        #endregion
        #region 自动绑定与代码生成声明勿修改
        /// <summary>
        /// 反射全类名调用
        /// </summary>
        public static int RegistSystem(string className)
        {
            // Registers the result prefab path under the given class name; the return value is
            // always 1.
            UIManager.Instance.RegistFunctionCallFun(
                "Prefabs/UI/Battle/Canvas_Result",
                className);
            return 1;
        }
        public override void FindMember()
        {
            SetUIType();
            // Containers are kept as RectTransforms so OnShow can toggle their GameObjects; their
            // buttons are found by paths under each container.
            recTrans_Container_Success = RootAniTrans.Find("_Container_Success") as RectTransform;
            var recTrans_Button_SuccessConfirm = RootAniTrans.Find("_Container_Success/Button_SuccessConfirm") as RectTransform;
            button_SuccessConfirm = recTrans_Button_SuccessConfirm.GetComponent<Button>();

            var recTrans_Text_Confirm = RootAniTrans.Find("_Container_Success/Button_SuccessConfirm/Text_Confirm") as RectTransform;
            text_Confirm = recTrans_Text_Confirm.GetComponent<Text>();

            recTrans_Container_Fail = RootAniTrans.Find("_Container_Fail") as RectTransform;
            var recTrans_Button_FailAD = RootAniTrans.Find("_Container_Fail/Button_FailAD") as RectTransform;
            button_FailAD = recTrans_Button_FailAD.GetComponent<Button>();

            var recTrans_Text_Fail = RootAniTrans.Find("_Container_Fail/Button_FailAD/Text_Fail") as RectTransform;
            text_Fail = recTrans_Text_Fail.GetComponent<Text>();

            var recTrans_Button_FailConfirm = RootAniTrans.Find("_Container_Fail/Button_FailConfirm") as RectTransform;
            button_FailConfirm = recTrans_Button_FailConfirm.GetComponent<Button>();

            recTrans_Container_Tie = RootAniTrans.Find("_Container_Tie") as RectTransform;
            var recTrans_Button_TieExit = RootAniTrans.Find("_Container_Tie/Button_TieExit") as RectTransform;
            button_TieExit = recTrans_Button_TieExit.GetComponent<Button>();

            var recTrans_Button_TieAgain = RootAniTrans.Find("_Container_Tie/Button_TieAgain") as RectTransform;
            button_TieAgain = recTrans_Button_TieAgain.GetComponent<Button>();

            recTrans_Container_Common = RootAniTrans.Find("_Container_Common") as RectTransform;
            var recTrans_Text_Bet = RootAniTrans.Find("_Container_Common/Text_Bet") as RectTransform;
            text_Bet = recTrans_Text_Bet.GetComponent<Text>();

            var recTrans_Text_Reward = RootAniTrans.Find("_Container_Common/Text_Reward") as RectTransform;
            text_Reward = recTrans_Text_Reward.GetComponent<Text>();
        }
        #endregion

    }
}
