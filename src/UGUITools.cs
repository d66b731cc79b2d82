/*
 * Grays out a UI subtree and restores it later. SetGrayWithText creates one shared gray material
 * on first use, attaches or reuses a UIGrayWithText component on the target, and calls
 * ChangeMaterial or RevertMaterial. ChangeMaterial records every child Image material and every
 * Text and Outline colour, keyed by component hash code, then applies the gray values.
 * RevertMaterial writes the recorded values back and clears the records. The m_Changging flag
 * makes repeated calls in the same direction do nothing, so a second gray pass cannot record gray
 * values as the originals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class UGUITools
{
    private static Material sGrayMaterial;
    public static void SetGrayWithText(Transform aTransf, bool aGray)
    {
        // The static material is built once and shared by every component this method touches.
        if (sGrayMaterial == null)
        {
            sGrayMaterial = new Material(Shader.Find("Unlit/Gray"));
            sGrayMaterial.SetColor("_Color", sGrayColor);
        }
        var comp = UnityTools.AddOrGetComponent<UIGrayWithText>(aTransf.gameObject);
        comp?.Init(sGrayMaterial, sGrayColor);
        if (aGray)
        {
            comp?.ChangeMaterial();
        }
        else
        {
            comp?.RevertMaterial();
        }
    }

    static Color sGrayColor = new Color(0.5f, 0.5f, 0.5f,1f);
}


public class UIGrayWithText : MonoBehaviour
{
    Dictionary<int, Material> m_DicMaterials = new Dictionary<int, Material>();
    Dictionary<int, Color> m_DicColors = new Dictionary<int, Color>();
    [SerializeField] Color m_FontColor;
    [SerializeField] Material m_ImageMaterial;
    bool m_Changging = false;
    bool sInit;

    [SerializeField]
    protected Transform TargetTransform;

    private void Awake()
    {
        if (null == TargetTransform)
        {
            TargetTransform = transform;
        }
    }

    /// <summary>
    /// Awake is called directly because Init can run on a component whose own Awake has not run
    /// yet, and TargetTransform must be set before ChangeMaterial or RevertMaterial use it.
    /// </summary>
    public void Init(Material aMat, Color aFontColor)
    {
        // A component added to an inactive object has not had its Awake yet.
        Awake();
        if (sInit) return;
        m_ImageMaterial = aMat;
        m_FontColor = aFontColor;
    }

    public void ChangeMaterial()
    {
        if (m_Changging) return;
        m_Changging = true;
        m_DicMaterials.Clear();
        m_DicColors.Clear();
        // Passing true includes inactive children, so hidden elements are grayed and restored as
        // well.
        var imgs = TargetTransform.GetComponentsInChildren<Image>(true);
        foreach (var img in imgs)
        {
            // Originals are keyed by the component's hash code, and the same key is used to look
            // them up in RevertMaterial.
            m_DicMaterials[img.GetHashCode()] = img.material;
            img.material = m_ImageMaterial;
        }
        var outlines = TargetTransform.GetComponentsInChildren<Outline>(true);
        Color fontColor = m_FontColor;
        foreach (var img in outlines)
        {
            m_DicColors[img.GetHashCode()] = img.effectColor;
            // Outlines get two thirds of the font colour's RGB with its alpha unchanged; a 0.5
            // channel becomes about 0.333.
            fontColor.r = this.m_FontColor.r * 2 / 3;
            fontColor.g = this.m_FontColor.g * 2 / 3;
            fontColor.b = this.m_FontColor.b * 2 / 3;
            img.effectColor = fontColor;
        }
        var texts = TargetTransform.GetComponentsInChildren<Text>(true);
        foreach (var text in texts)
        {
            // Texts and outlines share m_DicColors, because each hash belongs to a different
            // component.
            m_DicColors[text.GetHashCode()] = text.color;
            text.color = m_FontColor;
        }
    }

    public void RevertMaterial()
    {
        if (!m_Changging) return;
        m_Changging = false;
        var imgs = TargetTransform.GetComponentsInChildren<Image>(true);
        foreach (var img in imgs)
        {
            img.material = GetMaterial(img.GetHashCode());
        }
        var texts = TargetTransform.GetComponentsInChildren<Text>(true);
        foreach (var text in texts)
        {
            text.color = GetColor(text.GetHashCode());
        }
        var outlines = TargetTransform.GetComponentsInChildren<Outline>(true);
        foreach (var img in outlines)
        {
            img.effectColor = GetColor(img.GetHashCode());
        }
        m_DicMaterials.Clear();
        m_DicColors.Clear();
    }

    /// <summary>
    /// An Image with no recorded material gets null.
    /// </summary>
    Material GetMaterial(int hash)
    {
        if (m_DicMaterials.ContainsKey(hash))
        {
            return m_DicMaterials[hash];
        }
        return null;
    }

    /// <summary>
    /// A component with no recorded colour is set to white, for example one added to the subtree
    /// after graying.
    /// </summary>
    Color GetColor(int hash)
    {
        if (m_DicColors.ContainsKey(hash))
        {
            return m_DicColors[hash];
        }
        return Color.white;
    }
}
