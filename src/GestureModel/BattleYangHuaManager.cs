/*
 * Spawns and tracks the battle's yanghua cards, and moves strayed cards back into the card area
 * between rounds. Install reads the card and destroy area collider sizes into local rects and
 * registers the message handlers that Uninstall removes, so Install must run before any other
 * method. On scene load, self cards and then enemy cards are placed one per configured interval on
 * free cells of a grid over the card area, chosen at random and weighted away from live cards.
 * After attacks, any live card outside the destroy rect is moved back onto a free cell. The round
 * changes when the ResetCardsPosEnd countdown reaches zero.
 */
using DG.Tweening;
using ILRBaseModel.Singleton;
using LitFramework;
using LitFramework.LitTool;
using LitFramework.Persistent;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GestureModel
{
    public class BattleYangHuaManager : Singleton<BattleYangHuaManager>, ISceneManager
    {
        /// <summary>
        /// Holds every spawned card, dead or alive; Uninstall destroys each one's GameObject.
        /// </summary>
        public List<BattleYangHuaControl> BattleYangHuaList = new List<BattleYangHuaControl>();
        public Transform m_YangHuaParent;
        private BoxCollider2D m_cardArea;
        private BoxCollider2D m_destroyArea;
        /// <summary>
        /// Free cell centres in the card area's local space; spawning and resetting rebuild it, and
        /// each cell is removed as soon as a card takes it.
        /// </summary>
        private List<Vector2> m_posList = new List<Vector2>();
        private Vector2 m_YangHuaSize = new Vector2(9f, 9f);
        /// <summary>
        /// Used as the z of every spawned or reset card's world position.
        /// </summary>
        private float m_floorHight;
        private bool isInite = false;
        /// <summary>
        /// Card area bounds in the collider's local space, centred on its origin: a size of (10, 6)
        /// gives a rect from (-5, -3) to (5, 3).
        /// </summary>
        public Rect m_CardAreraRect;
        public Rect m_DestroyAreraRect;

        WaitForSeconds m_interval;

        /// <summary>
        /// Largest key of BackNumToIntensity, or 0 if it is empty or every key is negative.
        /// </summary>
        public int MaxTurnNum;

        /// <summary>
        /// YangHuaDeath moves a card from LiveBattleYangHuaList to this list; spawning weights and
        /// resets look only at the live list.
        /// </summary>
        public List<BattleYangHuaControl> DeathBattleYangHuaList = new List<BattleYangHuaControl>();
        public List<BattleYangHuaControl> LiveBattleYangHuaList = new List<BattleYangHuaControl>();

        /// <summary>
        /// Effects gathered over one round; cleared on ChangeRound, and sorted and played in
        /// OnEndTouch.
        /// </summary>
        public List<YangHuaParabolaAttackedEffectElement> RoundParabolaAttackedEffectList = new List<YangHuaParabolaAttackedEffectElement>();
        public void Install()
        {
            // GameObject.Find returns null when no object of that name is active, so the scene
            // must contain @YangHua, @Area and @DestroyArea, the last two with a BoxCollider2D.
            m_YangHuaParent = GameObject.Find("@YangHua").transform;

            m_cardArea = GameObject.Find("@Area").GetComponent<BoxCollider2D>();
            // The collider is switched on only while its size is read and left disabled; this
            // class uses only its size and transform.
            m_cardArea.enabled = true;
            m_CardAreraRect = new Rect(-m_cardArea.size * 0.5f, m_cardArea.size);
            m_cardArea.enabled = false;

            m_destroyArea = GameObject.Find("@DestroyArea").GetComponent<BoxCollider2D>();
            m_destroyArea.enabled = true;
            m_DestroyAreraRect = new Rect(-m_destroyArea.size * 0.5f, m_destroyArea.size);
            m_destroyArea.enabled = false;

            isInite = true;
            // Cached once and shared by the spawn and reset coroutines, so a later change to
            // CreateYanghuaIntervalTime has no effect until the next Install.
            m_interval = new WaitForSeconds(CommonData.Instance.CreateYanghuaIntervalTime);

            var dataList = BattleGestureModelData.Instance.BackNumToIntensity;
            int iMax = 0;
            foreach (var iter in dataList)
            {
                if (iMax < iter.Key)
                {
                    iMax = iter.Key;
                }
            }
            MaxTurnNum = iMax;
            // Each Register here is matched by an UnRegister in Uninstall; a new handler must be
            // added to both places.
            LitFramework.Singleton.Singleton<MsgManager>.Instance.Register<BattleMsg>(BattleMsg.SceneLoadEnd, OnCreateYangHua);
            LitFramework.Singleton.Singleton<MsgManager>.Instance.Register<BattleMsg>(BattleMsg.ChangeRound, OnChangeRound);
            LitFramework.Singleton.Singleton<MsgManager>.Instance.Register<BattleMsg>(BattleMsg.CardsIsReady, OnCheckBattleBegin);
            LitFramework.Singleton.Singleton<MsgManager>.Instance.Register<BattleMsg>(BattleMsg.ExcuteEffect, OnEndTouch);
        }

        /// <summary>
        /// Resets per-round state: the effect list and the attack count that Attacked compares with
        /// the live card count.
        /// </summary>
        private void OnChangeRound(MsgArgs msgArgs)
        {
            RoundParabolaAttackedEffectList.Clear();
            m_AttackedCount = 0;
        }

        private void OnEndTouch(MsgArgs msgArgs)
        {
            // Argument 0 is the current local touch position and argument 1 is the previous one.
            Vector3 curLocalPos = msgArgs.Get<Vector3>(0);
            Vector3 lastLocalPos = msgArgs.Get<Vector3>(1);

            foreach (var element in BattleYangHuaList)
            {
                element.OnEndTouch(curLocalPos, lastLocalPos);
            }

            // Every card handles the touch before the effects are sorted, and every effect resets
            // its position before any effect starts its animation.
            RoundParabolaAttackedEffectList.Sort( YangHuaParabolaAttackedEffectElement.Sort);

            foreach (var element in RoundParabolaAttackedEffectList)
            {
                element.ResetPos();
            }
            foreach (var element in RoundParabolaAttackedEffectList)
            {
                element.StartPlayAni();
            }
        }
        //总牌数
        int _totalCardsFallCount = 0;

        /// <summary>
        /// ICreateYangHua sets the countdown to the total card count, and each CardsIsReady message
        /// subtracts one; at zero or below, FirstRound is broadcast with the current round. With no
        /// cards, nothing is broadcast until a message arrives.
        /// </summary>
        private void OnCheckBattleBegin(MsgArgs msgArgs = null)
        {
            _totalCardsFallCount--;
            if (_totalCardsFallCount <= 0)
            {
                LitFramework.Singleton.Singleton<MsgManager>.Instance.Broadcast<BattleMsg>(BattleMsg.FirstRound, new MsgArgs(ILRBaseModel.Singleton.Singleton<GestureModelManager>.Instance.CurRound));

            }
        }

        public void OnCreateYangHua(MsgArgs msgArgs = null)
        {
            // This singleton is not a MonoBehaviour, so the coroutine runs on LitTool's
            // MonoBehaviour.
            LitTool.MonoBehaviour.StartCoroutine(ICreateYangHua());
        }
        IEnumerator ICreateYangHua()
        {
            m_posList.Clear();
            List<YangHuaAttr> _SelfYangHuaList = Singleton<GestureModelManager>.Instance.GetSelfYangHuaAttrs();
            List<YangHuaAttr> _EnemyYangHuaList = Singleton<GestureModelManager>.Instance.GetEnemyYangHuaAttrs();

            Vector2 _AreaSize = m_cardArea.size;

            int _XNum = CommonData.Instance.CardDownAreaXNum;
            int _YNum= CommonData.Instance.CardDownAreaYNum;
            // Example: area (10, 6) with a 5 by 3 grid gives cells of (2, 2), a start of (-4, -2),
            // and cell centres at x = -4, -2, 0, 2, 4 and y = -2, 0, 2.
            Vector2 _OnePosSize = new Vector2(_AreaSize.x / _XNum, _AreaSize.y / _YNum);
            Vector2 _startPoint = -_AreaSize * 0.5f + _OnePosSize * 0.5f;
            // Set before any card spawns, so CardsIsReady messages from early cards count down the
            // full total.
            _totalCardsFallCount = _SelfYangHuaList.Count + _EnemyYangHuaList.Count;
            for (int x = 0; x < _XNum; x++)
            {
                for (int y = 0; y < _YNum; y++)
                {
                    Vector2 _posOne = new Vector2(_startPoint.x + _OnePosSize.x * x, _startPoint.y + _OnePosSize.y * y);
                    m_posList.Add(_posOne);
                }
            }
            for (int i = 0; i < _SelfYangHuaList.Count; i++)
            {
                YangHuaAttr _yangHuaOne = _SelfYangHuaList[i];
                // RandomPos returns a local cell; with z cleared, TransformPoint maps it to world
                // space, and the floor height then replaces z.
                Vector3 worldPos = RandomPos();
                worldPos.z = 0;
                Vector3 _WordPos = m_cardArea.transform.TransformPoint(worldPos);
                _WordPos.z = m_floorHight;
          
                CreateOneYangHua(_yangHuaOne, i, RoundTP.Self, _WordPos);
                // Each card goes into the live list as it is created, so later RandomPos calls
                // weight against the cards already placed.
                yield return m_interval;
            }

            for (int index = 0; index < _EnemyYangHuaList.Count; index++)
            {
                YangHuaAttr _yangHuaOne = _EnemyYangHuaList[index];
                Vector3 worldPos = RandomPos();
                worldPos.z = 0;
                Vector3 _WordPos = m_cardArea.transform.TransformPoint(worldPos);
                _WordPos.z = m_floorHight;

                CreateOneYangHua(_yangHuaOne, index, RoundTP.Enemy, _WordPos);
                yield return m_interval;

            }

        }

        /// <summary>
        /// Picks a free cell and removes it from the list. An empty list logs an error and returns
        /// the area origin. With two or fewer cells, the pick is uniform. Otherwise each cell's
        /// weight is the product of its distances to every live card, and any distance under that
        /// card's Size.y is multiplied by 0.001. Example: Size.y 2, one cell at distance 1 gets
        /// weight 0.001 and one at distance 4 gets 4, so the far cell is about 4000 times likelier.
        /// With no live cards every weight stays 1.
        /// </summary>
        Vector2 RandomPos()
        {
            Vector2 _resultPos = Vector2.zero;
            if (m_posList.Count == 0)
            {
                Log.Error("策划同学检查一下，CommonData区域细分方格没有牌多!!!", LogColor.white);
                return _resultPos;
            }
            if (m_posList.Count <= 2)
            {
                int index = UnityEngine.Random.Range(0, m_posList.Count);
                _resultPos = m_posList[index];
                m_posList.RemoveAt(index);
                return _resultPos;
            }
            //根据与牌的距离加权，离牌越近权值越低
            m_PosListWeight.Clear();
            for (int i = 0; i < m_posList.Count; i++)
            {
                m_PosListWeight.Add(1);
            }
            foreach (var _yangHuaOneControl in LiveBattleYangHuaList)
            {
                Vector2 _yangHuaPos = _yangHuaOneControl.transform.position;
                for (int i = 0; i < m_posList.Count; i++)
                {
                    float _dis = Vector2.Distance(_yangHuaPos, m_posList[i]);
                    if (_dis < _yangHuaOneControl.Size.y)
                    {
                        _dis *= 0.001f;
                    }
                    m_PosListWeight[i] = m_PosListWeight[i] * _dis;
                }
            }
            float _fAllWeight = 0.0f;
            for (int i = 0; i < m_PosListWeight.Count; i++)
            {
                _fAllWeight += m_PosListWeight[i];
            }
            // Roulette pick: a random value in [0, total] falls into the first cell whose running
            // sum reaches it. With weights 1 and 3, a draw of 2.5 passes sum 1 and stops at sum 4,
            // so index 1 is chosen.
            float _frandom = UnityEngine.Random.Range(0.0f, _fAllWeight);
            int _posIndex = 0;
            float _fAllLeft = 0.0f;
            for (int i = 0; i < m_PosListWeight.Count; i++)
            {
                _fAllLeft += m_PosListWeight[i];
                if (_frandom <= _fAllLeft)
                {
                    _posIndex = i;
                    break;
                }
            }

            _resultPos = m_posList[_posIndex];
            m_posList.RemoveAt(_posIndex);

            return _resultPos;
        }

        /// <summary>
        /// Reused buffer whose indices match m_posList for the current call.
        /// </summary>
        private List<float> m_PosListWeight = new List<float>();

        /// <summary>
        /// Names the card from its side and index, for example YangHuaSelf0. The parent is set
        /// before the world position is assigned. The card is initialised before it joins both
        /// lists.
        /// </summary>
        void CreateOneYangHua(YangHuaAttr yangHuaAttr, int index, RoundTP aType, Vector3 aPos)
        {
            BattleYangHuaControl one = LitFramework.Singleton.Singleton<RsLoadManager>.Instance.Get<GameObject>("Prefabs/Scene/GestureModelYangHua/YanghuaFold").GetComponent<BattleYangHuaControl>();
            one.gameObject.name = "YangHua" + aType.ToString() + index.ToString();
            one.transform.SetParent(m_YangHuaParent);
            one.transform.position = aPos;
            one.transform.localRotation = Quaternion.identity;

            one.Inite(yangHuaAttr, aType);
            BattleYangHuaList.Add(one);
            LiveBattleYangHuaList.Add(one);
        }

        

        public void Uninstall()
        {
            // Resets state and destroys every spawned card, then removes the four handlers that
            // Install registered.
            m_AttackedCount = 0;
            isInite = false;
            foreach (var one in BattleYangHuaList)
            {
                RsLoadManagerSystem.Destroy(one.gameObject);
            }
            BattleYangHuaList.Clear();
            DeathBattleYangHuaList.Clear();
            LiveBattleYangHuaList.Clear();
            m_AttackedYangHuaList.Clear();
            m_YangHuaParent = null;
            LitFramework.Singleton.Singleton<MsgManager>.Instance.UnRegister<BattleMsg>(BattleMsg.SceneLoadEnd, OnCreateYangHua);
            LitFramework.Singleton.Singleton<MsgManager>.Instance.UnRegister<BattleMsg>(BattleMsg.ExcuteEffect, OnEndTouch);
            LitFramework.Singleton.Singleton<MsgManager>.Instance.UnRegister<BattleMsg>(BattleMsg.ChangeRound, OnChangeRound);
            LitFramework.Singleton.Singleton<MsgManager>.Instance.UnRegister<BattleMsg>(BattleMsg.CardsIsReady, OnCheckBattleBegin);
        }

        public void OnUpdate()
        {

        }

        /// <summary>
        /// Credits the side of SGameManager's current round: Killer is 0 on the Self round and 1
        /// otherwise, and DeathIndex is that side's current score. The card then moves from the
        /// live list to the dead list, and DeathYangHua is broadcast with it.
        /// </summary>
        public void YangHuaDeath(BattleYangHuaControl battleYangHuaControl)
        {
            battleYangHuaControl.Killer = 
                ILRBaseModel.Singleton.Singleton<SGameManager>.Instance.CurRound == RoundTP.Self ? 0 : 1;
            battleYangHuaControl.DeathIndex =
                ILRBaseModel.Singleton.Singleton<SGameManager>.Instance.CurRound == RoundTP.Self
                ? ILRBaseModel.Singleton.Singleton<UIBattleModel>.Instance.MyScore : ILRBaseModel.Singleton.Singleton<UIBattleModel>.Instance.EnemeyScore;
            DeathBattleYangHuaList.Add(battleYangHuaControl);
            LiveBattleYangHuaList.Remove(battleYangHuaControl);

            LitFramework.Singleton.Singleton<MsgManager>.Instance.Broadcast<BattleMsg>(BattleMsg.DeathYangHua, new MsgArgs(battleYangHuaControl));

        }

        public void AddAttackedYangHua(BattleYangHuaControl battleYangHuaControl)
        {
            m_AttackedYangHuaList.Add(battleYangHuaControl);
        }

        public void DelAttackedYangHua(BattleYangHuaControl battleYangHuaControl)
        {
            // Returning early on an empty list stops a stray removal from starting a reset check.
            // Removing the last card starts it.
            if(m_AttackedYangHuaList.Count == 0)
            {
                return;
            }
            m_AttackedYangHuaList.Remove(battleYangHuaControl);
            if (m_AttackedYangHuaList.Count == 0)
            {
                ResetOverAreaCardPos();
            }
        }

        public List<BattleYangHuaControl> GetBattleYangHuaControl()
        {
            return m_AttackedYangHuaList;
        }

        int m_AttackedCount = 0;
        /// <summary>
        /// Counts attacks in this round; the reset check runs once the count reaches the live card
        /// count with no card still being attacked. Example: with 3 live cards, the third call
        /// triggers it if the list is empty.
        /// </summary>
        public void Attacked()
        {
            m_AttackedCount++;
            if (m_AttackedCount >= LiveBattleYangHuaList.Count && m_AttackedYangHuaList.Count == 0)
            {
                ResetOverAreaCardPos();
            }
        }

        /// <summary>
        /// Cards still to settle before the round can change, counted down by ResetCardsPosEnd.
        /// </summary>
        int m_NeedResetCards = 0;
        /// <summary>
        /// Sets the countdown to the live card count. If any live card lies outside the destroy
        /// rect, IResetYangHua starts after CheckTime; otherwise the round changes at once.
        /// </summary>
        void ResetOverAreaCardPos()
        {
            m_NeedResetCards = LiveBattleYangHuaList.Count;

            bool isNeed = false;
            for (int i = 0; i < LiveBattleYangHuaList.Count; i++)
            {
                BattleYangHuaControl _yangHuaOne = LiveBattleYangHuaList[i];
                if (IsOverDestroyAreaRect(_yangHuaOne.transform.position))
                {
                    isNeed = true;
                    break;
                }
            }

            if (isNeed)
            {
                LitTool.DelayPlayFunction( BattleGestureModelData.Instance.CheckTime, () =>
                {
                   LitTool.MonoBehaviour.StartCoroutine(IResetYangHua());
                }, true, true);
            }
            else
            {
                ILRBaseModel.Singleton.Singleton<GestureModelManager>.Instance.ChangeRound();
            }
        }


        public void ResetCardsPosEnd()
        {
            // The guard keeps extra calls from changing the round a second time; only the call
            // that brings the count to zero calls ChangeRound.
            if(m_NeedResetCards <= 0)
            {
                return;
            }
            m_NeedResetCards--;
            if (m_NeedResetCards <= 0)
            {
                ILRBaseModel.Singleton.Singleton<GestureModelManager>.Instance.ChangeRound();
            }
        }
        IEnumerator IResetYangHua()
        {
            m_posList.Clear();
            Vector2 _AreaSize = m_cardArea.size;

            int _XNum = CommonData.Instance.CardDownAreaXNum;
            int _YNum = CommonData.Instance.CardDownAreaYNum;

            //如果存活的牌比区域的多可能会有很多边牌悬空放置
            //所以补充细分区域到存活牌数

            if (_XNum * _YNum < LiveBattleYangHuaList.Count)
            {
                // Example: a 3 by 2 grid has 6 cells, so with 8 live cards it becomes 8 by 8,
                // giving 64 cells.
                _XNum = LiveBattleYangHuaList.Count;
                _YNum = LiveBattleYangHuaList.Count;
            }

            Vector2 _OnePosSize = new Vector2(_AreaSize.x / _XNum, _AreaSize.y / _YNum);
            Vector2 _startPoint = -_AreaSize * 0.5f + _OnePosSize * 0.5f;
            for (int x = 0; x < _XNum; x++)
            {
                for (int y = 0; y < _YNum; y++)
                {
                    Vector2 _posOne = new Vector2(_startPoint.x + _OnePosSize.x * x, _startPoint.y + _OnePosSize.y * y);
                    m_posList.Add(_posOne);
                }
            }

            // First pass: each card still inside the destroy rect keeps its place, claims the
            // nearest cell within width plus height so that cell is not handed out again, and
            // counts as settled.
            for (int i = 0; i < LiveBattleYangHuaList.Count; i++)
            {
                BattleYangHuaControl _yangHuaOne = LiveBattleYangHuaList[i];
                if (!IsOverDestroyAreaRect(_yangHuaOne.transform.position))
                {
                    //移除最近的可用区域
                    float _distanceMin = _AreaSize.x + _AreaSize.y;
                    int _tempMinIndex = -1;
                    for (int j = 0; j < m_posList.Count; j++)
                    {
                        Vector2 _posOne = m_posList[j];
                        float _distanceOne = Vector2.Distance(_yangHuaOne.transform.position, _posOne);
                        if (_distanceMin > _distanceOne)
                        {
                            _distanceMin = _distanceOne;
                            _tempMinIndex = j;
                        }
                    }

                    if (_tempMinIndex > -1)
                    {
                        m_posList.RemoveAt(_tempMinIndex);
                    }
                    ResetCardsPosEnd();
                }
            }

            // Second pass: each card outside the destroy rect gets a weighted free cell and
            // animates there, one per interval; this loop does not count these cards down.
            for (int i = 0; i < LiveBattleYangHuaList.Count; i++)
            {
                BattleYangHuaControl _yangHuaOne = LiveBattleYangHuaList[i];
                if (IsOverDestroyAreaRect(_yangHuaOne.transform.position))
                {
                    Vector3 worldPos = RandomPos();
                    worldPos.z = 0;
                    Vector3 _WordPos = m_cardArea.transform.TransformPoint(worldPos);
                    _WordPos.z = m_floorHight;
                    _yangHuaOne.ResetPosAni(_WordPos);
                    yield return m_interval;
                }
            }
        }

        /// <summary>
        /// Returns true when the point lies outside the card rect, after mapping it into the
        /// collider's local space and dropping z.
        /// </summary>
        public bool IsOverCardAreaRect(Vector3 aWordPos)
        {
            Vector3 _worldPos = m_cardArea.transform.InverseTransformPoint(aWordPos);
            _worldPos.z = 0;
            if (m_CardAreraRect.Contains(_worldPos))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same test against the destroy rect: true means the point lies outside it.
        /// </summary>
        public bool IsOverDestroyAreaRect(Vector3 aWordPos)
        {
            Vector3 _worldPos = m_destroyArea.transform.InverseTransformPoint(aWordPos);
            _worldPos.z = 0;
            if (m_DestroyAreraRect.Contains(_worldPos))
            {
                return false;
            }
            return true;
        }


        //判断区域外坐标接触的边
        //输出为法向量
        public Vector3 InCardArea(Vector3 aWordPos, out Vector3 interStart, out Vector3 interEnd)
        {
            // Tests the sides in the order top, right, left, bottom, so a point both above and to
            // the right counts as top. Inside the rect, the normal and both edge points are zero.
            // Otherwise interStart and interEnd are the world endpoints of that edge, and the
            // result is a unit vector from interEnd to a third corner. In local axes this vector
            // points inward: (0, -1) for top, (-1, 0) for right, (1, 0) for left and (0, 1) for
            // bottom.
            Vector3 _worldPos = m_cardArea.transform.InverseTransformPoint(aWordPos);

            Vector3 _Max = m_CardAreraRect.max;
            Vector3 _Min = m_CardAreraRect.min;

            Vector3 _upRight = new Vector3(m_CardAreraRect.max.x, m_CardAreraRect.min.y);
            Vector3 _DownLeft = new Vector3(m_CardAreraRect.min.x, m_CardAreraRect.max.y);

            Vector3 _normal = Vector3.zero;

            if (_worldPos.y > _Max.y)//上
            {
                _normal = _upRight;
                interStart = _DownLeft;
                interEnd = _Max;
            }
            else if (_worldPos.x > _Max.x) //右
            {
                _normal = _DownLeft;
                interStart = _upRight;
                interEnd = _Max;
            }
            else if (_worldPos.x < _Min.x) //左
            {
                _normal = _Max;
                interStart = _Min;
                interEnd = _DownLeft;
            }
            else if (_worldPos.y < _Min.y)  //下
            {
                _normal = _Max;
                interStart = _Min;
                interEnd = _upRight;
            }
            else
            {
                //区域内
                _normal = Vector3.zero;
                interStart = Vector3.zero;
                interEnd = Vector3.zero;
            }
            if (_normal != Vector3.zero)
            {
                // The corners move to world space before they are subtracted, so the normal
                // follows the area's rotation; it is normalised afterwards.
                interStart = m_cardArea.transform.TransformPoint(interStart);
                interEnd = m_cardArea.transform.TransformPoint(interEnd);
                _normal = m_cardArea.transform.TransformPoint(_normal);

                _normal = (_normal - interEnd).normalized;
            }
            
            return _normal;
        }

        public Vector3 AreaCardRectPosToWordPos(Vector3 aRectPos)
        {
            return m_cardArea.transform.TransformPoint(aRectPos);
        }

        /// <summary>
        /// Cards currently under attack; GetBattleYangHuaControl returns this same list instance.
        /// </summary>
        private List<BattleYangHuaControl> m_AttackedYangHuaList = new List<BattleYangHuaControl>();
    }
}
