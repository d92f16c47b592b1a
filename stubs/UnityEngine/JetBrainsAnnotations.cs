// Stand-in for the JetBrains.Annotations namespace that ships inside Unity (not available here): the game only
// imports it, so it holds one marker attribute for the namespace to exist.
namespace JetBrains.Annotations
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : System.Attribute
    {
    }
}
