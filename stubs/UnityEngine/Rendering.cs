// Stand-in for the game engine (UnityEngine): renderers, materials, textures, sprites and animations (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// This always returns a new shader with the given name, whereas Unity returns null when no
        /// shader of that name exists.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Size is read from a PNG header; other images count as 8x8.</summary>
        internal static Texture2D FromImage(byte[] bytes)
        {
            if (bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                return new Texture2D(ReadBigEndian(bytes, 16), ReadBigEndian(bytes, 20));
            }
            return new Texture2D(8, 8);
        }

        private static int ReadBigEndian(byte[] b, int i)
        {
            return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
        }

        /// <summary>RGBA32 pixels, four bytes each.</summary>
        public byte[] GetRawTextureData()
        {
            // This gives zero-filled bytes of the right size, not the texture's pixels as Unity
            // does.
            return new byte[width * height * 4];
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Color color = Color.white;

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        /// <summary>
        /// This returns the shared material itself, whereas Unity gives the renderer its own copy
        /// on first access.
        /// </summary>
        public Material material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        [NonSerialized]
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    state = new AnimationState();
                    state.name = name;
                    states[name] = state;
                }
                return state;
            }
        }
    }
}
