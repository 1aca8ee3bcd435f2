// Stand-in for the Unity engine's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems)
// namespaces: the dialog's Text, and the name that src/ puts in its usings.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
    }
}
