// Namespaces that some files import and that hold nothing used by name.
namespace Game.UI { }
namespace TF2Utils { }
namespace DataModelManagerUtils { }
namespace SimpleSceneManager { }
namespace ThriftAPI { }
namespace ThriftServiceModel { }
namespace STDTServiceModel.ThriftDataModelExtensions { }
