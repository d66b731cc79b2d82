/*
 * When a collider on layer 6 that belongs to a BattleYangHuaControl hits this object, the card's
 * tweens are killed, its animation ends and its rigidbody is unfrozen.
 */
using UnityEngine;
using DG.Tweening;

namespace GestureModel
{
    public class CheckDownBg : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }
        private void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.layer == 6)
            {
                // Searches from the collider upward, so a child collider still finds its card.
                var one = collision.transform.GetComponentInParent<BattleYangHuaControl>();
                if (one)
                {
                    one.transform.DOKill();
                    one.m_Rigidbody.DOKill();
                    one.AniEnd();

                    one.UnFreezeRigbody();
                }
            }
        }
    }
}
