// Stand-in for LitFramework's UI base class and UI type enums: a screen's script, driven by UIManager.
using UnityEngine;

namespace LitFramework
{
    /// <summary>
    /// In layer order, bottom first.
    /// </summary>
    public enum UINodeTypeEnum
    {
        Fixed,
        Normal,
        PopUp,
    }

    public enum UIShowModeEnum
    {
        Normal,
        Stack,
        Parallel,
    }

    public enum UITransparentEnum
    {
        PenetratingBlank,
        NoPenetratingMiddle,
        NoPenetratingBlank,
    }

    public enum UIFlag
    {
        Normal,
        Fix,
    }

    public class UIType
    {
        public UINodeTypeEnum uiNodeType;
        public UIShowModeEnum uiShowMode;
        public UITransparentEnum uiTransparent;
    }
}

namespace LitFramework.HotFix
{
    /// <summary>
    /// UIManager fills the members, calls FindMember and OnAwake once, then OnEnabled and OnShow at
    /// every show, OnDisabled when hidden and OnClose when closed.
    /// </summary>
    public abstract class BaseUI
    {
        public string AssetsName { get; set; }
        public Transform RootTrans { get; set; }
        public Transform RootAniTrans { get; set; }
        public Canvas RootCanvas { get; set; }
        public Component[] DotAnims { get; set; }
        public UIType CurrentUIType { get; } = new UIType();
        public UIFlag Flag { get; set; }
        public bool UseLowFrame { get; set; }

        public abstract void FindMember();
        public abstract void OnAwake();
        public abstract void OnShow(params object[] args);

        public virtual void OnEnabled(bool replay)
        {
        }

        public virtual void OnDisabled(bool freeze)
        {
        }

        public virtual void OnClose()
        {
        }

        public virtual void OnUpdate()
        {
        }
    }
}
