// Stand-ins for UnityEngine.Analytics, SA.CrossPromotion and MiniJSON: the game's files name them
// only in `using` lines, so an empty namespace each is enough.
namespace UnityEngine.Analytics
{
    internal static class Unused { }
}

namespace SA.CrossPromotion
{
    internal static class Unused { }
}

namespace MiniJSON
{
    internal static class Unused { }
}
