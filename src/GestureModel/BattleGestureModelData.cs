using System.Collections.Generic;

namespace GestureModel
{
    /// <summary>
    /// Gesture settings of a battle, loaded through LocalDataHandle before each battle.
    /// </summary>
    public class BattleGestureModelData
    {
        public static BattleGestureModelData Instance { get; set; }

        /// <summary>
        /// Turn count to the stroke strength it needs; the largest key is the most turns.
        /// </summary>
        public Dictionary<int, float> BackNumToIntensity;
        /// <summary>
        /// Strength lost per unit of distance between the slap point and the card.
        /// </summary>
        public float IntensityPram;
        /// <summary>
        /// Strength per unit of stroke length.
        /// </summary>
        public float InitIntensityPram;
        public float IntensityMax;
        /// <summary>
        /// Strength step of the AI's stroke search.
        /// </summary>
        public float AICheckSpace;
        /// <summary>
        /// Angle step, in degrees, of the AI's stroke search.
        /// </summary>
        public float AICheckAngelSpace;
        /// <summary>
        /// Seconds before cards that left the area are put back.
        /// </summary>
        public float CheckTime;
    }
}
