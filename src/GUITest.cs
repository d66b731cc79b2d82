/*
 * Draws one on-screen button each GUI pass; clicking it broadcasts the OutBorder UI message with
 * argument 0.
 */
using LitFramework.Singleton;
using UnityEngine;


public class GUITest : MonoBehaviour
{
    private void OnGUI()
    {
        int x = 0;
        int y = 0;
        if (GUI.Button(new Rect(10 + 110 * (x++), 100 + 110 * y, 100, 100), "UseSkill0"))
        {
            MsgManager.Instance.Broadcast(UIMsg.OutBorder, new MsgArgs(0));
        }
    }
}
