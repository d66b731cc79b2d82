namespace GestureModel
{
    /// <summary>
    /// The jump of one card hit by a stroke, collected per round in
    /// BattleYangHuaManager.RoundParabolaAttackedEffectList.
    /// </summary>
    public class YangHuaParabolaAttackedEffectElement
    {
        public static int Sort(YangHuaParabolaAttackedEffectElement a, YangHuaParabolaAttackedEffectElement b)
        {
            return 0;
        }

        public void ResetPos()
        {
        }

        public void StartPlayAni()
        {
        }
    }
}
