// Stands in for part of the Unity engine: the UnityEngine.UI namespace, which the game only names in a
// `using`.
namespace UnityEngine.UI
{
	internal static class Unused { }
}
