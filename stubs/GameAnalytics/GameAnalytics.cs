// Stand-in for the GameAnalytics SDK: the game only imports its namespaces. A namespace exists in
// a referenced assembly only when it holds a type, hence the empty placeholder.
namespace GameAnalyticsSDK.Setup
{
    internal static class Placeholder
    {
    }
}
