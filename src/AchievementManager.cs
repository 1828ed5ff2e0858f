/*
 * Keeps one persistent achievement manager across scenes, tries a capped sign-in to the platform
 * social service shortly after startup, and reports achievement progress by enum value. Awake
 * keeps the first instance and schedules ManagedInit, which counts attempts in PlayerPrefs so the
 * count survives restarts; a successful authentication result resets that count and loads
 * achievements. Reporting looks up each enum value's service ID in a scene-assigned array and
 * sends progress through Social.ReportProgress, skipping slots that have no ID.
 */
using UnityEngine;
using System.Collections;
using System;
public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Values run contiguously from 0 to 57 because each one is used directly as an index into
    /// androidAchievementIDs; NumAchievements is the count rather than an achievement and sets the
    /// default array length.
    /// </summary>
    public enum Achievement{
                                MeetTarget = 0,
                                GiantKiller = 1,
                                TenGamesUnbeaten = 2,
                                WinByFiveGoals = 3,
                                FastTrackRecovery = 4,
                                ManagerOfTheMonth = 5,
                                GoldenBoot = 6,
                                EarnNewContract = 7,
                                WinE1 = 8,
                                WinE2 = 9,
                                WinE3 = 10,
                                WinE4 = 11,
                                WinE5 = 12,
                                WinF1 = 13,
                                WinF2 = 14,
                                WinF3 = 15,
                                WinF4 = 16,
                                WinG1 = 17,
                                WinG2 = 18,
                                WinG3 = 19,
                                WinG4 = 20,
                                WinI1 = 21,
                                WinI2 = 22,
                                WinI3 = 23,
                                WinI4 = 24,
                                WinS1 = 25,
                                WinS2 = 26,
                                WinS3 = 27,
                                WinS4 = 28,
                                WinEC1 = 29,
                                WinEC2 = 30,
                                WinEC3 = 31,
                                WinEC4 = 32,
                                WinFC1 = 33,
                                WinGC1 = 34,
                                WinIC1 = 35,
                                WinSC1 = 36,
                                WinChampionsLeague = 37,
                                WinEurpaLeague = 38,
                                WinLeagueAndCupDouble = 39,
                                FireManagerAfterLosingStreak = 40,
                                PromoteYouthPlayer = 41,
                                SignPlayer1Mil = 42,
                                SignPlayer50Mil = 43,
                                BounceBack = 44,
                                ObtainProContinentalBadge = 45,
                                UpgradeStaduim = 46,
                                UpgradeYouth = 47,
                                UpgradeTraining = 48,
                                UpgradeSeating = 49,
                                UpgradeFacilities = 50,
                                Play100ConsecutiveDays = 51,
                                HomeAttendance50000 = 52,
                                SeasonUnbeaten = 53,
                                SellPlayerFor50Mil = 54,
                                Achieve1MilRevenue = 55,
                                Achieve100MilRevenue = 56,
                                Achieve1BilRevenue = 57,
                                NumAchievements = 58
    }

    /// <summary>
    /// The IDs are issued by the game service and assigned in the scene. An empty slot has no ID, so
    /// its progress is not reported.
    /// </summary>
    [SerializeField]
    string[] androidAchievementIDs = new string[(int)Achievement.NumAchievements];

    /// <summary>
    /// PlayerPrefs key holding the number of sign-in attempts, so the limit applies across app
    /// launches and not just within one run.
    /// </summary>
    const string ANDROID_LOGIN_REQUEST_NUMBER_PPKEY = "SGLIB_ANDROID_LOGIN_REQUEST_NUMBER";

    /// <summary>
    /// With a limit of 3, the fourth and later calls to ManagedInit only log a failure until a
    /// successful authentication resets the stored count to 0.
    /// </summary>
    const int androidMaxLoginRequests = 3;

    //------------------------------------------

    const float autoInitDelay = 0.5f;

    //------------------------------------------

    public static AchievementManager Instance;

    //--------------------------------------------------------------

    public void Awake()
    {
        // The first instance becomes the shared one; a later copy, for example from reloading a
        // scene that contains this object, destroys its whole GameObject so only one manager
        // schedules sign-in.
        if (Instance == null)
        {
            Instance = this;

            // Keeps the manager alive across scene loads so Instance stays valid.
            DontDestroyOnLoad(gameObject);

            // Sign-in is deferred by autoInitDelay (0.5 seconds) instead of running inside Awake.
            StartCoroutine(CRAutoInit(autoInitDelay));
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    //--------------------------------------------------------------

    System.Collections.IEnumerator CRAutoInit(float delay)
    {
        yield return new WaitForSeconds(delay);

        ManagedInit();
    }

    //--------------------------------------------------------------

    public static void ManagedInit()
    {
        // Returns at once when the local user is already authenticated, so repeated calls use up
        // no attempts.
        if (!IsInitialised())
        {
            int requestNumber = PlayerPrefs.GetInt(ANDROID_LOGIN_REQUEST_NUMBER_PPKEY, 0);

            // Example: a stored count of 2 is below 3, so it becomes 3 and Initialise runs; the
            // next call reads 3 and stops here.
            if (requestNumber >= androidMaxLoginRequests)
            {
                Debug.Log("Game Service Init FAILED: max login requests exceeded. Requests attempted: " + requestNumber);
            }
            else
            {
                requestNumber++;

                // The incremented count is saved before Initialise, so the attempt is counted even
                // if the app stops during sign-in.
                PlayerPrefs.SetInt(ANDROID_LOGIN_REQUEST_NUMBER_PPKEY, requestNumber);
                PlayerPrefs.Save();

                Initialise();
            }
        }
    }

    //--------------------------------------------------------------

    public static void Initialise()
    {
        // Only logs an error and makes no sign-in request, so an attempt counted by ManagedInit
        // ends without authentication.
        Debug.LogError("SDK missing. Please import Google Play Games plugin for Unity.");
    }

    //--------------------------------------------------------------

    public static bool IsInitialised()
    {
        // Authentication state is read from the platform's local user on every call rather than
        // cached.
        return Social.localUser.authenticated;
    }

    public static UnityEngine.SocialPlatforms.ILocalUser LocalUser
    {
        get
        {
            // Callers get null instead of an unauthenticated user and must check the result before
            // using it.
            if (IsInitialised())
            {
                return Social.localUser;
            }
            else
            {
                return null;
            }
        }
    }
    //--------------------------------------------------------------

    private static void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("User authenticated to GameServiceManager, checking achievements...");

            // Resetting the counter on success restores the full number of attempts for later
            // sign-ins.
            PlayerPrefs.SetInt(ANDROID_LOGIN_REQUEST_NUMBER_PPKEY, 0);
            PlayerPrefs.Save();

            // The loaded achievements are only counted and logged.
            Social.LoadAchievements(ProcessLoadedAchievements);
            
        }
        else
        {
            Debug.Log("Failed to authenticate user to GameServiceManager.");
        }
    }

    //--------------------------------------------------------------

    static void ProcessLoadedAchievements(UnityEngine.SocialPlatforms.IAchievement[] achievements)
    {
        if (achievements.Length == 0)
        {
            Debug.Log("No achievements found.");
        }
        else
        {
            Debug.Log("Got " + achievements.Length + " achievements.");
        }
    }
    //--------------------------------------------------------------

    public void UnlockAchievement(Achievement achievement)
    {
        // 100 is the top of the 0 to 100 range that SetAchievementProgress takes, which marks the
        // achievement complete.
        SetAchievementProgress(achievement, 100);
    }

    /// <summary>
    /// Sets the achievement progress.
    /// 
    /// Progress: 0-100
    /// 0% - 0
    /// 1% - 1
    /// 50% = 50
    /// 100% = 100
    /// 
    /// </summary>
    /// <param name="achievement">Achievement.</param>
    /// <param name="progress">Progress.</param>
    public void SetAchievementProgress(Achievement achievement, double progress)
    {
        string achievementID = GetAchievementID(achievement);

        // An unassigned slot ends the call with no report and no log.
        if (!string.IsNullOrEmpty(achievementID))
        {
            // The callback runs once the service responds; success or failure is only logged, with
            // no retry.
            Social.ReportProgress(achievementID, progress, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Achievement progress set");
                }
                else
                {
                    Debug.Log("Failed to get achievement");
                }
            });
        }
    }

    //--------------------------------------------------------------

    string GetAchievementID(Achievement achievement)
    {
        // The enum value is the array index, so IDs must sit in the scene array in enum order; an
        // index at or past the array's length throws.
        return androidAchievementIDs[(int)achievement];
    }

    //--------------------------------------------------------------
}
