// Stand-in for UnityEngine.Sprite, Texture, Texture2D, Shader, Material, MaterialPropertyBlock, Renderer and MeshRenderer (Unity engine): values are held, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        internal Texture2D()
        {
        }
    }

    public sealed class Sprite : Object
    {
        private Texture2D m_Texture;

        private Sprite()
        {
        }

        // Stand-in only: a blank placeholder sprite (missing art) with this name and a blank texture of the same name.
        public static Sprite Create(string name)
        {
            Sprite s = new Sprite();
            s.name = name;
            s.m_IsAsset = true;
            s.m_Texture = new Texture2D();
            s.m_Texture.name = name;
            s.m_Texture.m_IsAsset = true;
            return s;
        }

        public Texture2D texture
        {
            get { return m_Texture; }
        }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        // Always found: the same Shader object for the same name.
        public static Shader Find(string name)
        {
            Shader s;
            // An unknown name still makes and caches a new shader here, unlike Unity's
            // Shader.Find, which gives null for a shader it cannot find.
            if (!s_Shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                s.m_IsAsset = true;
                s_Shaders[name] = s;
            }
            return s;
        }

        internal static void ResetCache()
        {
            s_Shaders.Clear();
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private readonly HashSet<string> m_Keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Shader shader { get; set; }

        public void SetColor(string name, Color value)
        {
            m_Colors[name] = value;
        }

        public void EnableKeyword(string keyword)
        {
            m_Keywords.Add(keyword);
        }

        public bool IsKeywordEnabled(string keyword)
        {
            return m_Keywords.Contains(keyword);
        }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        public void SetTexture(string name, Texture value)
        {
            m_Textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture t;
            return m_Textures.TryGetValue(name, out t) ? t : null;
        }
    }

    public class Renderer : Component
    {
        private Material m_SharedMaterial;
        private Dictionary<string, Texture> m_BlockTextures = new Dictionary<string, Texture>();

        // A renderer starts with a default material, as one placed in a prefab has.
        public Material sharedMaterial
        {
            get
            {
                if (m_SharedMaterial == null)
                {
                    m_SharedMaterial = new Material(Shader.Find("Standard"));
                }
                return m_SharedMaterial;
            }
        }

        // Copies the values last set with SetPropertyBlock into the block.
        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.m_Textures.Clear();
            foreach (KeyValuePair<string, Texture> kv in m_BlockTextures)
            {
                properties.m_Textures[kv.Key] = kv.Value;
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            m_BlockTextures = properties == null
                ? new Dictionary<string, Texture>()
                : new Dictionary<string, Texture>(properties.m_Textures);
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
