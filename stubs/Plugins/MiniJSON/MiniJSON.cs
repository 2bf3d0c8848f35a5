// Stand-in for the MiniJSON namespaces (MiniJSON and ChromeLib.MiniJSON plug-ins): src imports
// them and uses nothing from them, so each holds only a placeholder.
namespace MiniJSON
{
	static class NamespacePlaceholder { }
}

namespace ChromeLib.MiniJSON
{
	static class NamespacePlaceholder { }
}
