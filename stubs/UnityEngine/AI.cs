// Stand-in for Unity's navigation namespace (UnityEngine.AI): only the namespace, which BTAI imports.
namespace UnityEngine.AI
{
    static class NamespaceMarker
    {
    }
}
