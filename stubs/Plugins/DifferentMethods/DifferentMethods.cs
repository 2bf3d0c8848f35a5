// Stand-in for the DifferentMethods plug-in namespace: src imports it and uses nothing from it.
namespace DifferentMethods
{
	static class NamespacePlaceholder { }
}
