using UnityEngine.UI;

public static class ButtonExtension
{
    /// <summary>
    /// Sets interactable and greys the button and its texts when disabled (restores them when
    /// enabled).
    /// </summary>
    public static void SetEnable(this Button button, bool enable)
    {
        button.interactable = enable;
        UGUITools.SetGrayWithText(button.transform, !enable);
    }
}
