// Part of the report engine stand-in: namespaces of the engine that the reports name in using
// directives without using a type from them.
namespace FastReport.Utils { internal static class Namespace { } }
namespace FastReport.Design { internal static class Namespace { } }
namespace FastReport.Design.StandardDesigner { internal static class Namespace { } }
namespace FastReport.Dialog { internal static class Namespace { } }
namespace FastReport.Bars { internal static class Namespace { } }
namespace FastReport.Table { internal static class Namespace { } }
namespace FastReport.Barcode { internal static class Namespace { } }
namespace FastReport.Matrix { internal static class Namespace { } }
namespace FastReport.DevComponents { internal static class Namespace { } }
namespace FastReport.DevComponents.DotNetBar { internal static class Namespace { } }
