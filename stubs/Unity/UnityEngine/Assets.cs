// Stand-in for UnityEngine (a whole engine, not rebuilt): asset types — text, textures, audio clips and fonts,
// as blank or plain-data objects.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] mBytes;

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
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }

        /// A blank texture; LoadImage only says whether there were bytes (nothing is kept or decoded).
        public bool LoadImage(byte[] data)
        {
            return data != null && data.Length > 0;
        }
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class Font : Object
    {
        public void RequestCharactersInTexture(string characters)
        {
        }
    }
}
