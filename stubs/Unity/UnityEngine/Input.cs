// Stand-in for UnityEngine (a whole engine, not rebuilt): Input — keys pressed by the driver for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> sPending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return sDown.Contains(key);
        }

        /// Driver call: GetKey(key) is true during the next EngineLoop.RunFrame only.
        public static void PressForOneFrame(KeyCode key)
        {
            sPending.Add(key);
        }

        internal static void BeginFrame()
        {
            sDown.Clear();
            sDown.UnionWith(sPending);
            sPending.Clear();
        }

        internal static void EndFrame()
        {
            sDown.Clear();
        }
    }
}
