using DG.Tweening;
using UnityEngine;

namespace GestureModel
{
    /// <summary>
    /// One card on the battle table. A stroke from slap point P towards Q reaches it with strength
    /// |Q-P| * InitIntensityPram - |C-P| * IntensityPram (C its centre), capped at IntensityMax and
    /// divided by its cover count; the strength gives the half-turns of its jump, and an odd count
    /// turns it over.
    /// </summary>
    public class BattleYangHuaControl : MonoBehaviour
    {
        private const float DROP_HEIGHT = 5f;
        private const float DROP_TIME = 0.3f;
        private const float RESET_TIME = 0.3f;
        /// <summary>
        /// Each landing puts the card this much above the last card that landed.
        /// </summary>
        private const float LAYER = 0.01f;

        private static int s_Landings;

        public Rigidbody m_Rigidbody;

        /// <summary>
        /// The card's width and height on the table.
        /// </summary>
        public Vector2 Size;

        /// <summary>
        /// 0 when the card was taken on the self turn, 1 otherwise.
        /// </summary>
        public int Killer { get; set; }

        /// <summary>
        /// The taking side's score when the card was taken.
        /// </summary>
        public int DeathIndex { get; set; }

        public YangHuaConfig CurYangHuaConfig { get; private set; }

        /// <summary>
        /// Half-turns of the jump under way; -1 when the card is not jumping.
        /// </summary>
        private int _turns = -1;
        private Quaternion _endRotation;

        void Awake()
        {
            m_Rigidbody = GetComponent<Rigidbody>();
        }

        /// <summary>
        /// Sets the card's config and faces, then drops it onto its place and reports it ready.
        /// </summary>
        public void Inite(YangHuaAttr attr, RoundTP type)
        {
            CurYangHuaConfig = Configs.YangHuaConfigDict[attr.ConfigID];
            transform.Find("Front").GetComponent<ChangeCardImgeControl>().MainTexture = RsLoadManager.Instance.Get<Sprite>(CurYangHuaConfig.FWImg);
            transform.Find("Back").GetComponent<ChangeCardImgeControl>().MainTexture = RsLoadManager.Instance.Get<Sprite>(CurYangHuaConfig.BGImg);
            Vector3 place = transform.position;
            transform.position = place + Vector3.back * DROP_HEIGHT;
            transform.DOMove(place, DROP_TIME).OnComplete(() =>
                LitFramework.Singleton.Singleton<MsgManager>.Instance.Broadcast<BattleMsg>(BattleMsg.CardsIsReady));
        }

        /// <summary>
        /// Whether a stroke from slap point a towards b turns this card over.
        /// </summary>
        public bool IsCanBack(Vector3 a, Vector3 b)
        {
            float strength = Strength(a, b);
            return strength > 0 && Turns(strength) % 2 == 1;
        }

        /// <summary>
        /// Whether this card and other overlap on the table.
        /// </summary>
        public bool IsInRect(BattleYangHuaControl other)
        {
            Vector3 d = transform.position - other.transform.position;
            return Mathf.Abs(d.x) < (Size.x + other.Size.x) / 2 && Mathf.Abs(d.y) < (Size.y + other.Size.y) / 2;
        }

        /// <summary>
        /// A live card that the stroke reaches is added to the attacked cards with its jump; every
        /// live card then counts as attacked.
        /// </summary>
        public void OnEndTouch(Vector3 cur, Vector3 last)
        {
            var manager = BattleYangHuaManager.Instance;
            if (!manager.LiveBattleYangHuaList.Contains(this))
            {
                return;
            }
            float strength = Strength(cur, last);
            if (strength > 0)
            {
                manager.AddAttackedYangHua(this);
                manager.RoundParabolaAttackedEffectList.Add(new YangHuaParabolaAttackedEffectElement(this, cur, last, Turns(strength)));
            }
            manager.Attacked();
        }

        /// <summary>
        /// Jumps to end over time, turning halfTurns times about axis; its end (or floor contact)
        /// runs AniEnd.
        /// </summary>
        public void Jump(Vector3 end, float height, float time, int halfTurns, Vector3 axis)
        {
            _turns = halfTurns;
            _endRotation = Quaternion.AngleAxis(180f * halfTurns, axis) * transform.rotation;
            Vector3 top = (transform.position + end) * 0.5f + Vector3.back * height;
            DOTween.Sequence()
                .Append(transform.DOMove(top, time / 2))
                .Append(transform.DOMove(end, time / 2))
                .OnComplete(AniEnd);
        }

        /// <summary>
        /// Ends the card's jump, as floor contact does: an odd count of half-turns takes the card,
        /// a card landing outside the card area is picked up; then the card is no longer attacked.
        /// </summary>
        public void AniEnd()
        {
            if (_turns < 0)
            {
                return;
            }
            int turns = _turns;
            _turns = -1;
            transform.rotation = _endRotation;
            Land();
            var manager = BattleYangHuaManager.Instance;
            if (turns % 2 == 1)
            {
                manager.YangHuaDeath(this);
                LitFramework.Singleton.Singleton<MsgManager>.Instance.Broadcast<UIMsg>(UIMsg.CardFlipOver, new MsgArgs(this));
            }
            else if (manager.IsOverCardAreaRect(transform.position))
            {
                LitFramework.Singleton.Singleton<MsgManager>.Instance.Broadcast<GestureBattleMsg>(GestureBattleMsg.PickUpCards, new MsgArgs(this));
            }
            manager.DelAttackedYangHua(this);
        }

        /// <summary>
        /// Moves the card back onto the table at pos and reports the reset done.
        /// </summary>
        public void ResetPosAni(Vector3 pos)
        {
            transform.DOMove(pos, RESET_TIME).OnComplete(() =>
            {
                Land();
                BattleYangHuaManager.Instance.ResetCardsPosEnd();
            });
        }

        public void UnFreezeRigbody()
        {
            m_Rigidbody.isKinematic = false;
        }

        /// <summary>
        /// On the table, above every card that landed before it (lower z is on top).
        /// </summary>
        private void Land()
        {
            Vector3 pos = transform.position;
            pos.z = -LAYER * ++s_Landings;
            transform.position = pos;
        }

        private float Strength(Vector3 slap, Vector3 end)
        {
            var data = BattleGestureModelData.Instance;
            Vector3 centre = transform.position;
            centre.z = slap.z = end.z = 0;
            float strength = Vector3.Distance(end, slap) * data.InitIntensityPram - Vector3.Distance(centre, slap) * data.IntensityPram;
            return Mathf.Min(strength, data.IntensityMax) / CoverCount();
        }

        /// <summary>
        /// 1 plus the live cards lying over this one.
        /// </summary>
        private int CoverCount()
        {
            int count = 1;
            foreach (var other in BattleYangHuaManager.Instance.LiveBattleYangHuaList)
            {
                if (other != this && IsInRect(other) && other.transform.position.z < transform.position.z)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// n where BackNumToIntensity[n-1] &lt;= strength &lt; BackNumToIntensity[n]; 0 below the
        /// first, MaxTurnNum above the last.
        /// </summary>
        private static int Turns(float strength)
        {
            var table = BattleGestureModelData.Instance.BackNumToIntensity;
            int max = BattleYangHuaManager.Instance.MaxTurnNum;
            for (int n = 0; n < max; n++)
            {
                if (strength < table[n])
                {
                    return n;
                }
            }
            return max;
        }
    }
}
