/*
 * Facebook analytics adapter whose constructor first registers it with the StatisticManager
 * through the base class, then runs its own Facebook initialisation.
 */
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Facebook分析 
    /// </summary>
    public class AdapterSTFacebook : BaseStatistician
    {
        public AdapterSTFacebook(StatisticManager mng) : base(mng)
        {
            // Runs after the base constructor has already subscribed DOT, so events raised during
            // initialisation could reach this instance.
            InitFaceBook();
        }

        private void InitFaceBook()
        {
        }

        private void OnHideUnity(bool isUnityShown)
        {
        }

        private void OnInitComplete()
        {
        }
        public override void DOT(string key, string value = null, string tag = null)
        {
        }
    }
}
