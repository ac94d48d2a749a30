// Stand-in for UnityEngine (a whole engine, not rebuilt): asset types — text, textures, audio clips, fonts and
// asset bundles, as blank or plain-data objects.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] mBytes;

        public TextAsset()
        {
            mBytes = new byte[0];
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            mBytes = bytes ?? new byte[0];
        }

        /// The file as UTF-8 text.
        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(mBytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public byte[] bytes { get { return mBytes; } }

        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// A blank texture; LoadImage keeps the bytes (nothing is decoded).
        public bool LoadImage(byte[] data)
        {
            mData = data;
            return data != null && data.Length > 0;
        }

        internal byte[] mData;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class Font : Object
    {
        public void RequestCharactersInTexture(string characters)
        {
        }

        public void RequestCharactersInTexture(string characters, int size)
        {
        }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }
}
