/*
 * Holds the state of a themed card-drawing store screen: the open theme, remaining draw chances,
 * purchase count, trigger counters, hint uses and UI callbacks. Install loads the theme list and
 * resets the first theme; until then CurrentThemeIndex is -1 and the list is null, so
 * CurrentShowTheme and everything built on it cannot be used. GetCard draws a level by weight,
 * then a card within that level by weight, and rewrites both weight tables so later draws shift
 * their odds. Setting CurrentChooseTime or TopLevelTriggerTime fires StoreMainHandler so a
 * listener can refresh. A separate section stores the text, type and yes/no callbacks for a shared
 * confirm prompt.
 */
using System.Linq;
using ILRBaseModel.Base;
using ILRBaseModel.Singleton;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.RuntimeScript.HotFixLogic.UI.Models
{
    class UIStoreModel : Singleton<UIStoreModel>, IManager
    {
        public int CurrentThemeIndex { get; set; } = -1;
        public List<ThemeInfoModel> uiStoreThemeList;
        public const string AGIAN = "再来试试";
        public const string GOT = "获得";
        /// <summary>
        /// One-shot callback: ExecuteDelayFunc invokes it with choosedCardInfo, then clears both.
        /// </summary>
        public Action<CardInfoModel> DelayCallStoreMainHandler;
        public Action StoreMainHandler;
        public Action StoreMainCheckOverHandler;
        private int _currentChooseTime = 0;
        public int CurrentThemeBuyTimes { get; set; } = 0;
        /// <summary>
        /// Every assignment fires StoreMainHandler, including the ++ and -- in GetCard and
        /// AddTimes, so one draw of a GotBuff card fires it twice.
        /// </summary>
        public int CurrentChooseTime
        {
            get => _currentChooseTime;
            set
            {
                _currentChooseTime = value;
                StoreMainHandler?.Invoke();
            }
        }
        private int _currentTopLevelTriggerTime = 0;
        public int TopLevelTriggerTime
        {
            get => _currentTopLevelTriggerTime;
            set
            {
                _currentTopLevelTriggerTime = value;
                StoreMainHandler?.Invoke();
            }
        }

        public int TipsChangeLeft { get; set; } = 0;
        public int SecretLevelTriggerTime { get; set; } = 0;
        public CardInfoModel choosedCardInfo = null;

        /// <summary>
        /// Reused buffer returned by GetTop3Card: each call overwrites the same array that earlier
        /// callers hold.
        /// </summary>
        private CardInfoModel[] _titleCardArr = new CardInfoModel[3];

        public void Install()
        {
            // Store data is started before the theme list is read, and the index is set before
            // ResetCurrentThemeData because that method reads CurrentShowTheme.
            DataModel.Instance.StartStoreData();
            uiStoreThemeList = DataModel.Instance.GetAllThemeInfo();
            CurrentThemeIndex = 0;
            ResetCurrentThemeData();
        }

        public void Uninstall()
        {
            CurrentThemeIndex = -1;
            uiStoreThemeList = null;
            DataModel.Instance.ReleaseStoreData();
        }

        public void ResetCurrentThemeData()
        {
            CurrentThemeBuyTimes = 0;
            TopLevelTriggerTime = 0;
            SecretLevelTriggerTime = 0;
            // Each theme starts with ChangeBaseNum chances; this assignment and the
            // TopLevelTriggerTime reset above each fire StoreMainHandler.
            CurrentChooseTime = CurrentShowTheme().StoreThemeConfig.ChangeBaseNum;
            TipsChangeLeft = CommonData.Instance.DefaultTipsNum;
            ThemeInfoModelSystem.InitStatus(CurrentShowTheme());
            ThemeInfoModelSystem.Reset(CurrentShowTheme(), CurrentShowTheme().StoreThemeConfig);           
        }

        /// <summary>
        /// 商店买卡，加机会
        /// </summary>
        public void AddTimes()
        {
            // The price is read before CurrentThemeBuyTimes increments, so this buy pays the
            // current price and the next costs ChanceBasePriceAdd more. The gold balance is not
            // checked here.
            CurrentChooseTime += CurrentShowTheme().StoreThemeConfig.ChanceAddNum;
            DataModel.Instance.Gold -= CurrentBuyPrice();
            ++CurrentThemeBuyTimes;
            TipsChangeLeft = CommonData.Instance.DefaultTipsNum;
        }

        /// <summary>
        /// 当CanvasGroup选择某张卡, 触发的逻辑
        /// </summary>
        public void ExecuteDelayFunc()
        {
            DelayCallStoreMainHandler?.Invoke(choosedCardInfo);
            DelayCallStoreMainHandler = null;
            choosedCardInfo = null;
        }

        /// <summary>
        /// 获得当前选中的考虑后的卡片
        /// </summary>
        public CardInfoModel GetCard(CardInfoModel tipsCardInfo = null, bool countUseTimes = true)
        {
            // A passed hint card is returned as is: one chance is spent if countUseTimes, refunded
            // when GotBuff is 1, no weights change and choosedCardInfo is not set.
            CardInfoModel cardInfo = tipsCardInfo;
            if (countUseTimes)
                --CurrentChooseTime;
            if (cardInfo != null)
            {
                if (cardInfo.YangHuaConfig.GotBuff == 1)
                    ++CurrentChooseTime;

                return cardInfo;
            }

            var currentTheme = CurrentShowTheme();
            var cardsPool = currentTheme.CardsPool;
            var baseWeightList = currentTheme.BaseWeightList;            
            var baseWeightAddList = currentTheme.BaseWeightAddList;

            // BaseWeightList indexes are levels, with 0 the secret level. A level drawn with no
            // cards throws.
            int currentLevel = RandomHelper.RandomByWeight(baseWeightList);
            if (!cardsPool.ContainsKey(currentLevel) || cardsPool[currentLevel].Count == 0)
            {
                throw new System.ArgumentException(string.Format("此次随机到{0}等级位，但本主题不存在该等级卡组", currentLevel));
            }
            int randomResultIndex = RandomHelper.RandomByWeight(cardsPool[currentLevel].Select(e => e.Weight).ToList());
            cardInfo = cardsPool[currentLevel][randomResultIndex];
            // The drawn card drops to 0, then every card in the level, the drawn one included,
            // gains 25, capped at 100. The drawn card ends at 25; a card at 90 ends at 100.
            cardInfo.Weight = 0;
            //选中的卡权重清零后，该等级所有卡权重累加
            cardsPool[currentLevel].ForEach(e =>
            {
                e.Weight += 25;
                if (e.Weight >= 100)
                {
                    e.Weight = 100;
                }
            });
            // The secret level is zeroed for this draw; once SecretLevelTriggerTime reaches
            // SecretCardTriggerTimes its increment is zeroed too, so it stays at 0 until the theme
            // is reset.
            if (currentLevel == 0)
            {
                baseWeightList[currentLevel] = 0;
                ++SecretLevelTriggerTime;
                if (SecretLevelTriggerTime >= currentTheme.StoreThemeConfig.SecretCardTriggerTimes)
                    baseWeightAddList[currentLevel] = 0;
            }
            else if (currentLevel <= currentTheme.StoreThemeConfig.TopThresholdLevel)
            {
                // After TopThresholdTriggerTimes draws from levels 1..TopThresholdLevel, every
                // level from 0 to TopThresholdLevel loses both weight and increment, the secret
                // level included.
                ++TopLevelTriggerTime;
                if (TopLevelTriggerTime >= currentTheme.StoreThemeConfig.TopThresholdTriggerTimes)
                {
                    for (int i = 0; i <= currentTheme.StoreThemeConfig.TopThresholdLevel; i++)
                    {
                        baseWeightList[i] = 0;
                        baseWeightAddList[i] = 0;
                    }
                }
            }
            else if (currentLevel > currentTheme.StoreThemeConfig.TopThresholdLevel
                && currentLevel <= currentTheme.StoreThemeConfig.LowThresholdLevel)
            {
                // Middle levels are zeroed only for one step: the loop below adds their increment
                // back straight away.
                baseWeightList[currentLevel] = 0;
            }
            //权重累加
            for (int i = 0; i < baseWeightList.Count; i++)
            {
                baseWeightList[i] += baseWeightAddList[i];
            }
            choosedCardInfo = cardInfo;
            if (cardInfo.YangHuaConfig.GotBuff == 1)
                ++CurrentChooseTime;

            return cardInfo;
        }

        /// <summary>
        /// 根据秘境顶级卡权重池随机重要卡
        /// </summary>
        public CardInfoModel GetCurrentTopCard()
        {
            // Returns a random card from the lowest-index level whose current weight is positive,
            // starting at the secret level when the random roll is at most SecretCardWeight,
            // otherwise at level 1; null if none qualifies.
            var currentTheme = CurrentShowTheme();
            var baseWeightList = currentTheme.BaseWeightList;

            int startIndex = 0;
            if (RandomHelper.RandomNumber(0, 100) <= CommonData.Instance.SecretCardWeight)
            {
                startIndex = 0; //秘境卡
            }
            else
            {
                startIndex = 1; //第一等级卡
            }

            //从startIndex开始搜索该主题下最重量级的卡包
            for (int i = startIndex; i < baseWeightList.Count; i++)
            {
                if (baseWeightList[i] > 0)
                {
                    return RandomHelper.RandomArray(currentTheme.CardsPool[i]);
                }
            }
            return null;
        }

        public CardInfoModel GetCurrentLowCard()
        {
            var currentTheme = CurrentShowTheme();
            var baseWeightList = currentTheme.BaseWeightList;

            // index counts down so the last two levels are passed over; with six levels the search
            // checks indexes 3, 2, 1, 0 and returns a random card from the first positive one,
            // else null.
            int index = 2;
            //从最后往baseWeightList开始搜索该主题下最不重要的卡包
            for (int i = baseWeightList.Count - 1; i > -1; i--)
            {
                if(baseWeightList[i] > 0 && index <= 0)
                {
                    return RandomHelper.RandomArray(currentTheme.CardsPool[i]);
                }
                index--;
            }
            return null;
        }

        public ThemeInfoModel CurrentShowTheme()
        {
            return uiStoreThemeList[CurrentThemeIndex];
        }

        public int CurrentBuyPrice()
        {
            // Base price plus one step per purchase this theme: base 100, step 20 and two buys
            // give 140.
            return CurrentShowTheme().StoreThemeConfig.ChanceBasePrice + CurrentShowTheme().StoreThemeConfig.ChanceBasePriceAdd * CurrentThemeBuyTimes;
        }

        public CardInfoModel GetTipsChoose()
        {
            CardInfoModel card = GetCurrentLowCard();
            // A hint use is counted even when no card was found.
            --TipsChangeLeft;
            return card;
        }

        public CardInfoModel[] GetTop3Card(ThemeInfoModel theme = null)
        {
            var currentTheme = theme ?? CurrentShowTheme();
            // Uses the config weights, not the live BaseWeightList, so draws do not change the
            // result. Takes the first card of each non-secret level that has cards and a positive
            // configured weight or increment, sorted by ascending Grade. At least three such
            // levels must exist or ElementAt throws, and the query runs again for each ElementAt.
            var topCardList = currentTheme.CardsPool
                .Where(e => e.Key > 0
                    && e.Value.Count > 0
                    && (currentTheme.StoreThemeConfig.Weight[e.Key] > 0 || currentTheme.StoreThemeConfig.WeightAdd[e.Key] > 0))
                .Select(e => e.Value.First())
                .OrderBy(e => e.YangHuaConfig.Grade)
                .Take(3);
            _titleCardArr[0] = topCardList.ElementAt(0);
            _titleCardArr[1] = topCardList.ElementAt(1);
            _titleCardArr[2] = topCardList.ElementAt(2);
            return _titleCardArr;
        }

        #region 通用提示
        public string CommonContent;
        public CommonContentType CommonType;
        public Action CommonYesHandler;
        public Action CommonNoHandler;
        public enum CommonContentType
        {
            /// <summary>
            /// 金币不足
            /// </summary>
            LackGold,
            /// <summary>
            /// 重新出牌剩余次数不足
            /// </summary>
            LackTime,
            /// <summary>
            /// 退出确认
            /// </summary>
            ExitComfirm,
            /// <summary>
            /// 购买
            /// </summary>
            BuyConfirm,
        }

        /// <summary>
        /// All four fields are overwritten on each call; omitted callbacks become null and the type
        /// defaults to ExitComfirm.
        /// </summary>
        public void SetCommonContentType(string content, CommonContentType CommonContentType = CommonContentType.ExitComfirm, Action yesCallback = null, Action noCallBack = null)
        {
            CommonContent = content;
            CommonType = CommonContentType;
            CommonYesHandler = yesCallback;
            CommonNoHandler = noCallBack;
        }
        #endregion

    }
}
