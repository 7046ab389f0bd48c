// Stand-in for the Facebook SDK: LvlSelectionHandler imports Facebook.Unity and calls nothing of it,
// so the namespace only has to exist, and a namespace needs a type to be seen by other assemblies.
namespace Facebook.Unity
{
	internal static class Namespace { }
}
