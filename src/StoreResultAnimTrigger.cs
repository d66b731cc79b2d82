/*
 * Broadcasts the PlayCardSp UI message whenever StartPlaySp is called.
 */
using LitFramework;
using LitFramework.Singleton;
using UnityEngine;

public class StoreResultAnimTrigger : MonoBehaviour
{
    public void StartPlaySp(int spIndex)
    {
        Singleton<MsgManager>.Instance.Broadcast<UIMsg>(UIMsg.PlayCardSp);
    }
}
