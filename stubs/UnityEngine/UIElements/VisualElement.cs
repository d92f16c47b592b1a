// Stand-in for UnityEngine.UIElements (UI Toolkit is not available here). One game file (HeadCineatics.cs)
// imports the namespace without using anything from it, together with UnityEngine; so this namespace holds
// a single type whose name clashes with nothing there (no Image/Button/Slider/Cursor...).
namespace UnityEngine.UIElements
{
    public class VisualElement
    {
    }
}
