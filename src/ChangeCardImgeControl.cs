/*
 * Puts a sprite's texture on this object's mesh through a MaterialPropertyBlock, so the shared
 * material asset is not changed per object and other renderers using it keep their own texture.
 * Awake must run before MainTexture is set, since Awake caches the renderer.
 */
using UnityEngine;

public class ChangeCardImgeControl : MonoBehaviour
{
    private Sprite mainTexture;
    private Renderer renderer;
    private MaterialPropertyBlock prop;

    void Awake()
    {
        renderer = this.transform.GetComponent<MeshRenderer>();
        renderer.sharedMaterial.EnableKeyword("_MainTex");
        prop = new MaterialPropertyBlock();
    }

    public Sprite MainTexture
    {
        set
        {
            SetMainTexture(value);
        }
    }
    private void SetMainTexture(Sprite aMianSprite)
    {
        mainTexture = aMianSprite;
        prop = new MaterialPropertyBlock();
        // Reading the current block first keeps any other overrides already set on this renderer.
        renderer.GetPropertyBlock(prop);
        prop.SetTexture("_MainTex", aMianSprite.texture);
        renderer.SetPropertyBlock(prop);
    }
    private void SetMainTexture2()
    {
        renderer = this.transform.GetComponent<Renderer>();
        prop = new MaterialPropertyBlock();
        renderer.GetPropertyBlock(prop);
        prop.SetTexture("_MainTex", mainTexture.texture);
        renderer.SetPropertyBlock(prop);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
