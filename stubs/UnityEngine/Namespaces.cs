// Stand-in for the Unity engine (not Unity): namespaces the scripts import but take nothing from.
namespace TMPro { }
namespace UnityEngine.Audio { }
namespace UnityEngine.EventSystems { }
