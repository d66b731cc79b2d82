using System;
using UnityEngine;

namespace GestureModel
{
    /// <summary>
    /// Turns strokes into world positions for the battle: StartCallBack(slap point),
    /// MoveCallBack(slap point, current), EndCallBack(slap point, end); a zero-to-zero end means no
    /// stroke.
    /// </summary>
    public class TouchScreenManager
    {
        private static TouchScreenManager _instance;

        public static TouchScreenManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TouchScreenManager();
                }
                return _instance;
            }
        }

        public Action<Vector3> StartCallBack;
        public Action<Vector3, Vector3> MoveCallBack;
        public Action<Vector3, Vector3> EndCallBack;

        /// <summary>
        /// No player stroke is read while true.
        /// </summary>
        public bool Freeze { get; set; }

        /// <summary>
        /// Performs the AI's stroke from start to end.
        /// </summary>
        public void AITouchEnd(Vector3 start, Vector3 end)
        {
        }
    }
}
