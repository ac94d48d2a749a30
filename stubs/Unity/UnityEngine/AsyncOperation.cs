// Stand-in for UnityEngine (a whole engine, not rebuilt): AsyncOperation — nothing here loads in the
// background, so every operation is done when it is returned.
namespace UnityEngine
{
    /// <summary>
    /// Unity's progress and allowSceneActivation are absent here.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
    }
}
