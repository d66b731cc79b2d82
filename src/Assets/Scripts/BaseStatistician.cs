/*
 * Base for analytics adapters: the constructor adds each instance to the manager's list and
 * subscribes its DOT to the manager's event, and Dispose undoes both.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    public abstract class BaseStatistician
    {
        public StatisticManager staticMng { get; private set; }

        public BaseStatistician(StatisticManager mng)
        {
            staticMng = mng;
            staticMng.StatisticianList.Add(this);
            staticMng.DOTEventHandler += DOT;
        }

        public abstract void DOT(string key, string value, string tag = null);
        public void Dispose()
        {
            staticMng.StatisticianList.Remove(this);
            staticMng.DOTEventHandler -= DOT;
            // Cleared last because both removals above still go through the manager.
            staticMng = null;
        }
    }
}
