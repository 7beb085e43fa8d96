// Stand-ins for outside libraries that src/ names only in `using` directives (Lean Touch,
// QFramework, NewResourceSolution, Calsaren platform). A namespace reaches another assembly only
// through a type, so each holds one internal marker and nothing else.
namespace Lean.Touch
{
    internal static class Marker
    {
    }
}

namespace QFramework
{
    internal static class Marker
    {
    }
}

namespace NewResourceSolution
{
    internal static class Marker
    {
    }
}

namespace Calsaren.Platform
{
    internal static class Marker
    {
    }
}
