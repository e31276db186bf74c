/*
 * Holds game progress in one persistent object. Per-session counters live in fields, while the
 * unlocked level and skip count are saved in PlayerPrefs so they survive restarts. Other code
 * reaches it through the static instance set in Awake.
 */
using UnityEngine;
using Firebase.Analytics;

public class DataManagement : MonoBehaviour
{
    public static DataManagement instance = null;
    private int winRate;
    private int loseRate;
    private int reviveCount;
    private int currentLevel;
    public bool firstExit;

    public int ReviveCount
    {
        get
        {
            return reviveCount;
        }
        set
        {
            reviveCount = value;
        }
    }

    public int WinRate
    {
        get
        {
            return winRate;
        }
        set
        {
            winRate = value;
        }
    }

    public int LoseRate
    {
        get
        {
            return loseRate;
        }
        set
        {
            loseRate = value;
        }
    }

    public int CurrentLevel
    {
        get
        {
            return currentLevel;
        }
        set
        {
            currentLevel = value;
        }
    }

    public int UnlockLevel
    {
        get
        {
            // On first read the key is missing, so the setter stores startLevel (0) before the
            // value is read back.
            if (!PlayerPrefs.HasKey(Config.unlockLevel))
            {
                UnlockLevel = Config.startLevel;
            }
            return PlayerPrefs.GetInt(Config.unlockLevel);
        }
        set
        {
            PlayerPrefs.SetInt(Config.unlockLevel, value);
        }
    }

    public int SkipCount
    {
        get
        {
            // Same seeding as UnlockLevel, using skipCountDefault (0).
            if (!PlayerPrefs.HasKey(Config.skipCount))
            {
                SkipCount = Config.skipCountDefault;
            }
            return PlayerPrefs.GetInt(Config.skipCount);
        }
        set
        {
            PlayerPrefs.SetInt(Config.skipCount, value);
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Start runs after every Awake, so these defaults replace any values that other objects assign
    /// to the counters during their Awake.
    /// </summary>
    private void Start()
    {
        winRate = 15;
        loseRate = 10;
        firstExit = false;
    }
}
