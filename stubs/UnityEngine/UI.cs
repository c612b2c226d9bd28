// Stand-in for Unity's engine (UnityEngine): two scripts name the UnityEngine.UI namespace and use
// nothing from it, so it holds nothing that the game calls.
namespace UnityEngine.UI
{
	internal static class Namespace { }
}
