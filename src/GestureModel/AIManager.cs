/*
 * Drives the enemy's turn in a card-flipping gesture game. When a round-show-over message names
 * the enemy round, it draws a weighted random count of cards to flip. It then searches for a swipe
 * that flips exactly that many cards. Install subscribes OnChangeRound to the message bus and
 * Uninstall removes it, so Install must run before any AI turn. OnChangeRound reads the current
 * enemy config and passes the count to AiBackCard, which tests candidate swipes with IsCanBack and
 * sends the first match to TouchScreenManager.AITouchEnd as a start and end point.
 */
using DG.Tweening;
using ILRBaseModel.Singleton;
using LitFramework.Persistent;
using System;
using UnityEngine;

namespace GestureModel
{
    public class AIManager : Singleton<AIManager>, ISceneManager
    {
        /// <summary>
        /// Guards Install so the RoundShowOver handler is registered only once; Uninstall clears it
        /// so a later Install can register again.
        /// </summary>
        private bool isInite = false;

        public void Install()
        {
            if (isInite)
                return;

            LitFramework.Singleton.Singleton<MsgManager>.Instance.Register(UIMsg.RoundShowOver, OnChangeRound);

            isInite = true;
        }

        void OnChangeRound(MsgArgs msgArgs)
        {
            // With no live cards there is no card to aim a swipe at, so the turn is skipped.
            if (BattleYangHuaManager.Instance.LiveBattleYangHuaList.Count == 0)
                return;
            // Only the enemy round triggers the AI; other rounds are ignored.
            if (msgArgs.Get<RoundTP>(0) == RoundTP.Enemy)
            {
                int tmp = 0;
                // AIRandom maps a card count (key) to its weight (value); this first pass sums the
                // weights.
                foreach (var item in GestureModelManager.Instance.CurEnemyConfig.AIRandom)
                {
                    tmp += item.Value;
                }
                // Unity's integer Range excludes its upper bound, so the roll is 1..tmp, one value
                // per unit of weight. With the <= test each entry gets Value chances. For weights
                // {1:3, 2:1}, tmp is 4; rolls 1..3 pick 1 and roll 4 picks 2.
                int tmpRandom = UnityEngine.Random.Range(1, tmp + 1);
                tmp = 0;
                // If no entry reaches the roll, resultNum stays 0 and the AI falls back to a
                // forced flip.
                int resultNum = 0;
                foreach (var item in GestureModelManager.Instance.CurEnemyConfig.AIRandom)
                {
                    tmp += item.Value;
                    if (tmpRandom <= tmp)
                    {
                        resultNum = item.Key;
                        break;
                    }
                }
                // The count is capped at the number of live cards, so a drawn 3 with two live
                // cards becomes 2.
                if (resultNum > BattleYangHuaManager.Instance.LiveBattleYangHuaList.Count)
                    resultNum = BattleYangHuaManager.Instance.LiveBattleYangHuaList.Count;

                Log.Info("随机AI拍翻数量" + resultNum.ToString(), LogColor.red);
                AiBackCard(resultNum);
            }
        }

    
        /// <summary>
        /// Looks for a swipe that flips resultCardNum cards and sends it to AITouchEnd. Every start
        /// and end point has z set to 0.
        /// </summary>
        void AiBackCard(int resultCardNum)
        {
            if (resultCardNum < 0)
                return;
            int num = BattleYangHuaManager.Instance.LiveBattleYangHuaList.Count;
            int startIndex = 0;
            // A single card gets no search; its swipe is built directly from the intensity table.
            if (num == 1)
            {
                var yangHua = BattleYangHuaManager.Instance.LiveBattleYangHuaList[0];
                if (resultCardNum == 0)//直接强翻
                {
                    // Forced flip uses a random direction from the unit circle. The intensity is
                    // drawn between 1% of the first table entry and that entry. dy moves the start
                    // point off the card center by the gap below the maximum, and initDy sets the
                    // stroke length from the maximum.
                    Vector3 dir = UnityEngine.Random.insideUnitCircle;
                    float min = 0;
                    float max = BattleGestureModelData.Instance.BackNumToIntensity[resultCardNum];
                    float ram = UnityEngine.Random.Range(min + (max - min) / 100, max);
                    var dy = (max - ram) / (BattleGestureModelData.Instance.IntensityPram);
                    var initDy = (max / BattleGestureModelData.Instance.InitIntensityPram);
                    var bigtarget = yangHua.transform.position;
                    bigtarget.z = 0;
                    var dyTmp = bigtarget + dir.normalized * dy;
                    dyTmp.z = 0;
                    var FristtmpTarget = dyTmp + dir * initDy;
                    FristtmpTarget.z = 0;
                    TouchScreenManager.Instance.AITouchEnd(dyTmp, FristtmpTarget);
                }
                else
                {
                    Vector3 dirXZ = yangHua.transform.right;
                    dirXZ.z = yangHua.transform.up.z;
                    // The swipe runs along the card's right axis, with its sign reversed when the
                    // card's forward vector points against it, so the stroke follows the card's
                    // tilt.
                    Vector3 dir = Vector3.Dot(yangHua.transform.forward, dirXZ) >= 0 ? yangHua.transform.right : -yangHua.transform.right;
                    dir.z = 0;
                    // Picks an odd turn index. For MaxTurnNum 5 the roll is 0..3, where 0 or 1
                    // gives 1 and 2 or 3 gives 3. An odd index n uses the intensity band between
                    // table entries n-1 and n.
                    int randomNum = UnityEngine.Random.Range(0, BattleYangHuaManager.Instance.MaxTurnNum / 2 * 2);
                    randomNum = randomNum / 2 * 2 + 1;
                    float min = BattleGestureModelData.Instance.BackNumToIntensity[randomNum-1];
                    float max = BattleGestureModelData.Instance.BackNumToIntensity[randomNum];
                    float ram = UnityEngine.Random.Range(min + (max - min) / 100, max);
                    var dy = (max - ram) / BattleGestureModelData.Instance.IntensityPram;
                    var initDy = (max / BattleGestureModelData.Instance.InitIntensityPram);
                    var bigtarget = yangHua.transform.position;
                    bigtarget.z = 0;
                    var dyTmp = bigtarget + dir.normalized * dy;
                    dyTmp.z = 0;
                    var FristtmpTarget = dyTmp + dir * initDy;
                    FristtmpTarget.z = 0;
                    TouchScreenManager.Instance.AITouchEnd(dyTmp, FristtmpTarget);

                }
                Log.Info("AI拍翻数量" + resultCardNum.ToString(), LogColor.orange);
                return;
            }
            else
            {
                // The search starts at a random card and wraps around, so with 4 cards and
                // startIndex 2 the order is 2, 3, 0, 1.
                startIndex = UnityEngine.Random.Range(0, num);
            }
            for (int i = 0; i < num; i++)
            {
                int TobackIndex = i + startIndex;
                if (TobackIndex >= num)
                    TobackIndex %= num;             
                var yangHua = BattleYangHuaManager.Instance.LiveBattleYangHuaList[TobackIndex];
                // coverCount is 1 plus each other overlapping card at a lower z. The intensity
                // band below is multiplied by it, so a card with more cards counted against it
                // needs a stronger swipe.
                int coverCount = 1;
                foreach (var item in BattleYangHuaManager.Instance.LiveBattleYangHuaList)
                {
                    if(item != yangHua)
                    {
                        if (yangHua.IsInRect(item))//被覆盖层数问题
                        {
                            if (item.transform.position.z < yangHua.transform.position.z)//确保翻的牌在下面
                                coverCount++;
                        }
                    }
                }
                Vector3 targetBase = yangHua.transform.position;
                // Turn indexes step by 2 from a random start, wrap modulo MaxTurnNum and are then
                // forced odd. For MaxTurnNum 4 and start 3 the raw values 3, 5, 7 become 3, 1, 3.
                int startTurnTmp = UnityEngine.Random.Range(0, BattleYangHuaManager.Instance.MaxTurnNum+1);
                for (int turnNum = 0; turnNum <= BattleYangHuaManager.Instance.MaxTurnNum; turnNum+=2)
                {
                    int turnUseNum = startTurnTmp + turnNum;
                    if (turnUseNum >= BattleYangHuaManager.Instance.MaxTurnNum)
                        turnUseNum %= BattleYangHuaManager.Instance.MaxTurnNum;
                    turnUseNum = turnUseNum / 2 * 2 + 1;//用于判断是否翻的牌是围着中心点

                    // Index 1 has no lower table entry in use, so its band starts at 0.001.
                    float tmpMin = 0.001f;
                    if (turnUseNum - 1 > 0)
                        tmpMin = BattleGestureModelData.Instance.BackNumToIntensity[turnUseNum - 1];
                    float tmpMax = BattleGestureModelData.Instance.BackNumToIntensity[turnUseNum];
                    // Both bounds are capped at IntensityMax. When the cap makes them equal, the
                    // while loop below does not run for this turn index.
                    tmpMin = Mathf.Min(BattleGestureModelData.Instance.IntensityMax, tmpMin * coverCount);
                    tmpMax = Mathf.Min(BattleGestureModelData.Instance.IntensityMax, tmpMax * coverCount);
                    // Lengths are probed from just above the band's floor up to its ceiling in
                    // AICheckSpace steps. Each length is divided by InitIntensityPram to get the
                    // swipe distance.
                    float checkLen = tmpMin + BattleGestureModelData.Instance.AICheckSpace / 100;
                    while  (checkLen < tmpMax)
                    {
                        float initLen = checkLen / BattleGestureModelData.Instance.InitIntensityPram;
                        // A random quarter-turn offset means the angle sweep does not always begin
                        // at the card's up axis.
                        var checkAngelscope = UnityEngine.Random.Range(0, 4) * 90;
                        for (float angle = 0; angle < 360; angle += BattleGestureModelData.Instance.AICheckAngelSpace)
                        {
                            //方案一，角度检测
                            float angleUse = angle + checkAngelscope;
                            // The angle is below 360 and the offset at most 270, so one
                            // subtraction brings the sum back into range.
                            if (angleUse > 360)
                                angleUse -= 360;
                            Vector3 dir = Quaternion.AngleAxis(angleUse, Vector3.forward) * yangHua.transform.up;
                            dir.z = 0;
                            var bigtarget = targetBase + dir * initLen;
                            Vector3 curTmp = targetBase;
                            curTmp.z = 0;
                            bigtarget.z = 0;
                            int tmpNum = 0;
                            // Every live card, including the target, is tested against this swipe.
                            // Only an exact match with resultCardNum is accepted; a larger count
                            // is rejected.
                            foreach (var item in BattleYangHuaManager.Instance.LiveBattleYangHuaList)
                            {
                                if (item.IsCanBack(curTmp, bigtarget))
                                {
                                    tmpNum++;
                                }
                            }
                            if (tmpNum == resultCardNum)
                            {
                                Log.Info("AI拍翻数量" + resultCardNum.ToString(), LogColor.orange);
                                TouchScreenManager.Instance.AITouchEnd(curTmp, bigtarget);
                                return;
                            }
                        }
                        //方案二，牌的矩形边界检测
                        {
                            // A second candidate at the same length swipes along the card's right
                            // axis, signed as in the single-card branch.
                            var dirXZ = yangHua.transform.right;
                            dirXZ.z = yangHua.transform.up.z;
                            var dir = Vector3.Dot(yangHua.transform.forward, dirXZ) >= 0 ? yangHua.transform.right : -yangHua.transform.right;
                            dir.z = 0;
                            var bigtarget = targetBase + dir * initLen;
                            Vector3 curTmp = targetBase;
                            curTmp.z = 0;
                            bigtarget.z = 0;
                            int tmpNum = 0;
                            foreach (var item in BattleYangHuaManager.Instance.LiveBattleYangHuaList)
                            {
                                if (item.IsCanBack(curTmp, bigtarget))
                                {
                                    tmpNum++;
                                }
                            }
                            if (tmpNum == resultCardNum)
                            {
                                Log.Info("AI拍翻数量" + resultCardNum.ToString(), LogColor.orange);
                                TouchScreenManager.Instance.AITouchEnd(curTmp, bigtarget);
                                return;
                            }
                        }

                        checkLen += BattleGestureModelData.Instance.AICheckSpace;
                    }
                }
            }
            // No candidate flipped zero cards, so a zero count uses the same forced flip as the
            // single-card case, aimed at the card the search started from.
            if (resultCardNum == 0)
            {
                var yangHua = BattleYangHuaManager.Instance.LiveBattleYangHuaList[startIndex];
                Vector3 dir = UnityEngine.Random.insideUnitCircle;
                float min = 0;
                float max = BattleGestureModelData.Instance.BackNumToIntensity[resultCardNum];
                float ram = UnityEngine.Random.Range(min + (max - min) / 100, max);
                var dy = (max - ram) / (BattleGestureModelData.Instance.IntensityPram);
                var initDy = (max / BattleGestureModelData.Instance.InitIntensityPram);
                var bigtarget = yangHua.transform.position;
                bigtarget.z = 0;
                var dyTmp = bigtarget + dir.normalized * dy;
                dyTmp.z = 0;
                var FristtmpTarget = dyTmp + dir * initDy;
                FristtmpTarget.z = 0;
                TouchScreenManager.Instance.AITouchEnd(dyTmp, FristtmpTarget);
                Log.Info("AI拍翻数量" + resultCardNum.ToString(), LogColor.orange);
                return;
            }
            // When no swipe flips exactly resultCardNum cards, the search retries with one fewer.
            // The recursion stops at the resultCardNum == 0 branch above, and the check at the top
            // guards against going negative.
            AiBackCard(resultCardNum-1);

        }


        /// <summary>
        /// Nothing runs per frame; the AI acts only on RoundShowOver.
        /// </summary>
        public void OnUpdate()
        {

        }

        /// <summary>
        /// Removes the handler and resets the guard, so Install can subscribe again later.
        /// </summary>
        public void Uninstall()
        {
            LitFramework.Singleton.Singleton<MsgManager>.Instance.UnRegister(UIMsg.RoundShowOver, OnChangeRound);

            isInite = false;
        }
    }
}
