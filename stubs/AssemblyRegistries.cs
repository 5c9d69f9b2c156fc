// Stand-ins for the module registries of the maker's other assemblies (Torrivo.Config,
// .DependencyInjection, .Json, .Mapping, .Networking, .Utilities, .Common.Localisation,
// .Web.Shared, .Web.UI.Dialog, .Web.UI.Popup, .Web.UI.WindowUtilities). All of them live in this
// one stand-in assembly, so each lists the same assembly and AddUniqueFrom keeps it once.
using Torrivo.AssemblyProbing;

namespace Torrivo.Config { public class AssemblyRegistry : BaseAssemblyRegistry { } }
namespace Torrivo.DependencyInjection { public class AssemblyRegistry : BaseAssemblyRegistry { } }
namespace Torrivo.Json { public class AssemblyRegistry : BaseAssemblyRegistry { } }
namespace Torrivo.Mapping { public class AssemblyRegistry : BaseAssemblyRegistry { } }
namespace Torrivo.Networking { public class AssemblyRegistry : BaseAssemblyRegistry { } }
namespace Torrivo.Utilities { public class AssemblyRegistry : BaseAssemblyRegistry { } }
namespace Torrivo.Common.Localisation { public class AssemblyRegistry : BaseAssemblyRegistry { } }
namespace Torrivo.Web.Shared { public class AssemblyRegistry : BaseAssemblyRegistry { } }
namespace Torrivo.Web.UI.Dialog { public class AssemblyRegistry : BaseAssemblyRegistry { } }
namespace Torrivo.Web.UI.Popup { public class AssemblyRegistry : BaseAssemblyRegistry { } }
namespace Torrivo.Web.UI.WindowUtilities { public class AssemblyRegistry : BaseAssemblyRegistry { } }
