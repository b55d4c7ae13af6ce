// Stand-in for Steamworks.NET's SteamUserStats: stats and achievements of the local Steam client stand-in. There is
// no partner-site schema: any name is accepted (a stat starts at 0, an achievement locked); they are readable once
// RequestCurrentStats has been answered, and StoreStats writes them to the client's file.
namespace Steamworks
{
    public static class SteamUserStats
    {
        public static bool RequestCurrentStats()
        {
            LocalSteamClient.Require();
            LocalSteamClient.Queue(new UserStatsReceived_t { m_nGameID = LocalSteamClient.GameId, m_eResult = EResult.k_EResultOK });
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            LocalSteamClient.Require();
            pData = 0;
            if (!LocalSteamClient.StatsLoaded)
                return false;
            LocalSteamClient.IntStats.TryGetValue(pchName, out pData);
            return true;
        }

        /// <summary>
        /// Int and float stats are kept in separate tables, so one name can hold both; Steam
        /// returns false when the overload's type does not match the stat's type.
        /// </summary>
        public static bool GetStat(string pchName, out float pData)
        {
            LocalSteamClient.Require();
            pData = 0f;
            if (!LocalSteamClient.StatsLoaded)
                return false;
            LocalSteamClient.FloatStats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            LocalSteamClient.Require();
            if (!LocalSteamClient.StatsLoaded)
                return false;
            LocalSteamClient.IntStats[pchName] = nData;
            return true;
        }

        public static bool SetStat(string pchName, float fData)
        {
            LocalSteamClient.Require();
            if (!LocalSteamClient.StatsLoaded)
                return false;
            LocalSteamClient.FloatStats[pchName] = fData;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            LocalSteamClient.Require();
            pbAchieved = false;
            if (!LocalSteamClient.StatsLoaded)
                return false;
            LocalSteamClient.Achievements.TryGetValue(pchName, out pbAchieved);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            LocalSteamClient.Require();
            if (!LocalSteamClient.StatsLoaded)
                return false;
            if (!LocalSteamClient.Achievements.TryGetValue(pchName, out bool achieved) || !achieved)
            {
                LocalSteamClient.Achievements[pchName] = true;
                LocalSteamClient.UnlockedSinceStore.Add(pchName);
            }
            return true;
        }

        // Without a schema the display name and description are the API name; other keys give "".
        public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
        {
            LocalSteamClient.Require();
            return pchKey == "name" || pchKey == "desc" ? pchName : "";
        }

        public static bool StoreStats()
        {
            LocalSteamClient.Require();
            if (!LocalSteamClient.StatsLoaded)
                return false;
            LocalSteamClient.Save();
            ulong gameId = LocalSteamClient.GameId;
            LocalSteamClient.Queue(new UserStatsStored_t { m_nGameID = gameId, m_eResult = EResult.k_EResultOK });
            foreach (string name in LocalSteamClient.UnlockedSinceStore)
                LocalSteamClient.Queue(new UserAchievementStored_t { m_nGameID = gameId, m_rgchAchievementName = name });
            LocalSteamClient.UnlockedSinceStore.Clear();
            return true;
        }
    }
}
