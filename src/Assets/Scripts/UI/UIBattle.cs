/*
 * Drives the battle screen UI: a hand-spin countdown before the first round, the round banner,
 * skill animations, an outline marker kept on screen, cards flying into per-side seats with
 * counters, a force hand that follows drags, and short speech lines. FindMember resolves child
 * nodes and builds the three skill slots, and OnAwake then reads them together with atlas sprites.
 * OnEnabled and OnDisabled add and remove the frame, message and touch handlers as matching pairs,
 * and link this instance to UIBattleModel. GetFirstBattle starts the countdown through
 * PlayFistRound, OnUpdate animates it, and PlayFirstRound broadcasts its end. ChangeRound then
 * plays the banner and, on the player's turn, leads to the drag guide through WaitDragScreen,
 * while ExecuteGotUICardAnim counts cards in flight on the model so BattleMsg.Finish waits for the
 * last landing.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GestureModel;
using LitFramework;
using LitFramework.HotFix;
using LitFramework.HotFix.Cat;
using LitFramework.InputSystem;
using LitFramework.LitTool;
using LitFramework.Persistent;
using LitFramework.Singleton;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Time = UnityEngine.Time;

namespace Assets.Scripts.UI
{
    public class UIBattle : BaseUI
    {
        /// <summary>
        /// How long a speech line stays on screen.
        /// </summary>
        private const float SAYSOMETHING_TIME_MAX = 2.0f;

        /// <summary>
        /// Taken from UIBattleModel.Instance in OnEnabled and cleared in OnDisabled, so
        /// SetSkillArea, ChangeRound, ExecuteGotUICardAnim and the touch handlers assume the screen
        /// is enabled.
        /// </summary>
        private UIBattleModel _uiBattleModel;

        private Animator m_fingerAni;
        /// <summary>
        /// Filled in OnAwake with three atlas sprites. Every entry of _randomBattleArr and every
        /// result of GetOtherSytle indexes this array, so those values must stay in 0..2.
        /// </summary>
        private Sprite[] _handStyleArr = new Sprite[3];

        /// <summary>
        /// Eleven-entry cycle of sprite indices walked by OnUpdate during the countdown. Reads wrap
        /// with modulo its length, so the length can change freely as long as every entry is 0, 1
        /// or 2.
        /// </summary>
        private int[] _randomBattleArr = { 0, 2, 1, 2, 1, 0, 2, 1, 2, 1, 2 };

        /// <summary>
        /// Tints for the "text" child of a skill animation in PlaySkill, one for each side.
        /// </summary>
        private Color selfColor = new Color(0, 127f / 255f, 1);
        private Color enemyColor = new Color(222f / 255f, 45f / 255f, 59f / 255f);

        /// <summary>
        /// Countdown length and sprite-swap interval in seconds. OnAwake replaces these starting
        /// values with CommonData's StrokeAllTime and StrokeChangeTime.
        /// </summary>
        private float RAMDOM_TIME_MAX = 3.0f;
        private float INTERVAL_TIME = 0.1f;

        private Sequence _roundImageSeq;
        private Image _roundImg;

        private Image _forceHandImg;
        private Image _outBorderImg;
        private RectTransform _anchorPoint;

        private RectTransform _dynamicCanvasRect;
        private RectTransform _containerMyGrid, _containerEnemyGrid;
        private RectTransform _forceHandContainer;
        private RectTransform[] _myCardSeat, _enemyCardSeat;
        private Animator _targetUIAnimator;
        private Animator _handAnimator;
        private CanvasGroup _targetUICanvasGroup;
        private Text _myScore, _enemyScore;

        private ExComSkill[] exCom_SkillArray = new ExComSkill[3];

        /// <summary>
        /// Elapsed countdown time. OnUpdate does nothing while it is at or above RAMDOM_TIME_MAX.
        /// </summary>
        private float _randomTime;
        /// <summary>
        /// Time since the last sprite swap, compared against INTERVAL_TIME.
        /// </summary>
        private float _timeCount;
        /// <summary>
        /// Positions in _randomBattleArr for the other hand and for the player's hand. The player's
        /// position picks the final sprite when the countdown ends.
        /// </summary>
        private int _randomIndex;
        private int _ramdomIndexMy;
        /// <summary>
        /// Side given the first round by GetFirstBattle. It chooses the speech list and the
        /// GetOtherSytle table used when the countdown ends.
        /// </summary>
        private RoundTP _curRound = RoundTP.Self;

        private const string UIOUTBORD = "Prefabs/UI/ExComItem/Canvas_OutLine";
        private const string UICARD_PREFAB = "Prefabs/UI/Battle/Image_ResultCard";
        private const string UICARD_MYSIDE = "gameplay_icon_card_wo";
        private const string UICARD_ENEMYSIDE = "gameplay_icon_card_di";

        /// <summary>
        /// Per-side card counters shown as "x{n}"; ResetFuncImage sets both back to zero.
        /// </summary>
        private int _tempMyScore;
        private int _tempEnemyScore;

        /// <summary>
        /// Caches sprites and node references once. It reads recTrans_Guide_finger and
        /// recTrans_Container_Bottom, which only FindMember sets, so FindMember has to run first.
        /// </summary>
        public override void OnAwake()
        {
            _handStyleArr[0] = SpriteAtlasHelper.Instance.GetSprite("gameplay-icon_bu", "battleui");
            _handStyleArr[1] = SpriteAtlasHelper.Instance.GetSprite("gameplay-icon_jiandao", "battleui");
            _handStyleArr[2] = SpriteAtlasHelper.Instance.GetSprite("gameplay-icon_shitou", "battleui");

            _dynamicCanvasRect = RootTrans.GetTheChildNodeComponetScripts<RectTransform>("Canvas_Dynamic");
            _containerMyGrid = RootTrans.GetTheChildNodeComponetScripts<RectTransform>("Container_MyGrid");
            _containerEnemyGrid = RootTrans.GetTheChildNodeComponetScripts<RectTransform>("Container_EnemyGrid");
            _forceHandContainer = RootTrans.GetTheChildNodeComponetScripts<RectTransform>("Container_HandForce");
            _forceHandImg = _forceHandContainer.GetTheChildNodeComponetScripts<Image>("Image_HandForce");
            _outBorderImg = RootTrans.GetTheChildNodeComponetScripts<Image>("Image_OutBorder");
            _targetUIAnimator = RootTrans.GetTheChildNodeComponetScripts<Animator>("Canvas_Leveltarget");
            _handAnimator = RootTrans.GetTheChildNodeComponetScripts<Animator>("Image_HandForce");
            _myScore = RootTrans.GetTheChildNodeComponetScripts<Text>("Text_MyScore");
            _enemyScore = RootTrans.GetTheChildNodeComponetScripts<Text>("Text_EnemyScore");

            _targetUICanvasGroup = _targetUIAnimator.GetComponent<CanvasGroup>();
            _forceHandImg.enabled = false;
            _myCardSeat = new RectTransform[_containerMyGrid.childCount];
            _enemyCardSeat = new RectTransform[_containerEnemyGrid.childCount];

            // Seats are stored in reverse child order. With five children, _myCardSeat[0] is the
            // child at index 4 and _myCardSeat[4] is the child at index 0. ExecuteGotUICardAnim
            // indexes this reversed order with deadIndex.
            for (int i = 0; i < _containerMyGrid.childCount; i++)
            {
                _myCardSeat[i] = _containerMyGrid.GetChild(_containerMyGrid.childCount - 1 - i)
                    .GetComponent<RectTransform>();
            }

            for (int i = 0; i < _containerEnemyGrid.childCount; i++)
            {
                _enemyCardSeat[i] = _containerEnemyGrid.GetChild(_containerEnemyGrid.childCount - 1 - i)
                    .GetComponent<RectTransform>();
            }
            
            m_fingerAni = recTrans_Guide_finger.GetComponent<Animator>();
            recTrans_Container_Bottom.gameObject.SetActive(false);
           
            RAMDOM_TIME_MAX = CommonData.Instance.StrokeAllTime;
            INTERVAL_TIME = CommonData.Instance.StrokeChangeTime;
        }

        /// <summary>
        /// Each subscription here has a matching removal in OnDisabled. A handler added here
        /// without its removal would stay attached to the singletons after the screen is disabled.
        /// </summary>
        public override void OnEnabled(bool replay)
        {
            _uiBattleModel = UIBattleModel.Instance;
            _uiBattleModel.uiBattle = this;
            recTrans_Guide_finger.gameObject.SetActive(false);
            GameDriver.Instance.UpdateEventHandler += OnUpdate;
            MsgManager.Instance.Register<BattleMsg>(BattleMsg.SceneLoadEnd, OnPlayCurrentTarget);
            MsgManager.Instance.Register<SkillBattleMsg>(SkillBattleMsg.WaitDragScreen, OnWaitDragScreen);
            TouchScreenManager.Instance.MoveCallBack += OnTouchMove;
            TouchScreenManager.Instance.StartCallBack += OnStartMove;
            TouchScreenManager.Instance.EndCallBack += OnEndMove;
        }

        public override void OnDisabled(bool freeze)
        {
            _uiBattleModel.uiBattle = null;
            _uiBattleModel = null;
            GameDriver.Instance.UpdateEventHandler -= OnUpdate;
            MsgManager.Instance.UnRegister<BattleMsg>(BattleMsg.SceneLoadEnd, OnPlayCurrentTarget);
            MsgManager.Instance.UnRegister<SkillBattleMsg>(SkillBattleMsg.WaitDragScreen, OnWaitDragScreen);
            TouchScreenManager.Instance.MoveCallBack -= OnTouchMove;
            TouchScreenManager.Instance.StartCallBack -= OnStartMove;
            TouchScreenManager.Instance.EndCallBack -= OnEndMove;
        }

        /// <summary>
        /// 特化层的界面元素显示初始化后调用
        /// </summary>
        /// <param name="args"></param>
        public override void OnShow(params object[] args)
        {
            // StrokeAllTime is also the value OnAwake copied into RAMDOM_TIME_MAX, so this keeps
            // OnUpdate idle. The countdown starts only when PlayFistRound's start animation sets
            // _randomTime back to 0.
            _randomTime = CommonData.Instance.StrokeAllTime;
            recTrans_Image_Mask.gameObject.SetActive(false);
            // SetSkillArea reads _uiBattleModel, which OnEnabled assigns, so it relies on
            // OnEnabled having run before OnShow.
            SetSkillArea();
            ResetFuncImage();
            ResetSaySomething();
        }

        /// <summary>
        /// Runs every frame through GameDriver's update event, but acts only between the
        /// start-animation callback and the end of the countdown.
        /// </summary>
        public override void OnUpdate()
        {
            if (_randomTime < RAMDOM_TIME_MAX)
            {
                _randomTime += Time.deltaTime;

                // On each swap the other hand takes entry _randomIndex. Then _randomIndex goes up
                // by one and the player's index is set one past the new value. Starting from
                // _randomIndex = 3, the other hand uses entry 3 (value 2), _randomIndex becomes 4,
                // and the player uses entry 5 (value 0), so the two hands always show entries two
                // apart.
                if (_timeCount > INTERVAL_TIME)
                {
                    image_OtherHand.sprite =
                        _handStyleArr[_randomBattleArr[(_randomIndex++) % _randomBattleArr.Length]];
                    image_MyHand.sprite =
                        _handStyleArr[_randomBattleArr[(_ramdomIndexMy = _randomIndex + 1) % _randomBattleArr.Length]];
                    image_OtherHand.SetNativeSize();
                    image_MyHand.SetNativeSize();
                    _timeCount = 0;
                }

                _timeCount += Time.deltaTime;

                // Runs on one frame only: the frame that crosses the limit. After that the outer
                // check fails until _randomTime is reset.
                if (_randomTime >= RAMDOM_TIME_MAX)
                {
                    // The final pair does not depend on chance for its relation. The player's
                    // sprite comes from the last index, and the other side's sprite comes from
                    // GetOtherSytle using that sprite and _curRound. If the countdown ends before
                    // the first swap, the index drawn in PlayFistRound is used.
                    int mySl = _randomBattleArr[_ramdomIndexMy % _randomBattleArr.Length];
                    int otherSl = GetOtherSytle(mySl);
                    image_MyHand.sprite = _handStyleArr[mySl];
                    image_OtherHand.sprite = _handStyleArr[otherSl];
                    image_OtherHand.SetNativeSize();
                    image_MyHand.SetNativeSize();
                    SaySomething(_curRound == RoundTP.Self);
                    //倒数结束
                    AnimationManager.Restart(DotAnims, "shiquan_jieshu", () =>
                    {
                        // When the end animation finishes, the screen is reset, the skill bar is
                        // shown, and PlayFirstRound announces the first round with _curRound.
                        ResetFuncImage();
                        recTrans_Image_Mask.gameObject.SetActive(false);
                        recTrans_Container_Bottom.gameObject.SetActive(true);
                        PlayFirstRound();
                    });
                }
            }
        }

        /// <summary>
        /// Empties every card seat on both sides. The while loop ends only if
        /// RsLoadManagerSystem.Destroy detaches the child at once so that childCount drops.
        /// </summary>
        public override void OnClose()
        {
            for (int i = 0; i < _myCardSeat.Length; i++)
            {
                while (_myCardSeat[i].childCount > 0)
                {
                    RsLoadManagerSystem.Destroy(_myCardSeat[i].GetChild(0));
                }
            }

            for (int i = 0; i < _enemyCardSeat.Length; i++)
            {
                while (_enemyCardSeat[i].childCount > 0)
                {
                    RsLoadManagerSystem.Destroy(_enemyCardSeat[i].GetChild(0));
                }
            }
        }

        /// <summary>
        /// Entry point for the countdown. It stores the side, then after a one-second delay starts
        /// the countdown through PlayFistRound, which is a different method from PlayFirstRound.
        /// </summary>
        public void GetFirstBattle(RoundTP aCurRound)
        {
            _curRound = aCurRound;
            LitTool.DelayPlayFunction(1, PlayFistRound);
        }

        /// <summary>
        /// Called when the countdown's end animation completes. It broadcasts FristRoundEnd
        /// carrying _curRound.
        /// </summary>
        private void PlayFirstRound()
        {
            //第一段			
            MsgManager.Instance.Broadcast<BattleMsg>(BattleMsg.FristRoundEnd, new MsgArgs(_curRound));
        }


        private void PlayFistRound()
        {
            // The mask is shown and the skill bar hidden for the whole countdown. The
            // end-animation callback in OnUpdate reverses both.
            recTrans_Image_Mask.gameObject.SetActive(true);
            recTrans_Container_Bottom.gameObject.SetActive(false);
            // Random.Range with int bounds excludes the upper bound, so both start indices fall in
            // 0..10.
            _randomIndex = Random.Range(0, _randomBattleArr.Length);
            _ramdomIndexMy = Random.Range(0, _randomBattleArr.Length);
            image_MyHand.enabled = true;
            image_OtherHand.enabled = true;
            recTrans_Image_FirstRound.gameObject.SetActive(true);
            image_MyHand.sprite = _handStyleArr[2];
            // Both hands start on sprite 2. The countdown begins only when the start animation's
            // callback sets _randomTime to 0.
            image_OtherHand.sprite = _handStyleArr[2];
            //动画
            AnimationManager.Restart(DotAnims, "shiquan_kaishi", () => { _randomTime = 0f; });
        }

        /// <summary>
        /// Both branches do the same work and differ only in the tint. The mask stays on until the
        /// delayed callback, which broadcasts PlaySkillUIAniEnd with the side and skill, destroys
        /// the animation object and hides the mask.
        /// </summary>
        public void PlaySkill(RoundTP side, SkillAttr skillAttr)
        {
            SkillBaseConfig skill = Formula.GetConfig<SkillBaseConfig>(Configs.SkillBaseConfigDict, skillAttr.ConfigID);
            recTrans_Image_Mask.gameObject.SetActive(true);
            if (side == RoundTP.Self)
            {
                var skillAniObj = RsLoadManager.Instance.Get<RectTransform>(skill.UIAni);
                skillAniObj.Find("text").GetComponent<Image>().color = selfColor;
                skillAniObj.SetParent(RootAniTrans, false);
                skillAniObj.anchoredPosition = Vector2.zero;
                skillAniObj.localScale = Vector2.one;
                Animator aniPlayer = skillAniObj.GetComponent<Animator>();
                // The state name is the instance name without Unity's "(Clone)" suffix, so each
                // skill animation prefab needs an Animator state named exactly like the prefab.
                string animeName = skillAniObj.name.Replace("(Clone)", "");
                aniPlayer.Play(animeName);
                // The wait length is read from layer 0's current state right after Play is called.
                LitTool.DelayPlayFunction(aniPlayer.GetCurrentAnimatorStateInfo(0).length, () =>
                {
                    MsgManager.Instance.Broadcast<SkillBattleMsg>(SkillBattleMsg.PlaySkillUIAniEnd,
                        new MsgArgs(side, skillAttr));
                    RsLoadManagerSystem.Destroy(skillAniObj.gameObject);
                    recTrans_Image_Mask.gameObject.SetActive(false);
                }, true, true);
            }
            else
            {
                var skillAniObj = RsLoadManager.Instance.Get<RectTransform>(skill.UIAni);
                skillAniObj.Find("text").GetComponent<Image>().color = enemyColor;
                skillAniObj.SetParent(RootAniTrans, false);
                skillAniObj.anchoredPosition = Vector2.zero;
                skillAniObj.localScale = Vector2.one;
                Animator aniPlayer = skillAniObj.GetComponent<Animator>();
                string animeName = skillAniObj.name.Replace("(Clone)", "");
                aniPlayer.Play(animeName);
                LitTool.DelayPlayFunction(aniPlayer.GetCurrentAnimatorStateInfo(0).length, () =>
                {
                    MsgManager.Instance.Broadcast<SkillBattleMsg>(SkillBattleMsg.PlaySkillUIAniEnd,
                        new MsgArgs(side, skillAttr));
                    RsLoadManagerSystem.Destroy(skillAniObj.gameObject);
                    recTrans_Image_Mask.gameObject.SetActive(false);
                }, true, true);
            }
        }

        /// <summary>
        /// Spawns an outline marker at a world position and pushes it back inside the screen if
        /// needed. It then turns its inner container to point from where the marker ended up toward
        /// the requested spot. The marker destroys itself when its "out" animation ends.
        /// </summary>
        public void PlayOutLine(Vector3 uiPos)
        {
            RectTransform outUI = RsLoadManager.Instance.Get(UIOUTBORD).GetComponent<RectTransform>();
            outUI.SetParent(_dynamicCanvasRect);
            outUI.localScale = Vector3.one;
            outUI.position = uiPos;
            Transform rotateTransform = outUI.transform.GetTheChildNodeComponetScripts<Transform>("Container_Rotate");
            Transform descTrans = rotateTransform.GetTheChildNodeComponetScripts<Transform>("Image_ChujieScale")
                .GetTheChildNodeComponetScripts<Transform>("Text_Desc");

            #region UGUI Scale

            // Ratio of the actual screen to the CanvasScaler reference resolution. It is used
            // below to turn screen pixels into canvas units.
            Vector2 screenScaleRatio = Vector2.one;
            {
                CanvasScaler scaler = UIManager.Instance.CanvasScaler;
                Vector2 designScreenSize = scaler.referenceResolution;
                switch (scaler.screenMatchMode)
                {
                    // Only a matchWidthOrHeight of exactly 0 uses the width ratio; any other
                    // value, including a blend such as 0.5, uses the height ratio. With a 720x1280
                    // reference on a 1080x1920 screen, both give 1.5.
                    case CanvasScaler.ScreenMatchMode.MatchWidthOrHeight:
                    {
                        float scale = scaler.matchWidthOrHeight == 0
                            ? Screen.width / designScreenSize.x
                            : Screen.height / designScreenSize.y;
                        screenScaleRatio = new Vector2(scale, scale);
                    }
                        break;

                    // Expand and Shrink both keep a separate ratio for each axis here.
                    case CanvasScaler.ScreenMatchMode.Expand:
                    {
                        float maxScaleForWidth = Screen.width / designScreenSize.x;
                        float maxScaleForHeight = Screen.height / designScreenSize.y;
                        screenScaleRatio = new Vector2(maxScaleForWidth, maxScaleForHeight);
                    }
                        break;

                    case CanvasScaler.ScreenMatchMode.Shrink:
                    {
                        float maxScaleForWidth = Screen.width / designScreenSize.x;
                        float maxScaleForHeight = Screen.height / designScreenSize.y;
                        screenScaleRatio = new Vector2(maxScaleForWidth, maxScaleForHeight);
                    }
                        break;
                }
            }
            #endregion

            #region Rect Clamp

            // The bounds are symmetric around zero, so anchoredPosition is treated as an offset
            // from the screen center. For example, with a screen width of 1080, a ratio of 1.5 and
            // a marker width of 200: 540 minus 100 is 440, and 440 divided by 1.5 gives an x range
            // of about -293.3 to 293.3.
            float screenWidth = Screen.width / 2f;
            float screenHight = Screen.height / 2f;
            float widthHalf = outUI.rect.width / 2f;
            float heightHalf = outUI.rect.height / 2f;
            outUI.anchoredPosition = new Vector2(
                Mathf.Clamp(outUI.anchoredPosition.x, (-screenWidth + widthHalf) / screenScaleRatio.x,
                    (screenWidth - widthHalf) / screenScaleRatio.x),
                Mathf.Clamp(outUI.anchoredPosition.y, (-screenHight + heightHalf) / screenScaleRatio.y,
                    (screenHight - heightHalf) / screenScaleRatio.y));
            #endregion

            // Direction from the clamped marker back to the requested point. Vector3.Angle gives
            // 0..180, and the sign of fwd.y turns it into a signed z rotation; for example, fwd
            // (0, -1) gives 90, which becomes -90. If clamping did not move the marker, fwd is
            // zero and Vector3.Angle returns 0.
            Vector2 fwd = ((Vector2) uiPos - (Vector2) outUI.position).normalized;
            float angle = Vector3.Angle(Vector3.right, fwd);
            rotateTransform.rotation = Quaternion.Euler(0, 0, fwd.y > 0 ? angle : -angle);
            // The description text is set back to world identity after its parent turns, so it
            // stays upright.
            descTrans.transform.rotation = Quaternion.identity;
            AnimationManager.Restart(AnimationManager.GetAllAnim(outUI.transform), "out",
                () => { RsLoadManagerSystem.Destroy(outUI.transform); });
        }

        /// <summary>
        /// 外部调用此接口 切换出手权
        /// </summary>
        /// <param name="side"></param>
        public void ChangeRound(RoundTP side)
        {
            // The chosen image and anchor go into fields that DelayStartRoundHandler reads later.
            // A second ChangeRound before a deferred start runs overwrites them, even though the
            // deferred call keeps its own side.
            ResetRoundImage();
            if (side == RoundTP.Self)
            {
                _roundImg = image_MyRoundSkill;
                _anchorPoint = recTrans_Container_MyPoint;
            }
            else
            {
                _roundImg = image_NotMyRoundSkill;
                _anchorPoint = recTrans_Container_OtherPoint;
                // Enemy turns also show a random localized line. The line is skipped if one is
                // already on screen.
                SaySomething(Formula.GetLanguage(RandomHelper.RandomArray(CommonData.Instance.enemySaySomethingList)));
            }
        
            // If help has never been seen, the start is queued on the model's
            // DelayStartRoundHandler delegate and the help canvas is shown. The banner then waits
            // until that delegate is invoked, and each such call adds one more handler.
            if (AccountManager.Instance.LocalData.HadSeenHelp)
            {
                DelayStartRoundHandler(side);
            }
            else
            {
                _uiBattleModel.DelayStartRoundHandler += () => DelayStartRoundHandler(side);
                UIManager.Instance.Show("Prefabs/UI/Canvas_Help");
            }
        }

        /// <summary>
        /// Banner sequence: the image pops in at screen center, holds, then shrinks to half size
        /// while moving onto the anchor for its side.
        /// </summary>
        private void DelayStartRoundHandler(RoundTP side)
        {
            _roundImageSeq = DOTween.Sequence();
            _roundImageSeq.OnStart(() =>
            {
                ResetRoundImage();
                _roundImg.enabled = true;
                // Parenting to the center container and zeroing the local position puts the image
                // at the center. SetParent keeps that world position by default when moving it
                // under _anchorPoint, so the later DOLocalMove to zero carries it from the center
                // to the anchor.
                _roundImg.transform.SetParent(recTrans_Container_Center);
                _roundImg.transform.localScale = Vector2.one;
                _roundImg.transform.localPosition = Vector2.zero;
                _roundImg.transform.SetParent(_anchorPoint);
                MsgManager.Instance.Broadcast<UIMsg>(UIMsg.RoundShowBegin, new MsgArgs(side));
            });
            // The tweens are built now on the image chosen by ChangeRound. From(Vector3.zero)
            // makes the first one grow from zero to full scale over roundScaleTime with an
            // overshoot ease.
            _roundImageSeq.Append(_roundImg?.transform.DOScale(Vector3.one, CommonData.Instance.roundScaleTime)
                .SetEase(Ease.OutBack).From(Vector3.zero));
            _roundImageSeq.AppendInterval(CommonData.Instance.roundIntervalTime);
            _roundImageSeq.Append(_roundImg?.transform.DOLocalMove(Vector3.zero, CommonData.Instance.roundMovetime));
            _roundImageSeq.Join(_roundImg?.transform.DOScale(Vector3.one * 0.5f, CommonData.Instance.roundMovetime));
            _roundImageSeq.OnComplete(() =>
            {
                MsgManager.Instance.Broadcast<UIMsg>(UIMsg.RoundShowOver, new MsgArgs(side));
                // Completion broadcasts WaitDragScreen only on the player's turn. OnWaitDragScreen
                // in this class answers it by showing the drag guide.
                if (SGameManager.Instance.CurRound == RoundTP.Self)
                {
                    MsgManager.Instance.Broadcast<SkillBattleMsg>(SkillBattleMsg.WaitDragScreen);
                }
            });
            _roundImageSeq.SetAutoKill();
            _roundImageSeq.Play();
        }

        /// <summary>
        /// 播放当前目标提示
        /// </summary>
        /// <param name="msgArgs"></param>
        private void OnPlayCurrentTarget(MsgArgs msgArgs)
        {
            // Answers BattleMsg.SceneLoadEnd: hides the mask and plays the level target display
            // through both the animation list and its Animator.
            recTrans_Image_Mask.gameObject.SetActive(false);
            AnimationManager.Restart(DotAnims, "Canvas_Leveltarget_Show");
            _targetUIAnimator.Play("UI_Leveltarget");
        }


        /// <summary>
        /// Moves the given control's transform into a card seat for its side, swaps it for a card
        /// image there, and raises that side's counter.
        /// </summary>
        public void ExecuteGotUICardAnim(Vector3 cardWorldPos, YangHuaConfig configInfo, bool isMyTurn, int deadIndex,
            BattleYangHuaControl control)
        {
            Log.Info(">>>" + deadIndex, LogColor.white);
            RectTransform uiCardPos;
            // In fakeModel the seat is always index 1. Otherwise deadIndex must be a valid index
            // into that side's reversed seat array.
            if (SGameManager.Instance.fakeModel)
            {
                uiCardPos = isMyTurn ? _myCardSeat[1] : _enemyCardSeat[1];
            }
            else
            {
                uiCardPos = isMyTurn ? _myCardSeat[deadIndex] : _enemyCardSeat[deadIndex];    
            }
            
            Vector3 cardPos = LitTool.UI2WorldPos(uiCardPos);
            // FlyUICardNum counts cards still in flight. It goes up here and down in the callback
            // below, so the Finish check can pass only once no card is moving.
            _uiBattleModel.FlyUICardNum++;
            // Timeline: a 0.4 s wait, then over 0.4 s the control turns to 360 on z, scales to 0.3
            // and moves to the seat's world position, all three at once. The callback fires at
            // about 0.8 s.
            Sequence symbolSeq = DOTween.Sequence();
            symbolSeq.AppendInterval(0.4f);
            symbolSeq.Append(control.transform.DOLocalRotate(new Vector3(control.transform.rotation.eulerAngles.x,
                control.transform.rotation.eulerAngles.y, 360), 0.4f));
            symbolSeq.Join(control.transform.DOScale(0.3f, 0.4f).SetEase(Ease.InOutCubic));
            symbolSeq.Join(control.transform.DOMove(cardPos, 0.4f).SetEase(Ease.InOutCubic));
            symbolSeq.AppendCallback(() =>
            {
                control.gameObject.SetActive(false);
                Image yangHuaSymbol = RsLoadManager.Instance.Get(UICARD_PREFAB).GetComponent<Image>();
                yangHuaSymbol.transform.SetParent(uiCardPos);
                // The card is parented to the seat and reset to identity with a zero local
                // position, so it sits on the seat's pivot.
                yangHuaSymbol.transform.IdentityTransform();
                yangHuaSymbol.transform.localPosition = Vector3.zero;
                yangHuaSymbol.sprite =
                    SpriteAtlasHelper.Instance.GetSprite(isMyTurn ? UICARD_MYSIDE : UICARD_ENEMYSIDE, "battleui");
                yangHuaSymbol.SetNativeSize();
                // Each counter goes up by one when its punch tween starts; for example, the third
                // enemy card shows "x3".
                yangHuaSymbol.rectTransform.DOPunchScale(Vector3.one * 0.5f, 0.2f).OnStart(() =>
                {
                    if (isMyTurn)
                    {
                        _myScore.text = string.Format("x{0}", ++_tempMyScore);
                    }
                    else
                    {
                        _enemyScore.text = string.Format("x{0}", ++_tempEnemyScore);
                    }
                    // Only in fakeModel does this turn hidden counters on, and only for a
                    // deadIndex of zero or more.
                    if (SGameManager.Instance.fakeModel)
                    {
                        if (isMyTurn && deadIndex >= 0 && !_myScore.enabled)
                        {
                            _myScore.enabled = true;
                        }

                        if (!isMyTurn && deadIndex >= 0 && !_enemyScore.enabled)
                        {
                            _enemyScore.enabled = true;
                        }
                    }
                });
                _uiBattleModel.FlyUICardNum--;
                // Finish is broadcast when this was the last card in flight and the death list is
                // as long as the battle list. It carries the current round cast to int.
                if (_uiBattleModel.FlyUICardNum == 0 &&
                    BattleYangHuaManager.Instance.DeathBattleYangHuaList.Count ==
                    BattleYangHuaManager.Instance.BattleYangHuaList.Count)
                {
                    MsgManager.Instance.Broadcast<BattleMsg>(BattleMsg.Finish, new MsgArgs((int) SGameManager.Instance.CurRound));
                }
            });
            symbolSeq.SetAutoKill();
            symbolSeq.Play();
        }

        private void ResetRoundImage()
        {
            image_MyRoundSkill.enabled = false;
            image_NotMyRoundSkill.enabled = false;
        }

        /// <summary>
        /// Maps the player's final sprite index to the other side's. For Self the result is (x + 2)
        /// % 3, so 0 gives 2, 1 gives 0 and 2 gives 1. Otherwise it is (x + 1) % 3, so 0 gives 1, 1
        /// gives 2 and 2 gives 0. Any out-of-range input gives 0.
        /// </summary>
        int GetOtherSytle(int myIndex)
        {
            if (_curRound == RoundTP.Self)
            {
                if (myIndex == 0) return 2;
                if (myIndex == 1) return 0;
                if (myIndex == 2) return 1;
            }
            else
            {
                if (myIndex == 0) return 1;
                if (myIndex == 1) return 2;
                return 0;
            }

            return 0;
        }

        private void OnClickExit()
        {
            UIManager.Instance.Close(AssetsName, false);
        }

        /// <summary>
        /// Returns the screen to its state before the countdown: target UI transparent, both
        /// animators on "New State", counters hidden and zeroed, and hands, max label, first-round
        /// image and banners hidden. Called from OnShow and again when the countdown ends.
        /// </summary>
        private void ResetFuncImage()
        {
            _targetUICanvasGroup.alpha = 0;
            _handAnimator.Play("New State");
            _targetUIAnimator.Play("New State");
            _myScore.enabled = _enemyScore.enabled = false;
            image_MaxText.enabled = false;
            image_MyHand.enabled = false;
            image_OtherHand.enabled = false;
            recTrans_Image_FirstRound.gameObject.SetActive(false);
            _tempMyScore = _tempEnemyScore = 0;
            ResetRoundImage();
        }

        private void ResetSaySomething()
        {
            text_Dialog.gameObject.SetActive(false);
        }

        /// <summary>
        /// Fills the three skill slots in order from the current player's used cards. Slots past
        /// the card count are hidden and closed, and cards past the third are not shown.
        /// </summary>
        private void SetSkillArea()
        {
            //获取技能
            List<CardInfoModel> cardInfoModels = _uiBattleModel.GetCurrentPlayerUsedCard(true);
            int num = cardInfoModels.Count;
            for (int i = 0; i < exCom_SkillArray.Length; i++)
            {
                if (num <= i)
                {
                    exCom_SkillArray[i].recTrans.gameObject.SetActive(false);
                    exCom_SkillArray[i].CloseExCom();
                }
                else
                {
                    exCom_SkillArray[i].recTrans.gameObject.SetActive(true);
                    exCom_SkillArray[i].SetExCom(i, cardInfoModels[i]);
                }
            }
        }

        private void OnWaitSlidingScreen(MsgArgs msgArgs)
        {
            recTrans_Guide_finger.gameObject.SetActive(true);
            m_fingerAni.Play("UI_Guide_Finger");
        }

        private void OnWaitClickScreen(MsgArgs msgArgs)
        {
            recTrans_Guide_finger.gameObject.SetActive(true);
            m_fingerAni.Play("UI_Guide_Finger_tap");
        }

        /// <summary>
        /// Answers SkillBattleMsg.WaitDragScreen. OnStartMove hides the guide finger again when a
        /// drag begins, and OnEnabled also hides it.
        /// </summary>
        private void OnWaitDragScreen(MsgArgs msgArgs)
        {
            recTrans_Guide_finger.gameObject.SetActive(true);
            m_fingerAni.Play("UI_Guide_Finger_slide");
        }

        /// <summary>
        /// Places the force hand between the drag's start and end. Both arguments are world points,
        /// since they go through WorldToScreenPoint.
        /// </summary>
        private void OnTouchMove(Vector3 arg1, Vector3 arg2)
        {
            if (!_forceHandImg.enabled)
            {
                _forceHandImg.enabled = true;
            }

            // On the enemy's turn, both points shift together along the drag direction by
            // AIHandBackDis. This moves the drawn hand without changing the drag's length.
            if (SGameManager.Instance.CurRound == RoundTP.Enemy)
            {
                var offset = CommonData.Instance.AIHandBackDis * (arg2 - arg1).normalized;
                arg1 = arg1 + offset;
                arg2 = arg2 + offset;
            }

            Vector3 startPos = CameraController.Instance.sCamera.WorldToScreenPoint(arg1);
            Vector3 endPos = CameraController.Instance.sCamera.WorldToScreenPoint(arg2);
            // Vector2.Distance ignores z. The scale is dis times handScaleRatio, clamped to 1..2;
            // with a ratio of 0.5, a distance of 3 gives 1.5 and a distance of 10 gives 2.
            float dis = Vector2.Distance(arg1, arg2);
            _forceHandContainer.localScale = Vector3.one * Mathf.Clamp(dis * CommonData.Instance.handScaleRatio, 1f, 2f);
            // handBackRatio picks the screen point between the start (0) and the end (1).
            _forceHandContainer.anchoredPosition = LitTool.ScreenToCanvasPos(RootCanvas,
                Vector3.Lerp(startPos, endPos, CommonData.Instance.handBackRatio), UIManager.Instance.UICam);
            // Points the container's up axis from the end back toward the start.
            _forceHandContainer.up = (arg1 - arg2).normalized;
            // The shake animation and the max label both follow the model's ReachMaxForce flag.
            _handAnimator.Play(_uiBattleModel.ReachMaxForce ? "UI_Anim_HandShake" : "New State");
            image_MaxText.enabled = _uiBattleModel.ReachMaxForce;
            image_MaxText.transform.rotation = Quaternion.identity;
        }

        private void OnStartMove(Vector3 obj)
        {
            recTrans_Guide_finger.gameObject.SetActive(false);
            _forceHandContainer.anchoredPosition = LitTool.ScreenToCanvasPos(RootCanvas,
                CameraController.Instance.sCamera.WorldToScreenPoint(obj), UIManager.Instance.UICam);
        }

        private void OnEndMove(Vector3 arg1, Vector3 arg2)
        {
            _uiBattleModel.ReachMaxForce = false;
            image_MaxText.enabled = false;
            // If both arguments are Vector3.zero, there was no stroke, so the hand is hidden and
            // no effect plays.
            if (arg1 == arg2 && arg2 == Vector3.zero)
            {
                _forceHandImg.enabled = false;
                return;
            }

            // The unshifted points are kept for the ExcuteEffect broadcast, so the enemy offset
            // below moves only the visuals.
            var orgarg1 = arg1;
            var orgarg2 = arg2;

            if (SGameManager.Instance.CurRound == RoundTP.Enemy)
            {
                var offset = CommonData.Instance.AIHandBackDis * (arg2 - arg1).normalized;
                arg1 = arg1 + offset;
                arg2 = arg2 + offset;
            }

            // Input stays off while the hand pulls back: 0.2 s of scaling plus the 0.5 s delay
            // started when it completes, about 0.7 s in all.
            InputControlManager.Instance.IsEnable = false;
            _forceHandContainer.DOLocalMove(
                LitTool.ScreenToCanvasPos(RootCanvas, CameraController.Instance.sCamera.WorldToScreenPoint(arg1),
                    UIManager.Instance.UICam), 0.2f);
            _forceHandContainer.DOScale(0.5f, 0.2f).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                MsgManager.Instance.Broadcast<BattleMsg>(BattleMsg.ExcuteEffect, new MsgArgs(orgarg1, orgarg2));
                GameObject sp = RsLoadManager.Instance.Get("Prefabs/Effect/Vfx_HandDown");
                sp.transform.position = arg1;
                // arg1 * 2 - arg2 is arg2 mirrored through arg1, so the effect placed at arg1
                // faces away from arg2. It is destroyed after 2 s.
                sp.transform.LookAt(arg1 * 2 - arg2, Vector3.forward);
                LitTool.DelayPlayFunction(2, () => RsLoadManagerSystem.Destroy(sp));
                LitTool.DelayPlayFunction(0.5f, () =>
                {
                    _forceHandImg.enabled = false;
                    _forceHandContainer.localScale = Vector3.one;
                    InputControlManager.Instance.IsEnable = true;
                });
            });
        }

        /// <summary>
        /// A line already on screen takes priority, so new requests are dropped, not queued. myWin
        /// picks between the two CommonData lists, and the line hides after SAYSOMETHING_TIME_MAX
        /// seconds.
        /// </summary>
        private void SaySomething(bool myWin)
        {
            if (text_Dialog.gameObject.activeSelf)
                return;
            
            text_Dialog.text = Formula.GetLanguage(myWin
                ? RandomHelper.RandomArray(CommonData.Instance.chooseTurnISayList)
                : RandomHelper.RandomArray(CommonData.Instance.chooseEnemySayList));
            text_Dialog.gameObject.SetActive(true);
            LitTool.DelayPlayFunction(SAYSOMETHING_TIME_MAX, delegate
            {
                text_Dialog.gameObject.SetActive(false);
            });
        }
        /// <summary>
        /// Same display rules as the other overload, but the text is passed in directly.
        /// </summary>
        private void SaySomething(string enemySay)
        {
            if (text_Dialog.gameObject.activeSelf)
                return;

            text_Dialog.text = enemySay;
            text_Dialog.gameObject.SetActive(true);
            LitTool.DelayPlayFunction(SAYSOMETHING_TIME_MAX, delegate
            {
                text_Dialog.gameObject.SetActive(false);
            });
        }
        /// <summary>
        /// FindMember calls this first, so the UI type flags are set before any node lookups.
        /// </summary>
        private void SetUIType()
        {
            CurrentUIType.uiNodeType = UINodeTypeEnum.Fixed;
            CurrentUIType.uiShowMode = UIShowModeEnum.Stack;
            CurrentUIType.uiTransparent = UITransparentEnum.PenetratingBlank;
            this.Flag = UIFlag.Normal;
            UseLowFrame = false;
        }


        /// <summary>
        /// Registers the battle prefab path under className with UIManager. The return value is
        /// always 1.
        /// </summary>
        public static int RegistSystem(string className)
        {
            UIManager.Instance.RegistFunctionCallFun(@"Prefabs/UI/Battle/Canvas_Battle", className);
            return 1;
        }



        /// <summary>
        /// Resolves named nodes under RootAniTrans. A wrong path makes Find return null; fields
        /// assigned straight from Find become null, and the lines that call GetComponent on the
        /// result throw NullReferenceException.
        /// </summary>
        public override void FindMember()
        {
            SetUIType();
            recTrans_Container_Bottom = RootAniTrans.Find(@"_Container_Bottom") as RectTransform;
            recTrans_Image_Mask = RootAniTrans.Find(@"Canvas_Top/_Image_Mask") as RectTransform;
            RectTransform recTrans_Image_ProfileOtherSideOutline =
                RootAniTrans.Find(@"Canvas_Top/Image_ProfileOtherSideOutline") as RectTransform;
            image_ProfileOtherSideOutline =
                recTrans_Image_ProfileOtherSideOutline.GetComponent<Image>();
            RectTransform recTrans_Text_Dialog = RootAniTrans.Find(@"Canvas_Top/Text_Dialog") as RectTransform;
            text_Dialog = recTrans_Text_Dialog.GetComponent<Text>();
            RectTransform recTrans_Image_OtherHand = RootAniTrans.Find(@"Image_OtherHand") as RectTransform;
            image_OtherHand = recTrans_Image_OtherHand.GetComponent<Image>();
            RectTransform recTrans_Image_MyHand = RootAniTrans.Find(@"Image_MyHand") as RectTransform;
            image_MyHand = recTrans_Image_MyHand.GetComponent<Image>();
            RectTransform recTrans_Image_MaxText = RootAniTrans.Find(@"Container_HandForce/Image_MaxText") as RectTransform;
            image_MaxText = recTrans_Image_MaxText.GetComponent<Image>();
            recTrans_Image_FirstRound = RootAniTrans.Find(@"_Image_FirstRound") as RectTransform;
            recTrans_Container_Center = RootAniTrans.Find(@"Canvas_Dynamic/_Container_Center") as RectTransform;
            RectTransform recTrans_Image_NotMyRoundSkill =
                RootAniTrans.Find(@"Canvas_Dynamic/_Container_Center/Image_NotMyRoundSkill") as RectTransform;
            image_NotMyRoundSkill = recTrans_Image_NotMyRoundSkill.GetComponent<Image>();
            RectTransform recTrans_Image_MyRoundSkill =
                RootAniTrans.Find(@"Canvas_Dynamic/_Container_Center/Image_MyRoundSkill") as RectTransform;
            image_MyRoundSkill = recTrans_Image_MyRoundSkill.GetComponent<Image>();
            recTrans_Container_OtherPoint =
                RootAniTrans.Find(@"Canvas_Dynamic/_Container_OtherPoint") as RectTransform;
            recTrans_Container_MyPoint = RootAniTrans.Find(@"Canvas_Dynamic/_Container_MyPoint") as RectTransform;
            recTrans_Container_Result = RootAniTrans.Find(@"Canvas_Dynamic/_Container_Result") as RectTransform;
            recTrans_Guide_finger =
                RootAniTrans.Find(@"Canvas_Dynamic/_Guide_finger") as RectTransform;
            RectTransform recTrans_Text = RootAniTrans.Find(@"Canvas_Dynamic/Canvas_Leveltarget/Text") as RectTransform;
            text_ = recTrans_Text.GetComponent<Text>();
            RectTransform[] _recTransArr = new RectTransform[3];
            // Three "ExCom_Skill (i)" children are expected under _Container_Bottom, one for each
            // entry of exCom_SkillArray that SetSkillArea fills.
            for (int i = 0; i < 3; i++)
            {
                _recTransArr[i] = RootAniTrans.Find($"_Container_Bottom/ExCom_Skill ({i})") as RectTransform;
            }
            for (int i = 0; i < 3; i++)
            {
                exCom_SkillArray[i] = new ExComSkill(_recTransArr[i]);
            }
        }
        /// <summary>
        /// Node references set only by FindMember and read everywhere else in the class.
        /// </summary>
        private RectTransform recTrans_Container_Bottom;
        private RectTransform recTrans_Image_Mask;
        private Image image_ProfileOtherSideOutline;
        private Text text_Dialog;
        private Image image_OtherHand;
        private Image image_MyHand;
        private Image image_MaxText;
        private RectTransform recTrans_Image_FirstRound;
        private RectTransform recTrans_Container_Center;
        private Image image_NotMyRoundSkill;
        private Image image_MyRoundSkill;
        private RectTransform recTrans_Container_OtherPoint;
        private RectTransform recTrans_Container_MyPoint;
        private RectTransform recTrans_Container_Result;
        private RectTransform recTrans_Guide_finger;
        private Text text_;
    }
}
