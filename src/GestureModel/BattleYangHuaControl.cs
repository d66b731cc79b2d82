using UnityEngine;

namespace GestureModel
{
    /// <summary>
    /// One card on the battle table.
    /// </summary>
    public class BattleYangHuaControl : MonoBehaviour
    {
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

        public void Inite(YangHuaAttr attr, RoundTP type)
        {
        }

        /// <summary>
        /// Whether a stroke from slap point a towards b turns this card over.
        /// </summary>
        public bool IsCanBack(Vector3 a, Vector3 b)
        {
            return false;
        }

        /// <summary>
        /// Whether this card and other overlap on the table.
        /// </summary>
        public bool IsInRect(BattleYangHuaControl other)
        {
            return false;
        }

        public void OnEndTouch(Vector3 cur, Vector3 last)
        {
        }

        public void ResetPosAni(Vector3 pos)
        {
        }

        /// <summary>
        /// Ends the card's jump, as floor contact does.
        /// </summary>
        public void AniEnd()
        {
        }

        public void UnFreezeRigbody()
        {
        }
    }
}
