/*
 * Tracks gameplay counters for Steam achievements and stats. OnEnable registers Steam callbacks,
 * and Update asks Steam for current stats until the request is accepted. OnUserStatsReceived then
 * marks stats valid and replaces the local counters and unlocked flags with Steam's values. From
 * then on, Update checks each locked achievement against its threshold every frame and unlocks
 * those that pass. It then pushes all stats through StoreStats, repeating the push each frame
 * until Steam accepts it. Gameplay code feeds the counters through the Declare methods.
 */
using UnityEngine;
using Steamworks;

public class SteamAchievementsManager : MonoBehaviour
{
    /// <summary>
    /// Member names are passed through ToString as Steam API names, so each must match the name
    /// registered for the app exactly. Renaming a member breaks both loading and unlocking for that
    /// achievement.
    /// </summary>
    private enum Achievement : int
    {
        ach_medic,
        very_bad_shark,
        ach_cops_killed,
        ach_5_stars_reaches,
        ach_police_cars_blow_ups,
        ach_machine_gun_kills,
        grenade_kills,
        ach_sword_kills,
        ach_flail_kills,
        machine_gun_slow_motion,
        rooftop_harpoon,
        grenade_kills_jetpack,
        ach_parachute_jumps,
        ach_people_bitten,
        ach_cars_bitten,
        slow_motion_time,
        kill_all_map_civilians
    };

    /// <summary>
    /// These names and descriptions are defaults. OnUserStatsReceived replaces them with Steam's
    /// display attributes whenever it can read the achievement.
    /// </summary>
    private Achievement_t[] m_Achievements = 
    {
        new Achievement_t(Achievement.ach_medic, "Medic!", "Use 20 health kits"),
        new Achievement_t(Achievement.very_bad_shark, "Very Bad Shark", "Kill 10 000 civilians"),
        new Achievement_t(Achievement.ach_cops_killed, "There can be only one", "Kill 500 cops"),
        new Achievement_t(Achievement.ach_5_stars_reaches, "Outlaw", "Reach 5 stars 10 times"),
        new Achievement_t(Achievement.ach_police_cars_blow_ups, "Big Boom Badaboom", "Blow up 250 police cars"),
        new Achievement_t(Achievement.ach_machine_gun_kills, "Expert Gunner", "Kill 2000 people with the Machine Gun"),
        new Achievement_t(Achievement.grenade_kills, "Grenadier", "Kill 2000 people with the Grenade Launcher"),
        new Achievement_t(Achievement.ach_sword_kills, "Samourai Master", "Kill 500 people with the Big Sword"),
        new Achievement_t(Achievement.ach_flail_kills, "Modern Day Knight", "Kill 250 people with the Flail"),
        new Achievement_t(Achievement.machine_gun_slow_motion, "Weapon of Mass Destruction", "Kill 500 people with the Machine Gun in slow motion"),
        new Achievement_t(Achievement.rooftop_harpoon, "Still higher", "Reach a skyscraper rooftop with the Harpoon"),
        new Achievement_t(Achievement.grenade_kills_jetpack, "Airbender", "Kill 500 people using the Jet Pack and the Grenade Launcher"),
        new Achievement_t(Achievement.ach_parachute_jumps, "High-Flying", "Parachute 20 times"),
        new Achievement_t(Achievement.ach_people_bitten, "Born to kill", "Bite 1000 people"),
        new Achievement_t(Achievement.ach_cars_bitten, "Mechanic", "Bite 1000 cars"),
        new Achievement_t(Achievement.slow_motion_time, "Time Lord", "Stay 1 hour in slow motion with the Time Machine"),
        new Achievement_t(Achievement.kill_all_map_civilians, "Tireless", "Kill every civilian on the map without dying"),
    };

    /// <summary>
    /// Cached in OnEnable and compared with each callback's game ID, so callbacks for other apps
    /// are ignored.
    /// </summary>
    private CGameID m_GameID;

    /// <summary>
    /// Becomes true once RequestCurrentStats returns true. Until then, Update retries the request
    /// every frame.
    /// </summary>
    private bool m_bRequestedStats;
    /// <summary>
    /// Stays false until a successful stats callback arrives. Update checks no achievements before
    /// then.
    /// </summary>
    private bool m_bStatsValid;
    /// <summary>
    /// Set by an unlock and cleared only when StoreStats succeeds, so a failed store is retried on
    /// the next frame.
    /// </summary>
    private bool m_bStoreStats;

    //Stats
    private int _stat_health_kit_count;
    /// <summary>
    /// Lifetime civilian kill count, loaded from and stored to Steam, unlike the per-map count
    /// further down.
    /// </summary>
    private int _stat_civilian_killed;
    private int _stat_cops_killed;
    private int _stat_5_stars_reaches;
    private int _stat_police_car_blow_ups;
    private int _stat_machine_gun_kills;
    private int _stat_grenade_launcher_kills;
    private int _stat_sword_kills;
    private int _stat_flail_kills;
    private int _stat_machine_gun_kills_slow_motion;
    private int _stat_grenade_launcher_jetpack_kills;
    private int _stat_parachute_jumps;
    private int _stat_people_bitten;
    private int _stat_cars_bitten;
    /// <summary>
    /// Seconds spent in slow motion, compared with 3600 for the one-hour achievement.
    /// </summary>
    private float _stat_slow_motion_seconds;
    /// <summary>
    /// Session-only: it is never loaded from or written to Steam, so it starts false each time this
    /// component is created.
    /// </summary>
    private bool _rooftop_harpoon_reached;
    /// <summary>
    /// Number of AICharacterController objects found in Start. It is the target for the
    /// kill-every-civilian achievement.
    /// </summary>
    private int _max_civilians_map;
    /// <summary>
    /// Raised only by non-police kills and never stored, so it starts at zero each session.
    /// </summary>
    private int _current_civilians_map;

    /// <summary>
    /// Kept in fields so the Steam callback registrations stay alive while this component exists.
    /// </summary>
    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;


    public static SteamAchievementsManager Instance;


    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    // Use this for initialization
    void Start ()
    {
        // Counted once in Start, so characters spawned later are not included. If none exist, the
        // target is 0 and the kill-all achievement unlocks as soon as stats are valid, because 0
        // >= 0.
        _max_civilians_map = FindObjectsOfType<AICharacterController>().Length;
    }

    void OnEnable()
    {
        if (!SteamManager.Initialized)
            return;

        // Cache the GameID for use in the Callbacks
        m_GameID = new CGameID(SteamUtils.GetAppID());

        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

        // These need to be reset to get the stats upon an Assembly reload in the Editor.
        m_bRequestedStats = false;
        m_bStatsValid = false;
    }

    // Update is called once per frame
    void Update ()
    {
        if (!SteamManager.Initialized)
            return;

        // RequestCurrentStats only sends the request; the stats arrive later through
        // OnUserStatsReceived.
        if (!m_bRequestedStats)
        {
            // Is Steam Loaded? if no, can't get stats, done
            if (!SteamManager.Initialized)
            {
                m_bRequestedStats = true;
                return;
            }

            // If yes, request our stats
            bool bSuccess = SteamUserStats.RequestCurrentStats();

            // This function should only return false if we weren't logged in, and we already checked that.
            // But handle it being false again anyway, just ask again later.
            m_bRequestedStats = bSuccess;
        }

        // Until stats arrive, the local counters do not hold Steam's totals, so no thresholds are
        // checked.
        if (!m_bStatsValid)
            return;

        // Achievement requests
        foreach (Achievement_t achievement in m_Achievements)
        {
            // Already unlocked entries are skipped, including those loaded as achieved from Steam,
            // so SetAchievement is not repeated.
            if (achievement.m_bAchieved)
                continue;
            
            // Each case compares a counter with the threshold written in that achievement's
            // description, such as 20 health kits for ach_medic. Changing one means changing the
            // other.
            switch (achievement.m_eAchievementID)
            {
                case Achievement.ach_medic :
                    if (_stat_health_kit_count >= 20)
                        UnlockAchievement(achievement);
                    break;

                case Achievement.very_bad_shark :
                    if (_stat_civilian_killed >= 10000)
                        UnlockAchievement(achievement);
                    break;

                case Achievement.ach_cops_killed :
                    if (_stat_cops_killed >= 500)
                        UnlockAchievement(achievement);
                    break;

                case Achievement.ach_5_stars_reaches :
                    if (_stat_5_stars_reaches >= 10)
                        UnlockAchievement(achievement);
                    break;

                case Achievement.ach_police_cars_blow_ups :
                    if (_stat_police_car_blow_ups >= 250)
                        UnlockAchievement(achievement);
                    break;

                case Achievement.ach_machine_gun_kills :
                    if (_stat_machine_gun_kills >= 2000)
                        UnlockAchievement(achievement);
                    break;

                case Achievement.grenade_kills :
                    if (_stat_grenade_launcher_kills >= 2000)
                        UnlockAchievement(achievement);
                    break;

                case Achievement.ach_sword_kills :
                    if (_stat_sword_kills >= 500)
                        UnlockAchievement(achievement);
                    break;

                case Achievement.ach_flail_kills :
                    if (_stat_flail_kills >= 250)
                        UnlockAchievement(achievement);
                    break;

                case Achievement.machine_gun_slow_motion :
                    if (_stat_machine_gun_kills_slow_motion >= 500)
                        UnlockAchievement(achievement);
                    break;

                case Achievement.rooftop_harpoon :
                    if (_rooftop_harpoon_reached)
                        UnlockAchievement(achievement);
                    break;

                case Achievement.grenade_kills_jetpack :
                    if (_stat_grenade_launcher_jetpack_kills >= 500)
                        UnlockAchievement(achievement);
                    break;

                case Achievement.ach_parachute_jumps :
                    if (_stat_parachute_jumps >= 20)
                        UnlockAchievement(achievement);
                    break;

                case Achievement.ach_people_bitten :
                    if (_stat_people_bitten >= 1000)
                        UnlockAchievement(achievement);
                    break;

                case Achievement.ach_cars_bitten :
                    if (_stat_cars_bitten >= 1000)
                        UnlockAchievement(achievement);
                    break;

                case Achievement.slow_motion_time :
                    if (_stat_slow_motion_seconds >= (60 * 60)) //1 hour
                        UnlockAchievement(achievement);
                    break;

                case Achievement.kill_all_map_civilians :
                    // Compares civilians killed this session with the count found at Start. Police
                    // kills are not included.
                    if (_current_civilians_map >= _max_civilians_map)
                        UnlockAchievement(achievement);
                    break;

                default : break;
            }
        }

        // Stats are stored after all checks, so several unlocks in the same frame go out in one
        // StoreStats call.
        if (m_bStoreStats)
            StoreStats();

    }

    /// <summary>
    /// Writes every counter into Steam's local copy with SetStat, then asks Steam to upload them.
    /// Each SetStat result is overwritten, so only the final upload result sets m_bStoreStats. The
    /// stat names must match those read back in OnUserStatsReceived.
    /// </summary>
    public void StoreStats()
    {
        bool success;

        success = SteamUserStats.SetStat("health_kit_count", _stat_health_kit_count);

        success = SteamUserStats.SetStat("civilian_killed", _stat_civilian_killed);

        success = SteamUserStats.SetStat("cops_killed", _stat_cops_killed);

        success = SteamUserStats.SetStat("5_stars_reaches", _stat_5_stars_reaches);

        success = SteamUserStats.SetStat("police_car_blow_ups", _stat_police_car_blow_ups);

        success = SteamUserStats.SetStat("machine_gun_kills", _stat_machine_gun_kills);

        success = SteamUserStats.SetStat("grenade_launcher_kills", _stat_grenade_launcher_kills);

        success = SteamUserStats.SetStat("sword_kills", _stat_sword_kills);

        success = SteamUserStats.SetStat("flail_kills", _stat_flail_kills);

        success = SteamUserStats.SetStat("machine_gun_kills_slow_motion", _stat_machine_gun_kills_slow_motion);

        success = SteamUserStats.SetStat("grenade_launcher_jetpack_kills", _stat_grenade_launcher_jetpack_kills);

        success = SteamUserStats.SetStat("parachute_jumps", _stat_parachute_jumps);

        success = SteamUserStats.SetStat("people_bitten", _stat_people_bitten);

        success = SteamUserStats.SetStat("cars_bitten", _stat_cars_bitten);

        success = SteamUserStats.SetStat("slow_motion_seconds", _stat_slow_motion_seconds);

       
        // A true result means the upload was started. Its outcome arrives later in
        // OnUserStatsStored.
        success = SteamUserStats.StoreStats();
        m_bStoreStats = !success;
    }

    #region HTML5 Interfaces

    /// <summary>
    /// A kill counts as a cop kill when the killed object has an AIPoliceCharacterController
    /// component. Otherwise it counts as a civilian kill, in both the lifetime and the per-session
    /// totals. The weapon then adds to its own counter. A null weapon counts only the kill, and
    /// weapons other than the four checked add nothing more.
    /// </summary>
    public void DeclareKill(AICharacterController personKilled, WeaponController weaponUsed)
    {
        if (personKilled.GetComponent<AIPoliceCharacterController>() != null)
        {
            _stat_cops_killed++;
        }
        else
        {
            _stat_civilian_killed++;
            _current_civilians_map++;
        }

        if (weaponUsed != null)
        {
            if (weaponUsed is MachineGunController)
            {
                _stat_machine_gun_kills++;
                // Any timeScale below 1, such as 0.5, counts as slow motion.
                if (Time.timeScale < 1f)
                    _stat_machine_gun_kills_slow_motion++;
            }
            else if (weaponUsed is GrenadeLauncherController)
            {
                _stat_grenade_launcher_kills++;
                // A jetpack kill also counts toward the plain grenade launcher total above.
                if (SharkController.Instance.EquippedUsableItem != null && SharkController.Instance.EquippedUsableItem is JetPackController)
                {
                    _stat_grenade_launcher_jetpack_kills++;
                }
            }
            else if (weaponUsed is BigSwordController)
            {
                _stat_sword_kills++;
            }
            else if (weaponUsed is FlailController)
            {
                _stat_flail_kills++;
            }
        }
    }

    public void DeclareHealthKitUse()
    {
        _stat_health_kit_count++;
    }

    public void DeclareParachuteDeploy()
    {
        _stat_parachute_jumps++;
    }

    /// <summary>
    /// Callers pass the seconds elapsed in a frame. At 60 fps each call adds about 0.0167, so the
    /// hour takes about 216000 calls.
    /// </summary>
    public void DeclareSlowMotionTime(float deltaTime)
    {
        _stat_slow_motion_seconds += deltaTime;
    }

    public void DeclareCarBiting()
    {
        _stat_cars_bitten++;
    }

    public void DeclareBodyBiting()
    {
        _stat_people_bitten++;
    }

    public void DeclarePoliceCarBlowUp()
    {
        _stat_police_car_blow_ups++;
    }

    public void Declare5StarsReach()
    {
        _stat_5_stars_reaches++;
    }

    public void DeclareRooftopReachWithHarpoon()
    {
        _rooftop_harpoon_reached = true;
    }
    #endregion

    #region Stats Privates

    /// <summary>
    /// Mutable entry for one achievement. m_bAchieved is set from Steam when stats load and by
    /// UnlockAchievement, and Update skips entries where it is true.
    /// </summary>
    private class Achievement_t
    {
        public Achievement m_eAchievementID;
        public string m_strName;
        public string m_strDescription;
        public bool m_bAchieved;

        /// <summary>
        /// Creates an Achievement. You must also mirror the data provided here in https://partner.steamgames.com/apps/achievements/yourappid
        /// </summary>
        /// <param name="achievementID">The "API Name Progress Stat" used to uniquely identify the achievement.</param>
        /// <param name="name">The "Display Name" that will be shown to players in game and on the Steam Community.</param>
        /// <param name="desc">The "Description" that will be shown to players in game and on the Steam Community.</param>
        public Achievement_t(Achievement achievementID, string name, string desc)
        {
            m_eAchievementID = achievementID;
            m_strName = name;
            m_strDescription = desc;
            m_bAchieved = false;
        }
    }

    private void UnlockAchievement(Achievement_t achievement)
    {
        Debug.Log("CUSTOM UNLOCK AChievement : " + achievement.m_eAchievementID);
        // Set locally first so Update does not unlock the same entry again on the next frame.
        achievement.m_bAchieved = true;

        // mark it down
        SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());
        // SetAchievement records the unlock only in Steam's local copy. Update sends it with the
        // next StoreStats.
        m_bStoreStats = true;
    }

    /// <summary>
    /// Handles the answer to RequestCurrentStats and the reload forced by OnUserStatsStored. On
    /// success it reads each achievement's unlocked flag and display text, then overwrites every
    /// stored counter with Steam's value. The harpoon flag and the per-session civilian counts are
    /// left untouched.
    /// </summary>
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialized)
            return;

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("Received stats and achievements from Steam\n");

                m_bStatsValid = true;

                // load achievements
                foreach (Achievement_t ach in m_Achievements)
                {
                    // GetAchievement writes the unlocked flag straight into the entry. If it
                    // returns false, the entry keeps its default name and description and a
                    // warning is logged.
                    bool ret = SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved);
                    if (ret)
                    {
                        ach.m_strName = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "name");
                        ach.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "desc");
                    }
                    else
                    {
                        Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
                    }
                }

                // load stats
                SteamUserStats.GetStat("health_kit_count", out _stat_health_kit_count);

                SteamUserStats.GetStat("civilian_killed", out _stat_civilian_killed);

                SteamUserStats.GetStat("cops_killed", out _stat_cops_killed);

                SteamUserStats.GetStat("5_stars_reaches", out _stat_5_stars_reaches);

                SteamUserStats.GetStat("police_car_blow_ups", out _stat_police_car_blow_ups);

                SteamUserStats.GetStat("machine_gun_kills", out _stat_machine_gun_kills);

                SteamUserStats.GetStat("grenade_launcher_kills", out _stat_grenade_launcher_kills);

                SteamUserStats.GetStat("sword_kills", out _stat_sword_kills);

                SteamUserStats.GetStat("flail_kills", out _stat_flail_kills);

                SteamUserStats.GetStat("machine_gun_kills_slow_motion", out _stat_machine_gun_kills_slow_motion);

                SteamUserStats.GetStat("grenade_launcher_jetpack_kills", out _stat_grenade_launcher_jetpack_kills);

                SteamUserStats.GetStat("parachute_jumps", out _stat_parachute_jumps);

                SteamUserStats.GetStat("people_bitten", out _stat_people_bitten);

                SteamUserStats.GetStat("cars_bitten", out _stat_cars_bitten);

                SteamUserStats.GetStat("slow_motion_seconds", out _stat_slow_motion_seconds);
            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("StoreStats - success");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                Debug.Log("StoreStats - some failed to validate");
                // Fake up a callback here so that we re-load the values.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                callback.m_eResult = EResult.k_EResultOK;
                // The synthetic callback carries this app's own ID, so it passes the game-ID check
                // in OnUserStatsReceived.
                callback.m_nGameID = (ulong)m_GameID;
                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // A max progress of 0 marks a full unlock. Any other value is a progress notice
            // carrying the current and max progress.
            if (0 == pCallback.m_nMaxProgress)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }
    #endregion
}
