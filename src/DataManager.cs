/*
 * Holds the game's data (clubs, staff, players, fixtures and the current user) and the folder it
 * is read from and written to. On start it sets the language, copies the bundled binary files into
 * persistent storage on first run, then runs one of two load coroutines, binary or JSON, chosen by
 * the save-slot preferences. Saves rotate through three numbered folders. A failed load empties
 * the shared state through ResetData and retries from an older folder, then from freshly copied
 * bundled files. GlobalFilePath is the state every reader and writer appends file names to, so it
 * must point at the right folder before any of them runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using I2.Loc;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
using System.Text;
using Firebase.Storage;
using System;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;
using System.Security.Cryptography;
using System.Linq;
using UnityEngine.UI;
using System.Globalization;
using SampleClassLibrary;
using ChartboostSDK;
using Firebase.Auth;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake because the static Restart reads it, and every save-folder path is built
    /// from it.
    /// </summary>
    static string persistentDataPath;
    /// <summary>
    /// Counts failed loads in this session. ResetData uses it to step back one save slot per
    /// failure, and LoadGame uses a nonzero value to keep the folder already chosen.
    /// </summary>
    private int _loadFailures = 0;
    /// <summary>
    /// The staff-by-position dictionary is created here so the loaders can fill it; its position
    /// keys are only added when a load starts.
    /// </summary>
    public DataManager()
    {
        _staffOrdered = new Dictionary<StaffType, List<Staff>>();
    }
    #region Properties
    static private DataManager _instance;
    static public DataManager Instance
    {
        // Falls back to searching the scene when no instance is registered yet, so a caller that
        // runs before Awake still finds the component if one exists; it returns null when none is
        // found.
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType(typeof(DataManager)) as DataManager;

            return _instance;
        }
        private set
        {
            _instance = value;
        }
    }
    /// <summary>
    /// Clears the singleton only when this object is the registered one, so destroying a duplicate
    /// leaves the live instance in place.
    /// </summary>
    public void OnDestroy()
    {
        if (Instance == this) { Instance = null; }
    }
    /// <summary>
    /// Folder, with a trailing slash, that every file name is appended to when reading or writing.
    /// It is the persistent root for the bundled data, or the root plus a slot number from 1 to 3
    /// for rotating saves.
    /// </summary>
    public string GlobalFilePath
    {
        get;
        private set;
    }
    [HideInInspector]
    public bool DataLoaded = false;
    [HideInInspector]
    public User CurrentUser;
    /// <summary>
    /// Written to the SaveVersionN preference of each slot that is saved; LoadGame treats 0 as a
    /// JSON save and any other value as binary.
    /// </summary>
    const int SAVE_VERSION = 1;

    public List<Club> Clubs;
    public List<Staff> Staff;
    public List<Player> Players;
    /// <summary>
    /// Seconds the loaders wait for all four init flags before giving up; the timer adds up frame
    /// time across the wait loop.
    /// </summary>
    float _dataTimeOut = 5f;
    float _dataTimeOutTimer;

    /// <summary>
    /// Each flag is set by the loaders when its stage finishes, and AllDataInitialised requires all
    /// four.
    /// </summary>
    bool _clubsInit;
    bool _staffInit;
    bool _playersInit;
    bool _fixturesInit;

    /// <summary>
    /// Optional label; every progress update checks it for null first.
    /// </summary>
    public Text _progressText;
    public static CultureInfo DateCulture;
    /// <summary>
    /// The load coroutines spin until this is true, so they never read the data folder while the
    /// first-run copy is still writing it.
    /// </summary>
    bool filesCopied;
    /// <summary>
    /// Names of the bundled files copied on first run; SaveGame also uses them to make sure the
    /// slot folder exists.
    /// </summary>
    List<string> _dataFiles;
    /// <summary>
    /// Number of rotating save slots, numbered 1 to SaveCount; ResetData also uses it as the
    /// failure limit.
    /// </summary>
    const int SaveCount = 3;
    /// <summary>
    /// Limits the corrupt-file backup in ResetData to once per session, so a later failure can't
    /// overwrite what the first one preserved.
    /// </summary>
    private bool errorsSaved = false;

    /// <summary>
    /// Staff grouped by Position. Each load rebuilds it at the end, ResetData clears it, and
    /// GetStaffList reads it.
    /// </summary>
    Dictionary<StaffType, List<Staff>> _staffOrdered;
    #endregion
    #region MonoBehaviours
    /// <summary>
    /// Only the first DataManager survives; Destroy(this) removes the duplicate component, not its
    /// GameObject. The date culture is fixed to en-US so dates are formatted the same way on every
    /// device.
    /// </summary>
    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this);
            return;
        }

        persistentDataPath = Application.persistentDataPath;
        Application.targetFrameRate = 60;
        DateCulture = CultureInfo.CreateSpecificCulture("en-US");
        _instance = this;
        GlobalFilePath = persistentDataPath + "/";
    }
    #endregion
    #region Find Staff
    /// <summary>
    /// Returns only staff whose ClubID is above zero from the position list. The indexer throws
    /// until a load has added the position keys.
    /// </summary>
    public List<Staff> GetStaffList(StaffType position)
    {
        return _staffOrdered[position].FindAll(s => s.ClubID > 0);
    }

    /// <summary>
    /// Looks for a reusable player by ClubID in the fixed order 0, -1, -2, -3, -4 and returns the
    /// first match. A new player is created and appended only when none matches. Its PlayerID is
    /// the list count before the add, so a pool of 5000 gives ID 5000.
    /// </summary>
    public Player GetEmptyPlayer()
    {
        Player player = Players.FirstOrDefault(p => p.ClubID == 0);
        if (player == null)
        {
            player = Players.FirstOrDefault(p => p.ClubID == -1);
        }
        if (player == null)
        {
            player = Players.FirstOrDefault(p => p.ClubID == -2);
        }
        if (player == null)
        {
            player = Players.FirstOrDefault(p => p.ClubID == -3);
        }

        if (player == null)
        {
            player = Players.FirstOrDefault(p => p.ClubID == -4);
        }

        if (player == null)
        {
            Debug.LogWarning("Not enough empty players in pool");
            player = new Player();
            player.PlayerID = (short)Players.Count;

            if (Players.Count > 0)
            {
                // Name and nationality come from two separate random picks, so they usually come
                // from different players.
                player.PlayerName = Players[UnityEngine.Random.Range(0, Players.Count)].PlayerName;
                player.Nationality = Players[UnityEngine.Random.Range(0, Players.Count)].Nationality;
            }
            else
            {
                // Used only when the pool is empty.
                player.PlayerName = "J.King";
                player.Nationality = "English";
            }
            Players.Add(player);

            return player;
        }
        else { return player; }
    }

    /// <summary>
    /// Swaps identities between unemployed staff and retired players, moves the ClubID of
    /// negative-ClubID staff and players through IncrementClubID, resets staff by position, then
    /// generates a batch of new players into reused player slots.
    /// </summary>
    public void StaffAndPlayerRecycling()
    {
        // Only ClubID -4 entries take part in the swap. Retired players are ordered by Potential,
        // highest first, so the highest-potential players are paired first.
        var unemployedStaff = Staff.FindAll(s => s.ClubID == -4);
        List<Player> retiredOrderedPlayers = Players.FindAll(p => p.ClubID == -4).OrderByDescending(p => p.Potential).ToList();
        int[] staffTypeNeeded = new int[7];
        // Batch size depends on how many ClubID -4 players exist: more than 500 gives 90, fewer
        // than 350 gives 30, and 350 to 500 gives 60.
        int numberOfNewPlayers = 60;
        if (retiredOrderedPlayers.Count > 500)
        {
            numberOfNewPlayers = 90;
        }
        else if (retiredOrderedPlayers.Count < 350)
        {
           
            numberOfNewPlayers = 30;
        }
        // Counts the ClubID -4 staff in each of the seven positions, indexed by StaffType value.
        // These counts, taken before any change, decide how many staff per position are reset
        // further down.
        for (int i = 0; i < 7; i++)
        {
            staffTypeNeeded[i] = unemployedStaff.FindAll(s => (int)s.Position == i).Count;
        }
       
        // Pairs staff i with player i up to the shorter list and swaps name and nationality. The
        // staff member also takes the player's date of birth, while the player keeps its own. With
        // 40 staff and 25 players, only the first 25 staff change.
        for (int i = 0; i < unemployedStaff.Count; i++)
        {
            if (i >= retiredOrderedPlayers.Count) { break; }
            string staffname = unemployedStaff[i].Name;
            string staffnationality = unemployedStaff[i].Nationality;
            unemployedStaff[i].Name = retiredOrderedPlayers[i].PlayerName;
            unemployedStaff[i].DateOfBirth = retiredOrderedPlayers[i].DateOfBirth;
            unemployedStaff[i].Nationality = retiredOrderedPlayers[i].Nationality;
            retiredOrderedPlayers[i].PlayerName = staffname;
            retiredOrderedPlayers[i].Nationality = staffnationality;
        }
       
        // Re-queries after the swap and calls IncrementClubID on every staff member with a
        // negative ClubID and every player whose ClubID is from -1 to -4.
        unemployedStaff = Staff.FindAll(s => s.ClubID < 0);
        retiredOrderedPlayers = Players.FindAll(p => p.ClubID < 0 && p.ClubID > -5);
        for (int i = 0; i < unemployedStaff.Count; i++)
        {
            unemployedStaff[i].IncrementClubID();
        }
        for (int i = 0; i < retiredOrderedPlayers.Count; i++)
        {
            retiredOrderedPlayers[i].IncrementClubID();
        }
        // For each position, gathers candidates at ClubID 0 first. It falls through to -1, then
        // -2, then -3 only while fewer than the count from above have been found. SetClub(null) is
        // then called on at most that many candidates, in the order gathered.
        unemployedStaff = Staff.FindAll(s => s.ClubID <= 0);
        List<Staff> retiredList = new List<Staff>();
        for (int i = 0; i < 7; i++)
        {
            retiredList = unemployedStaff.FindAll(s => s.ClubID == 0 && (int)s.Position == i);
            if (retiredList.Count < staffTypeNeeded[i])
            {
                retiredList.AddRange(unemployedStaff.FindAll(s => s.ClubID == -1 && (int)s.Position == i));
                if (retiredList.Count < staffTypeNeeded[i])
                {
                    retiredList.AddRange(unemployedStaff.FindAll(s => s.ClubID == -2 && (int)s.Position == i));
                    if (retiredList.Count < staffTypeNeeded[i])
                    {
                        retiredList.AddRange(unemployedStaff.FindAll(s => s.ClubID == -3 && (int)s.Position == i));
                    }
                }
            }
            // A shortage is logged but doesn't stop the pass; only the candidates that were found
            // are reset.
            if (retiredList.Count < staffTypeNeeded[i])
            {
                Debug.LogError("Need more empty staff for position: " + ((StaffType)i).ToString());
            }
            for (int j = 0; j < staffTypeNeeded[i] && j < retiredList.Count; j++)
            {
                retiredList[j].SetClub(null);
            }
        }
        // Each new player fills a slot from GetEmptyPlayer, which adds to Players when no slot is
        // free.
        for (int i = 0; i < numberOfNewPlayers; i++)
        {
            Player player = Instance.GetEmptyPlayer();
            PlayerRole role = PlayerRole.None;
            // Integer Range excludes its upper bound, so roleRoll is 0 to 99: 0-8 goalkeeper (9%),
            // 9-43 defender (35%), 44-78 midfielder (35%) and 79-99 forward (21%).
            int roleRoll = UnityEngine.Random.Range(0, 100);
            if (roleRoll < 9)
            {
                role = PlayerRole.GoalKeeper;
            }
            else if (roleRoll < 44)
            {
                role = PlayerRole.Defender;
            }
            else if (roleRoll < 79)
            {
                role = PlayerRole.Midfielder;
            }
            else { role = PlayerRole.Forward; }

            // potRoll is 0 to 999 and picks one of nine bands whose widths add up to 1000. The
            // value passed is a band draw plus an offset from -10 to -3. The first band gives
            // 45-50 plus the offset, so 35 to 47; the top band, 5 chances in 1000, gives 76 to 87.
            int potRoll = UnityEngine.Random.Range(0, 1000);
            if (potRoll < 128)
            {
                player.GenerateAsNewPlayer(UnityEngine.Random.Range(45, 51)+UnityEngine.Random.Range(-10, -2), role, false);
            } else if (potRoll < 243)
            {
                player.GenerateAsNewPlayer(UnityEngine.Random.Range(51, 56)+UnityEngine.Random.Range(-10, -2), role, false);
            }else if (potRoll < 360)
            {
                player.GenerateAsNewPlayer(UnityEngine.Random.Range(56, 61) + UnityEngine.Random.Range(-10, -2), role, false);
            } else if (potRoll < 529)
            {
                player.GenerateAsNewPlayer(UnityEngine.Random.Range(61, 66) + UnityEngine.Random.Range(-10, -2), role, false);
            } else if (potRoll < 724)
            {
                player.GenerateAsNewPlayer(UnityEngine.Random.Range(66, 71) + UnityEngine.Random.Range(-10, -2), role, false);
            } else if (potRoll < 875)
            {
                player.GenerateAsNewPlayer(UnityEngine.Random.Range(71, 76) + UnityEngine.Random.Range(-10, -2), role, false);
            }else if (potRoll < 966)
            {
                player.GenerateAsNewPlayer(UnityEngine.Random.Range(76, 81) + UnityEngine.Random.Range(-10, -2), role, false);
            }else if (potRoll < 995)
            {
                player.GenerateAsNewPlayer(UnityEngine.Random.Range(81, 86) + UnityEngine.Random.Range(-10, -2), role, false);
            }else if (potRoll < 1000)
            {
                player.GenerateAsNewPlayer(UnityEngine.Random.Range(86, 91) + UnityEngine.Random.Range(-10, -2), role, false);
            }
        }
    }
    #endregion
    #region Load & Save
    /// <summary>
    /// Chooses the language only once. With no stored preference it maps the system language to a
    /// localization code and stores it. Later runs reapply the stored code when the current one
    /// differs.
    /// </summary>
    public static void SetupLanguage()
    {
        if (PlayerPrefs.GetString("prefLanguage", string.Empty).Length == 0)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:

                    try
                    {
                        // English is split by device region. A GB or null region gives British
                        // English and any other region US English. An exception from the region
                        // lookup also falls back to British English.
                        string country = PreciseLocale.GetRegion();
                        if (country == null || country.Equals("GB"))
                        {
                            LocalizationManager.CurrentLanguageCode = "en-GB";
                        }
                        else
                        {
                            LocalizationManager.CurrentLanguageCode = "en-US";
                        }
                    }
                    catch
                    {
                        LocalizationManager.CurrentLanguageCode = "en-GB";
                    }
                    break;
                case SystemLanguage.French:
                    LocalizationManager.CurrentLanguageCode = "fr-FR";
                    break;
                case SystemLanguage.German:
                    LocalizationManager.CurrentLanguageCode = "de-DE";
                    break;
                case SystemLanguage.Italian:
                    LocalizationManager.CurrentLanguageCode = "it-IT";
                    break;
                case SystemLanguage.Spanish:
                    LocalizationManager.CurrentLanguageCode = "es";
                    break;
                case SystemLanguage.Dutch:
                    LocalizationManager.CurrentLanguageCode = "nl";
                    break;
                case SystemLanguage.Portuguese:
                    LocalizationManager.CurrentLanguageCode = "pt";
                    break;
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.Chinese:
                    LocalizationManager.CurrentLanguageCode = "zh-CN";
                    break;
                case SystemLanguage.Japanese:
                    LocalizationManager.CurrentLanguageCode = "ja";
                    break;
                case SystemLanguage.Turkish:
                    LocalizationManager.CurrentLanguageCode = "tr";
                    break;
                case SystemLanguage.Russian:
                    LocalizationManager.CurrentLanguageCode = "ru";
                    break;
                // System languages not listed above fall back to US English.
                default:
                    LocalizationManager.CurrentLanguageCode = "en-US";
                    break;
            }
            PlayerPrefs.SetString("prefLanguage", LocalizationManager.CurrentLanguageCode);
        }
        else
        {
            if (!LocalizationManager.CurrentLanguageCode.Equals(PlayerPrefs.GetString("prefLanguage")))
            {
                LocalizationManager.CurrentLanguageCode = PlayerPrefs.GetString("prefLanguage");
            }
        }
    }
    /// <summary>
    /// Runs after Awake, so the singleton and paths are already set when loading starts.
    /// DontDestroyOnLoad keeps this object and its data through the scene changes the loaders
    /// trigger.
    /// </summary>
    void Start()
    {
        SetupLanguage();
      
        Chartboost.Create();
        Chartboost.setAutoCacheAds(true);
      
        
        DontDestroyOnLoad(gameObject);
        PostLogin();
    }  
    /// <summary>
    /// Shows the login panel when one is assigned; otherwise it goes straight to PostLogin.
    /// </summary>
    void Login()
    {
        if (loginPanel != null)
        {
            loginPanel.BringIn();
        }
        else
        {
            PostLogin();
        }
    }

    /// <summary>
    /// Starts the load. On first run it starts the copy coroutine and calls LoadGame at once; the
    /// load coroutines wait on filesCopied, so no data file is read before the copy ends. Later
    /// runs skip the copy and load only if nothing is loaded yet.
    /// </summary>
    public void PostLogin()
    {
        _dataFiles = new List<string>();
        // These three bundled files are what the first-run copy writes into GlobalFilePath, which
        // is the root folder at that point.
        _dataFiles.Add("ClubsBinary.csd");
        _dataFiles.Add("PlayerBinary.csd");
        _dataFiles.Add("StaffBinary.csd");
        
        if (PlayerPrefs.GetInt("Binaryfilescopied") != 1)
        {
            CopyFilesToPersistentDataPath();
            LoadGame();
        }
        else
        {
            filesCopied = true;
            if(!DataLoaded)
            {
                LoadGame();
            }
        }
    }

    /// <summary>
    /// Creates the folder part of a path. For a path ending in a slash, such as a slot folder, the
    /// folder itself is created, because GetDirectoryName drops only the trailing separator.
    /// </summary>
    void EnsureFolder(string path)
    {
        string dir = Path.GetDirectoryName(path);
        if (dir.Length > 0 && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
    }


    /// <summary>
    /// Writes the next slot in rotation, so LastSave 3 wraps to slot 1 and the newest save
    /// overwrites the oldest. LastSave and the slot's version are stored only after every file is
    /// written, so an interrupted save leaves LastSave on the previous slot.
    /// </summary>
    public void SaveGame()
    {
        Debug.Log(GlobalFilePath);
        int saveCounter = PlayerPrefs.GetInt("LastSave", 0);
        saveCounter++;
        if (saveCounter > SaveCount)
        {
            saveCounter = 1;
        }
        // GlobalFilePath stays on this slot after saving, so later reads through it use this
        // folder.
        GlobalFilePath = persistentDataPath + "/" + saveCounter.ToString() + "/";

        for (int i = 0; i < _dataFiles.Count; i++)
        {
            EnsureFolder(GlobalFilePath + _dataFiles[i]);
        }

        // Stamps the user with DateManager's current date as a long date string before the user
        // file is written.
        CurrentUser.lastSaveDate = DateManager.GetDate().ToLongDateString();
        
        SavePlayerListBinary(
                (success) =>
                {
                }
        );
        // Each list is serialized into one large buffer; collecting between writes releases it
        // before the next list is built.
        GC.Collect();

        SaveClubListBinary(
                (success) =>
                {
                }
        );
        GC.Collect();
        SaveStaffListBinary(
               (success) =>
               {
               }
       );
        GC.Collect();
        // Fixtures go through FixtureManager with the full slot path, while the other binary
        // writers build their paths from GlobalFilePath themselves.
        FixtureManager.SaveFixtureListBinary(GlobalFilePath + "FixturesBinary.csd",
                (success) =>
                {
                }
        ); 
        GC.Collect();

        SaveUserBinary(
                 (success) =>
                 {
                 }
         );
        StaffTransferMarket.Save();
        TransferMarket.Save();
        MailManager.Save();
        TickerTapeList.Save();
        RewardsList.Save();

        Resources.UnloadUnusedAssets();
        GC.Collect();
        PlayerPrefs.SetInt("LastSave", saveCounter);
        // Marks this slot as a binary save so LoadGame picks LoadData1 for it.
        switch (saveCounter)
        {
            case 1:
                PlayerPrefs.SetInt("SaveVersion1", SAVE_VERSION);
                break;
            case 2:
                PlayerPrefs.SetInt("SaveVersion2", SAVE_VERSION);
                break;
            case 3:
                PlayerPrefs.SetInt("SaveVersion3", SAVE_VERSION);
                break;
        }
        // Once a save has stored the user's real balance and reputation, the backup keys are
        // removed, so LoadDataJSON keeps the saved values instead of overriding them.
        PlayerPrefs.DeleteKey("BackedUpCoins");
        PlayerPrefs.DeleteKey("BackedUpRep");
        PlayerPrefs.Save();
    }

    private void OnApplicationQuit()
    {
    }

    /// <summary>
    /// Makes sure GlobalFilePath exists, then copies in a coroutine; callers must not assume the
    /// files are present until filesCopied is true.
    /// </summary>
    private void CopyFilesToPersistentDataPath()
    {
       
        foreach (string file in _dataFiles)
        {
            EnsureFolder(GlobalFilePath);
        }
        StartCoroutine(CopyFilesToPersistentDataPathAndroid());
    }
    /// <summary>
    /// Reads each bundled file out of the Android package through a jar:file URL and writes it into
    /// GlobalFilePath. A file that fails is logged and skipped. The copied flags are still set at
    /// the end, so later launches don't copy again.
    /// </summary>
    IEnumerator CopyFilesToPersistentDataPathAndroid()
    {
        Debugger.Print("CopyFilesToPersistentDataPathAndroid");
        foreach (string dataFileName in _dataFiles)
        {
            string filePath = "jar:file://" + Application.dataPath + "!/assets/" + dataFileName;
            
            WWW www = new WWW(filePath);
            // Yielding the request lets the coroutine resume after the download finishes without
            // blocking the frame.
            while (!www.isDone)
            {
                yield return www;
            }
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Can't copy file : " + dataFileName + ", Error : " + www.error);
            }
            else
            {
                File.WriteAllBytes(GlobalFilePath + dataFileName, www.bytes);
                Debugger.Print("Copied file : " + dataFileName);
            }
        }
        PlayerPrefs.SetInt("originalfilescopied", 1);
        PlayerPrefs.SetInt("Binaryfilescopied", 1);
        filesCopied = true;
    }


    /// <summary>
    /// Writes the text as UTF-8 to GlobalFilePath plus the file name, replacing any existing file,
    /// and reports true or false; an I/O exception is logged and turned into false.
    /// </summary>
    public void WriteDataFile(string fileName, string fileData, Action<bool> callback)
    {
        string path = GlobalFilePath + fileName;
        
        try
        {
            File.WriteAllBytes(path, GetBytes(fileData));
            callback(true);
        }
        catch (Exception exception)
        {
            Debug.LogError("An error occurred writing the file : " + fileName + ", Error : " + exception.Message);
            callback(false);
        }
    }


    static byte[] GetBytes(string str)
    {
        return Encoding.UTF8.GetBytes(str);
    }


    /// <summary>
    /// Looks for a JSON save in slots 1, 2 and 3, in that order. At the first slot holding User.txt
    /// it points LastSave at that slot, sets the slot's version to 0 so LoadGame uses the JSON
    /// loader, and returns true.
    /// </summary>
    public bool Rollback()
    {
        int lastSave = 1;
        bool oldSaveFound = false;
        for (int i = 0; i < SaveCount; i++)
        {
            GlobalFilePath = persistentDataPath + "/" + lastSave.ToString() + "/";
            // FileExists runs its callback before returning, so oldSaveFound is already updated
            // when it is checked below.
            FileExists("User.txt", exists =>
            {
                if (exists)
                {
                    PlayerPrefs.SetInt("LastSave", lastSave);
                    oldSaveFound = true;
                    switch (lastSave)
                    {
                        case 1:
                            PlayerPrefs.SetInt("SaveVersion1", 0);
                            break;
                        case 2:
                            PlayerPrefs.SetInt("SaveVersion2", 0);
                            break;
                        case 3:
                            PlayerPrefs.SetInt("SaveVersion3", 0);
                            break;
                    }
                }
            });
            if (oldSaveFound)
            {
                break;
            }
            lastSave++;
        }
        // When no slot has the file, false is returned and GlobalFilePath is left on slot 3.
        return oldSaveFound;
    }

    /// <summary>
    /// Wipes all preferences and every persistent file except the BonusReceived preference, then
    /// resets the in-memory data. Passing false for backUpRep stores a reputation backup of 0.
    /// </summary>
    public static void Restart(bool backUpRep)
    {
       int BonusReceived =  PlayerPrefs.GetInt("BonusReceived", 0);
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("BonusReceived", BonusReceived);
        //clear out possibly bad files
        try
        {
            if (Directory.Exists(persistentDataPath))
            {
                // The recursive delete removes every save slot, the root data files and the
                // CorruptData folder; a failure is only logged.
                Directory.Delete(persistentDataPath, true);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Could not clean persistentDataPath, do you have any of the files open? : " + ex.Message);
        }
        
        Debug.Log("User cache cleared successfully");
        // This must run after DeleteAll. The backed-up coins, reputation and badge that ResetData
        // writes would otherwise be wiped again. DeleteAll wiped any earlier backup, so this one is
        // always taken.
        Instance.hasUserData = false;
        Instance.ResetData(false, backUpRep);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Guards the coin, reputation and badge backup so it is written once per reset cycle; Restart
    /// clears it to force a fresh backup.
    /// </summary>
    private bool hasUserData = false;
    /// <summary>
    /// Empties all loaded data and the static state of the other managers. When failedLoad is true
    /// it also moves the failed folder's files aside, deletes what remains and retries the load:
    /// first from the slot before LastSave, then further back, and at last from freshly copied
    /// bundled files.
    /// </summary>
    private void ResetData(bool failedLoad, bool backUpRep = true)
    {
        if (CurrentUser != null)
        {
            if (!hasUserData)
            {
                // A negative balance is stored as 0, so -50 coins back up as 0.
                if (CurrentUser.GetCoinBalance() >= 0)
                {
                    PlayerPrefs.SetInt("BackedUpCoins", CurrentUser.GetCoinBalance());
                }
                else
                {
                    PlayerPrefs.SetInt("BackedUpCoins", 0);
                }
                if (backUpRep)
                {
                    PlayerPrefs.SetFloat("BackedUpRep", CurrentUser.reputation);
                }
                else
                {
                    PlayerPrefs.SetFloat("BackedUpRep", 0);
                }
                PlayerPrefs.SetInt("Badge", CurrentUser.GetCoachingLevel());
                hasUserData = true;
            }
            // Clearing CurrentUser means a later reset in the same cycle finds no user and writes
            // no backup.
            CurrentUser = null;

        }

        if (Clubs != null) { Clubs.Clear(); }
        if (Staff != null) { Staff.Clear(); }
        if (Players != null) { Players.Clear(); }
        Club.HardReset();
        DateManager.HardReset();
        Mail.HardReset();
        ConstructionController.HardReset();
        JobManager.HardReset();
        StaffTransferMarket.HardReset();
        TransferMarket.HardReset();
        MailManager.HardReset();
        TickerTapeList.HardReset();
        RewardsList.HardReset();
        CompetitionManager.HardReset();
        FixtureManager.HardReset();
        YouthManager.HardReset();
        WarningPopUpList.HardReset();
        CalendarDisplay._isActive = false;
        if (_staffOrdered != null) { _staffOrdered.Clear(); }
        GC.Collect();
        if (failedLoad)
        {
            // Only the first failure of the session is preserved: CorruptData is emptied and this
            // folder's files are moved into it. If a move throws, it is logged and the remaining
            // files aren't moved.
            if (!errorsSaved && Directory.Exists(GlobalFilePath))
            {
                string[] corruptFilePaths = Directory.GetFiles(GlobalFilePath);
                EnsureFolder(persistentDataPath + "/CorruptData/");
                Array.ForEach(Directory.GetFiles(persistentDataPath + "/CorruptData/"), File.Delete);
                try
                {
                    foreach (string path in corruptFilePaths)
                    {
                        File.Move(path, persistentDataPath + "/CorruptData/" + Path.GetFileName(path));
                    }
                }
                catch
                {
                    Debug.Log("Corrupt backup failed");
                }

                errorsSaved = true;
            }
            // Whatever is left in the failed folder is deleted so the next attempt there starts
            // empty.
            if (Directory.Exists(GlobalFilePath))
                Array.ForEach(Directory.GetFiles(GlobalFilePath), File.Delete);
            _loadFailures++;
            // A failure in the root folder means the bundled data itself failed to load. The
            // corrupt-data popup is shown, or the bundled files are copied again when no popup is
            // assigned.
            if (GlobalFilePath == persistentDataPath + "/")
            {
                if (_corruptDataPopup != null)
                {
                    _corruptDataPopup.BringIn();
                }
                else
                {
                    RestartLoadProcess();
                }
                return;
            }
            // After SaveCount failures every slot has been tried, so the same popup-or-restart
            // choice is made, with the restart reading from the root folder.
            if (_loadFailures == SaveCount)
            {
                if (_corruptDataPopup != null)
                {
                    _corruptDataPopup.BringIn();
                }
                else
                {
                    GlobalFilePath = persistentDataPath + "/";
                    RestartLoadProcess();
                }
                return;
            }
            // Steps back one slot per failure, wrapping into 1 to 3. With LastSave 2, one failure
            // gives slot 1 and two give 0 + 3, slot 3. A slot folder that doesn't exist falls back
            // to the root folder.
            int i = PlayerPrefs.GetInt("LastSave", 0);
            i = i - _loadFailures;
            if (i < 1)
            {
                i = i + SaveCount;
            }
            GlobalFilePath = persistentDataPath + "/" + i.ToString() + "/";
            if (!Directory.Exists(GlobalFilePath))
            {
                GlobalFilePath = persistentDataPath + "/";
            }
            // Loads again from the folder picked above.
            LoadGame();
        }
    }
    /// <summary>
    /// Optional popup shown once recovery from the saves is used up; when it is unassigned,
    /// RestartLoadProcess runs instead.
    /// </summary>
    public BasePanel _corruptDataPopup;

    /// <summary>
    /// Clearing filesCopied makes the next load coroutine wait for the new copy, and both the copy
    /// and the load use the root folder. _loadFailures stays nonzero, so LoadGame starts the binary
    /// loader without choosing a slot again.
    /// </summary>
    public void RestartLoadProcess()
    {
        filesCopied = false;
        GlobalFilePath = persistentDataPath + "/";
        CopyFilesToPersistentDataPath();
        LoadGame();
    }

    void LoadGame()
    {
        // After a failed load, ResetData or RestartLoadProcess has already picked the folder, so it
        // is kept. The binary loader hands a JSON save over to LoadDataJSON by itself.
        if (_loadFailures > 0)
        {
            StartCoroutine(LoadData1());
            return;
        }
        // The slot comes from LastSave, with 0 meaning the root folder, and that slot's stored
        // version decides which loader runs.
        int loadVersion = 0;
        int playerPrefSave = PlayerPrefs.GetInt("LastSave", 0);
        if (playerPrefSave > 0)
        {
            GlobalFilePath = persistentDataPath + "/" + playerPrefSave.ToString() + "/";
        }
        else
        {
            GlobalFilePath = persistentDataPath + "/";
        }
        switch (playerPrefSave)
        {
            case 0://will have been created through installing update 
                loadVersion = 1;
                break;
            case 1: loadVersion = PlayerPrefs.GetInt("SaveVersion1", 0);
                break;
            case 2:
                loadVersion = PlayerPrefs.GetInt("SaveVersion2", 0);
                break;
            case 3:
                loadVersion = PlayerPrefs.GetInt("SaveVersion3", 0);
                break;
        }
        // Version 0 selects the JSON loader; 1 and any other value use the binary loader.
        switch (loadVersion)
        {
            case 0://JSON file
                StartCoroutine(LoadDataJSON());
                break;
            case 1:
                StartCoroutine(LoadData1());
                break;
            default:
                StartCoroutine(LoadData1());
                break;
        }

    }

    /// <summary>
    /// JSON counterpart of LoadData1. It reads User.txt, Staff.txt, Club.txt, Player.txt and
    /// Fixtures.txt, updating the progress text and yielding a frame before each stage. Any stage
    /// that throws calls ResetData(true, true), which starts a retry elsewhere, and ends this
    /// coroutine.
    /// </summary>
    IEnumerator LoadDataJSON()
    {
        Debug.Log("Load Started");
        while (!filesCopied)
        {
            yield return null;
        }

        int lastSave = PlayerPrefs.GetInt("LastSave", 0);
        // After earlier failures, the folder chosen by ResetData is kept.
        if (_loadFailures == 0)
        {
            if (lastSave == 0)
            {
                GlobalFilePath = persistentDataPath + "/";
            }
            else
            {
                GlobalFilePath = persistentDataPath + "/" + lastSave.ToString() + "/";
            }
        }
        bool newGame = false;
        if (Clubs == null)
        {
            Clubs = new List<Club>();
        }
        if (Staff == null)
        {
            Staff = new List<Staff>();
        }
        if (Players == null)
        {
            Players = new List<Player>();
        }

        // Position keys are added only when the dictionary is empty, so a retry after ResetData
        // clears it adds them again instead of throwing on duplicate keys.
        if (_staffOrdered == null || _staffOrdered.Count == 0)
        {
            _staffOrdered.Add(StaffType.Manager, new List<Staff>());
            _staffOrdered.Add(StaffType.AssistantManager, new List<Staff>());
            _staffOrdered.Add(StaffType.Coach, new List<Staff>());
            _staffOrdered.Add(StaffType.CommercialManager, new List<Staff>());
            _staffOrdered.Add(StaffType.Physiotherapist, new List<Staff>());
            _staffOrdered.Add(StaffType.Scout, new List<Staff>());
            _staffOrdered.Add(StaffType.AcademyManager, new List<Staff>());
        }
       
        DataLoaded = false;

        if (_progressText != null)
        {
            _progressText.text = ScriptLocalization.LoadingUser;
        }
        bool error = false;
        // The callback runs synchronously, so error and newGame are set before they are checked
        // below. Without User.txt the game is treated as new: the other files still load, and user
        // creation follows.
        FileExists("User.txt", (exists) =>
        {
            if (exists)
            {
                try
                {
                    User.LoadUser(user =>
                    {
                        CurrentUser = user;

                        if (CurrentUser != null)
                        {
                            CurrentUser.Initialise();

                            // The coin balance is replaced by the value backed up at the last
                            // reset. The saved balance stays when no backup key exists.
                            CurrentUser.OverrideCoinBalance(PlayerPrefs.GetInt("BackedUpCoins", CurrentUser.GetCoinBalance()));
                            // Reputation is only raised to the backup. A saved 40 with a backup of
                            // 55 becomes 55, while a saved 60 stays 60.
                            if (PlayerPrefs.GetFloat("BackedUpRep", 0) > CurrentUser.reputation)
                            {
                                CurrentUser.reputation = PlayerPrefs.GetFloat("BackedUpRep", 0);
                            }
                        }

                    });
                }
                catch
                {
                    Debug.LogError("Error Loading User file");
                    error = true;
                }
            }
            else
            {
                newGame = true;
            }
        });
        if (error)
        {
            ResetData(true, true);
            yield break;
        }
        GC.Collect();
        //         <<<<<<<<<<<<<Staff>>>>>>>>>>>>>>     
        if (_progressText != null)
        {
            _progressText.text = ScriptLocalization.LoadingStaff;
        }
        yield return null;

        try
        {
            using (StreamReader file = new StreamReader(GlobalFilePath + "Staff.txt"))
            using (JsonReader reader = new JsonTextReader(file))
            {
                JsonSerializer ser = new JsonSerializer();
                // Replaces the whole list, so nothing from an earlier attempt remains.
                Staff = ser.Deserialize<List<Staff>>(reader);
            }
        }
        catch
        {
            Debug.LogError("Error Loading Staff File");
            ResetData(true, true);
            yield break;
        }
        _staffInit = true;
        GC.Collect();

        //         <<<<<<<<<<<<<Clubs>>>>>>>>>>>>>>
        if (_progressText != null)
        {
            _progressText.text = ScriptLocalization.LoadingClubs;
        }
        yield return null;
        try
        {
            using (StreamReader file = new StreamReader(GlobalFilePath + "Club.txt"))
            using (JsonReader reader = new JsonTextReader(file))
            {
                JsonSerializer ser = new JsonSerializer();
                Clubs = ser.Deserialize<List<Club>>(reader);
            }
        }
        catch
        {
            Debug.LogError("Error Loading Club File");
            ResetData(true, true);
            yield break;
        }

        // Caps TrainingLevel and YouthLevel at 6 and skips null entries.
        for (int i = 0; i < Clubs.Count; i++)
        {
            if (Clubs[i] != null)
            {
                if (Clubs[i].TrainingLevel > 6)
                {
                    Clubs[i].TrainingLevel = 6;
                }
                if (Clubs[i].YouthLevel > 6)
                {
                    Clubs[i].YouthLevel = 6;
                }
            }
        }
        _clubsInit = true;
        GC.Collect();

        //         <<<<<<<<<<<<<Players>>>>>>>>>>>>>>
        if (_progressText != null)
        {
            _progressText.text = ScriptLocalization.LoadingPlayers;
        }
        yield return null;
        try
        {
            using (StreamReader file = new StreamReader(GlobalFilePath + "Player.txt"))
            using (JsonReader reader = new JsonTextReader(file))
            {
                JsonSerializer ser = new JsonSerializer();
                Players = ser.Deserialize<List<Player>>(reader);
            }
        }
        catch
        {
            Debug.LogError("Error Loading Player File");
            ResetData(true, true);
            yield break;
        }


        _playersInit = true;
        GC.Collect();

        //         <<<<<<<<<<<<<Fixtures>>>>>>>>>>>>>>
        if (_progressText != null)
        {
            _progressText.text = ScriptLocalization.LoadingFixtures;
        }
        yield return null;
        // Without a user, the game date starts at a fixed default.
        if (CurrentUser != null)
        {
            DateManager.SetDate(CurrentUser.gameDate);
        }
        else
        {
            DateTime date = new DateTime(2017, 06, 7);
            DateManager.SetDate(date);
        }
        // Each manager loads in its own try, so a failure in any one of them leads to the same
        // reset and retry.
        try
        {
            StaffTransferMarket.Load();
        }
        catch
        {
            Debug.LogError("Error loading Staff Transfer Data");
            ResetData(true, true);
            yield break;
        }
        try
        {
            TransferMarket.Load();
        }
        catch
        {
            Debug.LogError("Error Loading Transfer Market");
            ResetData(true, true);
            yield break;
        }
        try
        {
            MailManager.Load();
        }
        catch
        {
            Debug.Log("Error loading Mail Files");
            ResetData(true, true);
            yield break;
        }

        try
        {
            TickerTapeList.Load();
        }
        catch
        {
            Debug.LogError("Error Loading Ticker Tape");
            ResetData(true, true);
            yield break;
        }
        try
        {
            RewardsList.Load();
        }
        catch
        {
            Debug.LogError("Error Loading Rewards");
            ResetData(true, true);
            yield break;
        }
        bool fixturesExist = false;
        
        // Missing fixtures are generated fresh. Existing ones are deserialized, then competitions
        // are initialised from them after a frame.
        FileExists("Fixtures.txt", (exists) =>
        {
            fixturesExist = exists;
        });      
        if (!fixturesExist)
        {
            CompetitionManager.InitialiseLoadedGame(true);
            FixtureManager.GenerateFixtures(true);
        }
        else
        {
            try
            {

                FixtureManager.SetFixtures(JsonConvert.DeserializeObject<List<Fixture>>(Instance.ReadTextFile("Fixtures.txt")));
                GC.Collect();
            }
            catch
            {
                Debug.LogError("Error Loading Fixtures Data");
                ResetData(true, true);
                yield break;
            }
            yield return null;
            CompetitionManager.InitialiseLoadedGame(false);
        }
        _fixturesInit = true;
        // Every club runs Initialise before any club runs PostInitialisation, so the second pass
        // can rely on all clubs being set up.
        for (int i = 0; i < Clubs.Count; i++)
        {
            Clubs[i].Initialise(newGame);
        }
        for (int i = 0; i < Clubs.Count; i++)
        {
            Clubs[i].PostInitialisation();
        }
        //needs to be run after all clubs in the competition are initialised and have there attributes calculated    
        CompetitionManager.UpdateClubRanks();

        // On timeout the coroutine stops with DataLoaded still false and no scene change.
        while (!AllDataInitialised())
        {
            yield return new WaitForEndOfFrame();
            _dataTimeOutTimer += Time.deltaTime;

            if (_dataTimeOutTimer > _dataTimeOut)
            {
                Debug.LogError("A timeout occurred in DataManager loading the game data.");
                yield break;
            }
        }

        // Youth data loads only after the four main stages have finished.
        YouthManager.Load();
        yield return null;

        //         <<<<<<<<<<<<<<<Staff Ordering>>>>>>>>>>>>>>


        for (int i = 0; i < Staff.Count; i++)
        {
            // Fills the per-position lists once all staff are loaded, using the keys added at the
            // start of this load.
            _staffOrdered[Staff[i].Position].Add(Staff[i]);
        }

        DataLoaded = true;

        // A new game goes to user creation. Otherwise a club of 0 or more sends the user to the
        // game hub and a negative club to the unemployment scene, both through the loading scene.
        if (newGame)
        {
            SceneManager.LoadScene("User Creation");
        }
        else
        {
            GameManager.Create();
            if (CurrentUser.club >= 0)
            {
                if (GameManager.Instance.GetMyClub() != null)
                {
                    GameManager.Instance.GetMyClub()._squadController.VerifyWages();
                }

                LoadingScene.s_sceneToLoad = "Game Hub";
                if (NotificationManager.Instance != null)
                {
                    NotificationManager.Instance.CheckNotificationPrompts();
                    NotificationManager.Instance.SetUpReturnNotifications();
                }

            }
            else
            {
                LoadingScene.s_sceneToLoad = "Unemployment";
            }
            SceneManager.LoadScene("Loading");
        }

    }

    /// <summary>
    /// Downloads UserBinary.csd from Firebase Storage, limiting the download to 5242880 bytes. On
    /// success it replaces CurrentUser with a new User deserialized from the bytes. The
    /// continuation runs when the task completes, after this method has returned; failures and
    /// cancellation are only logged.
    /// </summary>
    public void  FireBaseDownLoadFromCloud() //download Scorecard
    {

		FirebaseStorage storage = FirebaseStorage.DefaultInstance;
		StorageReference gsReference = storage.GetReferenceFromUrl("gs://YOUR_STORAGE_BUCKET");
		StorageReference localReference = gsReference.Child("UserBinary.csd");

		localReference.GetBytesAsync(5242880L).ContinueWith((Task<byte[]> task) => {
			if (task.IsFaulted || task.IsCanceled)
			{
                Debug.Log(task.IsCanceled ? "Cancelled" : task.Exception.ToString());
				// Uh-oh, an error occurred!
			}
			else
			{
				byte[] data = task.Result;
				Debug.Log("Finished downloading!");
                CurrentUser = new User();
                CurrentUser.Deserialize(data);


            }
		});
    }




    /// <summary>
    /// Binary loader, also used for any unknown version. It mirrors LoadDataJSON but reads records
    /// one after another from each .csd file and appends them to the lists, so the lists must be
    /// empty on entry. ResetData clears them before every retry.
    /// </summary>
    IEnumerator LoadData1()
    {
        Debug.Log("Load Started");
        while (!filesCopied)
        {
            yield return null;
        }

        int lastSave = PlayerPrefs.GetInt("LastSave", 0);
        if (_loadFailures == 0)
        {
            if (lastSave == 0)
            {
                GlobalFilePath = persistentDataPath + "/";
            }
            else
            {
                GlobalFilePath = persistentDataPath + "/" + lastSave.ToString() + "/";
            }
        }
        bool newGame = false;
        if (Clubs == null)
        {
            Clubs = new List<Club>();
        }
        if (Staff == null)
        {
            Staff = new List<Staff>();
        }
        if (Players == null)
        {
            Players = new List<Player>();
        }

        if (_staffOrdered == null || _staffOrdered.Count == 0)
        {
            _staffOrdered.Add(StaffType.Manager, new List<Staff>());
            _staffOrdered.Add(StaffType.AssistantManager, new List<Staff>());
            _staffOrdered.Add(StaffType.Coach, new List<Staff>());
            _staffOrdered.Add(StaffType.CommercialManager, new List<Staff>());
            _staffOrdered.Add(StaffType.Physiotherapist, new List<Staff>());
            _staffOrdered.Add(StaffType.Scout, new List<Staff>());
            _staffOrdered.Add(StaffType.AcademyManager, new List<Staff>());
        }
        DataLoaded = false;

        if (_progressText != null)
        {
            _progressText.text = ScriptLocalization.LoadingUser;
        }
        bool error = false;
        // userFailed leads to a reset and retry. error here means the load was handed to
        // LoadDataJSON, so this coroutine just stops.
        bool userFailed = false;
        //<<<<<<<<<<<<<<<<<<<<<<<USER>>>>>>>>>>>>>>>>>>>>>>>>

        FileExists("UserBinary.csd", (found) =>
        {
            if (found)
            {
                try
                {
                    // A missing binary user file with a User.txt present means a JSON save, and
                    // the JSON loader takes over. With neither file present a new game begins.
                    byte[] userBinary = File.ReadAllBytes(GlobalFilePath + "UserBinary.csd");
                    User user = new User();

                    user.Deserialize(userBinary);
                    CurrentUser = user;
                }
                catch
                {
                    Debug.LogError("Error Loading User File");
                    userFailed = true;
                }
            }
            else
            {
                FileExists("User.txt", (exists) =>
                {
                    if (exists)
                    {
                        StartCoroutine(LoadDataJSON());
                        error = true;
                    }
                    else
                    {
                        newGame = true;
                        
                    }
                });

            }

        });

        if (error)
        {
            yield break;
        }
        if (userFailed)
        {
            ResetData(true, true);
            yield break;
        }
        GC.Collect();
        //   End of Load Users   



        #region Load Staff
        if (_progressText != null)
        {
            _progressText.text = ScriptLocalization.LoadingStaff;
        }
        yield return null;
        try
        {

            // Each Deserialize call reads one record starting at index and returns where the next
            // record begins. The loop runs until the buffer is used up, so the file holds records
            // back to back without a count, and an empty file adds no staff.
            byte[] staffBinary = File.ReadAllBytes(GlobalFilePath + "StaffBinary.csd");
            int index = 0;
            while (index < staffBinary.Length)
            {
                Staff member = new Staff();
                index = member.Deserialize(staffBinary, index);
                Staff.Add(member);
            }
        }
        catch
        {
            Debug.LogError("Error Loading Staff File");
            ResetData(true,true);
            yield break;
        }
        _staffInit = true;
        GC.Collect();
        #endregion

        #region Load Clubs
        if (_progressText != null)
        {
            _progressText.text = ScriptLocalization.LoadingClubs;
        }
        yield return null;
        try
        {

            // Same record-by-record read for clubs, appended in file order.
            byte[] clubBinary =  File.ReadAllBytes(GlobalFilePath + "ClubsBinary.csd");
            int index = 0;
            while (index < clubBinary.Length)
            {
                Club club = new Club();
                index = club.Deserialize(clubBinary, index);
                Clubs.Add(club);
            }
        }
        catch
        {
            Debug.LogError("Error Loading Club File");
            ResetData(true,true);
            yield break;
        }
        _clubsInit = true;
        GC.Collect();

        #endregion
        #region Load Players
        if (_progressText != null)
        {
            _progressText.text = ScriptLocalization.LoadingPlayers;
        }
        yield return null;
        try
        {
            // Same record-by-record read for players; their order matches SavePlayerListBinary's
            // write order.
            byte[] playerBinary = File.ReadAllBytes(GlobalFilePath + "PlayerBinary.csd");
            int index = 0;
            while (index < playerBinary.Length)
            {
                Player player = new Player();
                index = player.Deserialize(playerBinary, index);
                Players.Add(player);
            }
        }
        catch
        {
            Debug.LogError("Error Loading Player File");
            ResetData(true,true);
            yield break;
        }

        _playersInit = true;
        GC.Collect();

        #endregion

        #region Load Fixtures
        if (_progressText != null)
        {
            _progressText.text = ScriptLocalization.LoadingFixtures;
        }
        yield return null;
        // As in the JSON path, a fixed default date applies when no user was loaded.
        if (CurrentUser != null)
        {
            DateManager.SetDate(CurrentUser.gameDate);
        }
        else
        {
            DateTime date = new DateTime(2017, 06, 7);
            DateManager.SetDate(date);
        }

        try
        {
            StaffTransferMarket.Load();
        }
        catch
        {
            Debug.LogError("Error loading Staff Transfer Data");
            ResetData(true,true);
            yield break;
        }

        try
        {
            TransferMarket.Load();
        }
        catch
        {
            Debug.LogError("Error Loading Transfer Market");
            ResetData(true,true);
            yield break;
        }

        try
        {
            MailManager.Load();
        }
        catch
        {
            Debug.Log("Error loading Mail Files");
            ResetData(true,true);
            yield break;
        }
        try
        {

            TickerTapeList.Load();
        }
        catch
        {
            Debug.LogError("Error Loading Ticker Tape");
            ResetData(true,true);
            yield break;
        }
        try
        {

            RewardsList.Load();
        }
        catch
        {
            Debug.LogError("Error Loading Rewards");
            ResetData(true, true);
            yield break;
        }
        bool fixturesExist = false;
        FileExists("FixturesBinary.csd", (exists) =>
        {
            fixturesExist = exists;
        });   
        if (!fixturesExist)
        {
            CompetitionManager.InitialiseLoadedGame(true);
            FixtureManager.GenerateFixtures(true);
        }
        else
        {
            try
            {
                // Binary fixtures are read by FixtureManager from the full path under the current
                // folder.
                FixtureManager.LoadFixtures(GlobalFilePath + "FixturesBinary.csd");
                Debug.Log("Fixtures Loaded");
                GC.Collect();
            }
            catch
            {
                Debug.LogError("Error Loading Fixtures Data");
                ResetData(true,true);
                yield break;
            }
            yield return null;
            CompetitionManager.InitialiseLoadedGame(false);
        }

        _fixturesInit = true;

        //     <<<<<<<<<<<<<<<<<<CLUB INITIALISE>>>>>>>>>>>>>>>>>>>

        for (int i = 0; i < Clubs.Count; i++)
        {
            // All clubs initialise before PostInitialisation runs on any of them.
            Clubs[i].Initialise(newGame);

        }
        for (int i = 0; i < Clubs.Count; i++)
        {
            Clubs[i].PostInitialisation();

        }
        //needs to be run after all clubs in the competition are initialised and have there attributes calculated      
        CompetitionManager.UpdateClubRanks();

        while (!AllDataInitialised())
        {
            yield return new WaitForEndOfFrame();
            _dataTimeOutTimer += Time.deltaTime;

            if (_dataTimeOutTimer > _dataTimeOut)
            {
                Debug.LogError("A timeout occurred in DataManager loading the game data.");
                yield break;
            }
        }

        YouthManager.Load();
        yield return null;

        //         <<<<<<<<<<<<<<<Staff Ordering>>>>>>>>>>>>>>


        for (int i = 0; i < Staff.Count; i++)
        {
            _staffOrdered[Staff[i].Position].Add(Staff[i]);
        }

        DataLoaded = true;

        if (newGame)
        {
            SceneManager.LoadScene("User Creation");
        }
        else
        {
            GameManager.Create();
            // On this path CurrentUser came from UserBinary.csd above.
            if (CurrentUser.club >= 0 )
            {
                if (GameManager.Instance.GetMyClub() != null)
                {
                    GameManager.Instance.GetMyClub()._squadController.VerifyWages();
                }

                LoadingScene.s_sceneToLoad = "Game Hub";
            }
            else
            {
                LoadingScene.s_sceneToLoad = "Unemployment";
            }
            SceneManager.LoadScene("Loading");
        }
        #endregion
    }

    /// <summary>
    /// True only after staff, clubs, players and fixtures have each finished loading.
    /// </summary>
    bool AllDataInitialised()
    {
        if (!_clubsInit || !_staffInit || !_playersInit || !_fixturesInit)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Saves a class object to the game directory via JSON conversion.
    /// </summary>
    /// <param name="classList">Class list.</param>
    /// <param name="fileName">File name.</param>
    /// <param name="callback">Callback.</param>
    public void SaveClassObjectList(object classList, string fileName, Action<bool> callback)
    {
        // Type names are written for every object so the JSON reads back into the same types.
        // Reference loops, default values and nulls are left out. The result is written to the
        // file name plus .txt under GlobalFilePath.
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.TypeNameHandling = TypeNameHandling.All;
        settings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
        settings.DefaultValueHandling = DefaultValueHandling.Ignore;
        settings.NullValueHandling = NullValueHandling.Ignore;
        string JSONfileData = JsonConvert.SerializeObject(classList, Formatting.None, settings);
        Instance.WriteDataFile(fileName + ".txt", JSONfileData, callback);
    }


    /// <summary>
    /// Overwrites UserBinary.csd in the current folder with the user's serialized bytes, so
    /// CurrentUser must be set.
    /// </summary>
    public void SaveUserBinary(Action<bool> callback)
    {
        byte[] userBinary = CurrentUser.Serialize();
        string path = GlobalFilePath+ "UserBinary.csd";
        using (FileStream data = new FileStream(path, FileMode.Create))
        {
            data.Write(userBinary, 0, userBinary.Length);
        }
    }
    /// <summary>
    /// Uploads the bytes as UserBinary.csd under the storage reference and, on success, logs the
    /// download URL from the returned metadata. Errors and cancellation are only logged.
    /// </summary>
    public void FireBaseUploadToCloud(byte[] data)
    {
        FirebaseStorage storage = FirebaseStorage.DefaultInstance;
        StorageReference gsReference = storage.GetReferenceFromUrl("gs://YOUR_STORAGE_BUCKET");
        StorageReference localReference = gsReference.Child("UserBinary.csd");
        localReference.PutBytesAsync(data, null, null, CancellationToken.None, null).ContinueWith((Task<StorageMetadata> task) => {
            if (task.IsFaulted || task.IsCanceled)
            {
                Debug.Log(task.IsCanceled ? "Cancelled" : task.Exception.ToString());
                // Uh-oh, an error occurred!
            }
            else
            {
                // Metadata contains file metadata such as size, content-type, and md5hash.
                StorageMetadata metadata = task.Result;
                string downloadUrl = metadata.DownloadUrl.ToString();
                Debug.Log("Finished uploading...");
                Debug.Log("download url = " + downloadUrl);
            }
        });
    }
    /// <summary>
    /// Joins every player's serialized record into one buffer and overwrites PlayerBinary.csd;
    /// LoadData1 reads the records back in the same order.
    /// </summary>
    public void SavePlayerListBinary(Action<bool> callback)
    {
        List<byte> playerByteStream = new List<byte>();
        for (int i = 0; i < Players.Count; i++)
        {
            playerByteStream.AddRange(Players[i].Serialize());
        }
        string path = GlobalFilePath + "PlayerBinary.csd";
        using (FileStream data = new FileStream(path, FileMode.Create))
        {
            data.Write(playerByteStream.ToArray(), 0, playerByteStream.Count);
        }
    }
    /// <summary>
    /// Same scheme for StaffBinary.csd, one record per staff member.
    /// </summary>
    public void SaveStaffListBinary(Action<bool> callback)
    {
        List<byte> staffByteStream = new List<byte>();
        for (int i = 0; i < Staff.Count; i++)
        {
            staffByteStream.AddRange(Staff[i].Serialize());
        }

        string path = GlobalFilePath + "StaffBinary.csd";
        using (FileStream data = new FileStream(path, FileMode.Create))
        {
            data.Write(staffByteStream.ToArray(), 0, staffByteStream.Count);
        }
    }
    /// <summary>
    /// Same scheme for ClubsBinary.csd, one record per club.
    /// </summary>
    public void SaveClubListBinary(Action<bool> callback)
    {
        List<byte> clubByteStream = new List<byte>();
        for (int i = 0; i < Clubs.Count; i++)
        {
            clubByteStream.AddRange(Clubs[i].Serialize());
        }
        string path = GlobalFilePath + "ClubsBinary.csd";
        using (FileStream data = new FileStream(path, FileMode.Create))
        {
            data.Write(clubByteStream.ToArray(), 0, clubByteStream.Count);
        }
    }

    /// <summary>
    /// Writes Player.txt in chunks of 800, so no single JSON string holds the whole list. With 1900
    /// players the chunks are 0-799, 800-1599 and 1600-1899, and only the last keeps its closing
    /// characters.
    /// </summary>
    public void SavePlayerList(Action<bool> callback)
    {
        int chunkSize = 800;
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.TypeNameHandling = TypeNameHandling.All;
        settings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
        settings.DefaultValueHandling = DefaultValueHandling.Ignore;
        settings.NullValueHandling = NullValueHandling.Ignore;
        int Pcount = 0;

        List<Player> ChunkList = new List<Player>();
        string jsonString = string.Empty;
        string path = GlobalFilePath + "Player.txt";
        byte[] data;
        FileStream pFile = new FileStream(path, FileMode.Create);

        Pcount = Mathf.Min(chunkSize, Players.Count);
        ChunkList = Players.GetRange(0, Pcount);
        jsonString = JsonConvert.SerializeObject(ChunkList, Formatting.None, settings);

        // With TypeNameHandling.All, Json.NET writes a list as an object with $type and $values,
        // so the text ends in "]}". When more items follow, dropping those two characters and
        // adding a comma leaves the array open for the next chunk; a first chunk that is also the
        // last keeps them.
        if (Pcount < Players.Count)
        {
            jsonString = jsonString.Remove(jsonString.Length - 2, 2);
            jsonString += ",";
        }
        data = GetBytes(jsonString);
        pFile.Write(data, 0, data.Length);
        Debug.Log(path);
        int prevCount = Pcount;
        while (Pcount < Players.Count)
        {
            Pcount += chunkSize;
            Pcount = Mathf.Min(Pcount, Players.Count);
            ChunkList = Players.GetRange(prevCount, Pcount - prevCount);
            jsonString = JsonConvert.SerializeObject(ChunkList, Formatting.None, settings);
            // Each later chunk drops its first 93 characters before it is written after the comma
            // left by the previous chunk.
            jsonString = jsonString.Remove(0, 93);
            if (Pcount < Players.Count)
            {
                jsonString = jsonString.Remove(jsonString.Length - 2, 2);
                jsonString += ",";
            }
            data = GetBytes(jsonString);
            pFile.Write(data, 0, data.Length);
            prevCount = Pcount;
        }
        pFile.Close();
    }
    /// <summary>
    /// Same chunking for Staff.txt, with 1000 per chunk and 92 leading characters dropped from each
    /// later chunk.
    /// </summary>
    public void SaveStaffList(Action<bool> callback)
    {
        int chunkSize = 1000;
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.TypeNameHandling = TypeNameHandling.All;
        settings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
        settings.DefaultValueHandling = DefaultValueHandling.Ignore;
        settings.NullValueHandling = NullValueHandling.Ignore;
        int Pcount = 0;

        List<Staff> ChunkList = new List<Staff>();
        string jsonString = string.Empty;
        string path = GlobalFilePath + "Staff.txt";
        byte[] data;
        FileStream staffFile = new FileStream(path, FileMode.Create);

        Pcount = Mathf.Min(chunkSize, Staff.Count);
        ChunkList = Staff.GetRange(0, Pcount);
        jsonString = JsonConvert.SerializeObject(ChunkList, Formatting.None, settings);

        if (Pcount < Staff.Count)
        {
            jsonString = jsonString.Remove(jsonString.Length - 2, 2);
            jsonString += ",";
        }
        data = GetBytes(jsonString);
        staffFile.Write(data, 0, data.Length);
        Debug.Log(path);
        int prevCount = Pcount;
        while (Pcount < Staff.Count)
        {
            Pcount += chunkSize;
            Pcount = Mathf.Min(Pcount, Staff.Count);
            ChunkList = Staff.GetRange(prevCount, Pcount - prevCount);
            jsonString = JsonConvert.SerializeObject(ChunkList, Formatting.None, settings);
            jsonString = jsonString.Remove(0, 92);
            if (Pcount < Staff.Count)
            {
                jsonString = jsonString.Remove(jsonString.Length - 2, 2);
                jsonString += ",";
            }
            data = GetBytes(jsonString);
            staffFile.Write(data, 0, data.Length);
            prevCount = Pcount;
        }
        staffFile.Close();
    }
    /// <summary>
    /// Same chunking for Fixtures.txt from FixtureManager's fixture list, with 2000 per chunk and
    /// 94 leading characters dropped from each later chunk.
    /// </summary>
    public void SaveFixtureList(Action<bool> callback)
    {
        int chunkSize = 2000;
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.TypeNameHandling = TypeNameHandling.All;
        settings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
        settings.DefaultValueHandling = DefaultValueHandling.Ignore;
        settings.NullValueHandling = NullValueHandling.Ignore;

        int Pcount = 0;
        List<Fixture> Fixtures = FixtureManager.GetAllFixtures();
        List<Fixture> ChunkList = new List<Fixture>();
        string jsonString = string.Empty;
        string path = GlobalFilePath + "Fixtures.txt";
        byte[] data;
        FileStream fixturesFile = new FileStream(path, FileMode.Create);

        Pcount = Mathf.Min(chunkSize, Fixtures.Count);
        ChunkList = Fixtures.GetRange(0, Pcount);
        jsonString = JsonConvert.SerializeObject(ChunkList, Formatting.None, settings);

        if (Pcount < Fixtures.Count)
        {
            jsonString = jsonString.Remove(jsonString.Length - 2, 2);
            jsonString += ",";
        }
        data = GetBytes(jsonString);
        fixturesFile.Write(data, 0, data.Length);
        Debug.Log(path);
        int prevCount = Pcount;
        while (Pcount < Fixtures.Count)
        {
            Pcount += chunkSize;
            Pcount = Mathf.Min(Pcount, Fixtures.Count);
            ChunkList = Fixtures.GetRange(prevCount, Pcount - prevCount);
            jsonString = JsonConvert.SerializeObject(ChunkList, Formatting.None, settings);
            jsonString = jsonString.Remove(0, 94);
            if (Pcount < Fixtures.Count)
            {
                jsonString = jsonString.Remove(jsonString.Length - 2, 2);
                jsonString += ",";
            }
            data = GetBytes(jsonString);
            fixturesFile.Write(data, 0, data.Length);
            prevCount = Pcount;
        }
        fixturesFile.Close();
    }

    /// <summary>
    /// Checks under GlobalFilePath and calls back before returning; the loaders rely on this to
    /// read their flags right after the call.
    /// </summary>
    public void FileExists(string fileName, Action<bool> callback)
    {
        callback(File.Exists(GlobalFilePath + fileName));
    }
    /// <summary>
    /// Reads the whole file under GlobalFilePath and throws if it is missing; the JSON fixture load
    /// catches that.
    /// </summary>
    public string ReadTextFile(string fileName)
    {
        using (StreamReader reader = new StreamReader(GlobalFilePath+ fileName))
        {
            return reader.ReadToEnd();
        }
    }
    /// <summary>
    /// Optional panel that Login shows; when it is unset, Login goes straight to PostLogin.
    /// </summary>
    public LoginPanel loginPanel;
    #endregion
}
