// Stand-in for the GameAnalytics SDK: the game names its namespace and calls nothing in it.
namespace GameAnalyticsSDK
{
    internal static class Namespace { }
}
