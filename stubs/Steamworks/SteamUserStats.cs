// Stand-in for Steam's achievement calls (namespace Steamworks, class SteamUserStats of its .NET binding): Steam is not
// served here, so nothing is sent; an achievement set in this run is held until reset, so that it can be read back.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly HashSet<string> achieved = new HashSet<string>();

        /// <summary>The stand-in's own: the achievements set in this run and not reset since.</summary>
        public static IReadOnlyCollection<string> Achieved => achieved;

        public static bool SetAchievement(string name)
        {
            achieved.Add(name);
            return true;
        }

        public static bool StoreStats()
        {
            return true;
        }

        public static bool ResetAllStats(bool achievementsToo)
        {
            if (achievementsToo) achieved.Clear();
            return true;
        }
    }
}
