// Small working replacement of the maker's EduUtils library (written from its callers): the
// namespaces that src imports but takes nothing from. A `using` needs the namespace to exist in the
// referenced assembly, and a namespace exists there only through a type, hence one internal type each.
namespace EduUtils.Utils { internal static class NamespaceAnchor { } }
namespace EduUtils.UI { internal static class NamespaceAnchor { } }
namespace EduUtils.Chat { internal static class NamespaceAnchor { } }
namespace EduUtils.Model { internal static class NamespaceAnchor { } }
namespace EduUtils.InputEvents { internal static class NamespaceAnchor { } }
namespace EduUtils.Time { internal static class NamespaceAnchor { } }
namespace EduSoft.JSON { internal static class NamespaceAnchor { } }
