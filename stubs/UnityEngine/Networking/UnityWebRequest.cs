// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity engine is not available here): the type only
// (the game names it in `using static` directives); no network.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
    }
}
