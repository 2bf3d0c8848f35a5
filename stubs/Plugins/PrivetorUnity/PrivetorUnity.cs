// Stand-in for the PrivetorUnity plug-in namespace: src imports it and uses nothing from it.
namespace PrivetorUnity
{
	static class NamespacePlaceholder { }
}
