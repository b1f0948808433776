// Namespaces the files import and use nothing from.
namespace LibraryFunctions { }
namespace ErrorNumbers { }
namespace DriverLib { }
namespace PluginInterface { }
namespace IxledorPluginInterface { }
namespace NETCONLib { }
namespace NETWORKLIST { }
namespace Vendors.Ixledor.Library.Services { }
namespace Ixledor.Library.Services { }
namespace Ixledor.Updater { }
namespace Ixledor.Analytics { }
namespace Ixledor.BaseMapper { }
