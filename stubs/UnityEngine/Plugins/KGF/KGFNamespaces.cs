// Stand-in for the KGF toolkit's namespaces (Unity plug-in, not available here): the scripts only name them in `using` lines.
namespace KGFUtils.ACoroutine
{
    // A namespace exists only when it declares a type, so this placeholder lets `using KGFUtils.ACoroutine;` compile.
    internal class Placeholder { }
}

namespace KGFTools
{
    // A namespace exists only when it declares a type, so this placeholder lets `using KGFTools;` compile.
    internal class Placeholder { }
}
