// Stand-in for UnityEngine.Playables (Unity engine is not available here). Game files import the namespace
// without using anything from it, so it holds one plain type for the namespace to exist.
namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
    }
}
