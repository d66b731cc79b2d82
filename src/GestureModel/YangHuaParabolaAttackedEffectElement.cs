using UnityEngine;

namespace GestureModel
{
    /// <summary>
    /// The jump of one card hit by a stroke, collected per round in
    /// BattleYangHuaManager.RoundParabolaAttackedEffectList: away from the slap point, further and
    /// higher with each half-turn.
    /// </summary>
    public class YangHuaParabolaAttackedEffectElement
    {
        private const float BASE_DISTANCE = 1f;
        private const float DISTANCE_PER_TURN = 1f;
        private const float BASE_TIME = 0.4f;
        private const float TIME_PER_TURN = 0.1f;

        private readonly BattleYangHuaControl _card;
        private readonly Vector3 _slap;
        private readonly Vector3 _end;
        private readonly int _turns;
        private Vector3 _start;

        public YangHuaParabolaAttackedEffectElement(BattleYangHuaControl card, Vector3 slap, Vector3 end, int turns)
        {
            _card = card;
            _slap = slap;
            _end = end;
            _turns = turns;
        }

        /// <summary>
        /// Nearest the slap point first.
        /// </summary>
        public static int Sort(YangHuaParabolaAttackedEffectElement a, YangHuaParabolaAttackedEffectElement b)
        {
            return a.Distance().CompareTo(b.Distance());
        }

        /// <summary>
        /// Puts the card flat on the table where it lies, as the jump's start.
        /// </summary>
        public void ResetPos()
        {
            _start = _card.transform.position;
            _start.z = 0;
            _card.transform.position = _start;
        }

        /// <summary>
        /// The card jumps away from the slap point (against the stroke when it is slapped dead
        /// centre), turning over an axis across its path.
        /// </summary>
        public void StartPlayAni()
        {
            Vector3 dir = _start - new Vector3(_slap.x, _slap.y, 0);
            if (dir.magnitude < 0.01f)
            {
                dir = new Vector3(_slap.x - _end.x, _slap.y - _end.y, 0);
            }
            dir = dir.normalized;
            float distance = BASE_DISTANCE + DISTANCE_PER_TURN * _turns;
            _card.Jump(_start + dir * distance, distance / 2, BASE_TIME + TIME_PER_TURN * _turns, _turns, Vector3.Cross(Vector3.forward, dir));
        }

        private float Distance()
        {
            Vector3 d = _card.transform.position - _slap;
            d.z = 0;
            return d.magnitude;
        }
    }
}
