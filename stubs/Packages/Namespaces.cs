// Stand-ins for namespaces that the scripts import and use nothing from (the Unity editor, Unity's
// serialization attributes, a dialogue editor package): each holds one empty internal class, as a
// namespace with no type at all is not seen from another assembly.
namespace UnityEditor
{
    internal static class Placeholder { }
}

namespace UnityEngine.Serialization
{
    internal static class Placeholder { }
}

namespace DialogueEditor
{
    internal static class Placeholder { }
}
