/*
 * GameAnalytics adapter; constructing it registers it with the StatisticManager through the base
 * class, which subscribes its DOT override to the manager's event.
 */
using GameAnalyticsSDK;
using GameAnalyticsSDK.Setup;

namespace Assets.Scripts
{
    /// <summary>
    /// GA分析
    /// </summary>
    public class AdapterSTGA : BaseStatistician
    {
        public AdapterSTGA(StatisticManager mng) : base(mng)
        {
        }
        public override void DOT(string key, string value = null, string tag = null)
        {
        }

       /// <summary>
       /// Five-slot array allocated once per adapter instance.
       /// </summary>
       private object[] _gaProgressFormat = new object[5];
        private void SetGADOTProgress(string[] names) {
        }
    }
}
