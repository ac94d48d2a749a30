// Stand-in for UnityEngine (a whole engine, not rebuilt): the engine's enums the game names.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
    }
}
