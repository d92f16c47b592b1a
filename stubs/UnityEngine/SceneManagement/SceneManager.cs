// Stand-in for UnityEngine.SceneManagement (Unity engine is not available here). One game file imports the
// namespace without using anything from it, so it holds one plain type for the namespace to exist.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
