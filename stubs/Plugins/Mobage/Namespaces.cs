// Stand-in for the platform SDK's Unity namespaces that src imports without using anything from them
// (Mobage.GlobalPlatform, Mobage.IFacebook.GlobalPlatform): each holds only a placeholder.
namespace Mobage.GlobalPlatform { static class NamespacePlaceholder { } }
namespace Mobage.IFacebook.GlobalPlatform { static class NamespacePlaceholder { } }
