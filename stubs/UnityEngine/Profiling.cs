// Stands in for part of the Unity engine: the UnityEngine.Profiling namespace, which the game only names in a
// `using`.
namespace UnityEngine.Profiling
{
	internal static class Unused { }
}
