/*
 * Runs one level of a two-character puzzle game, coordinating control, win and loss, save points,
 * rewarded-ad offers, analytics and scene changes. Start caches scene objects by tag and calls
 * SwapController once, so control switches away from the inspector's starting character. Pickups,
 * goals, hazards and the on-screen controller reach the level through the static instance and call
 * HeartCount, SavePoint, Jump, Horizontal, CheckWinner and GameOver. Wins and losses route through
 * countdown coroutines, ad callbacks, Revive or ReplayLevel, and every exit ends in a scene load
 * through SceneNavigation. Skip, revive and ad-rate counters persist in DataManagement across
 * levels.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Firebase.Analytics;

public class GameManagement : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this object awakes and after the
    /// level scene unloads.
    /// </summary>
    public static GameManagement instance = null;

    /// <summary>
    /// Write-only and additive: assigning 1 adds one heart rather than setting the count to 1.
    /// </summary>
    public int HeartCount { set => heartCount += value; }

    /// <summary>
    /// The character currently under control; SwapController toggles it between FireBoy and
    /// WaterGirl.
    /// </summary>
    [SerializeField] private Character character;
    /// <summary>
    /// The on-screen input object, hidden on victory and game over and shown again by Revive.
    /// </summary>
    [SerializeField] private GameObject controller;

    [Header("Scene")]
    [SerializeField] private float delayToHideLabel;
    [SerializeField] private float delayToNextLevel;
    [SerializeField] private float delayToReplayLevel;

    [Header("Environment")]
    [Range(0, 1)]
    [SerializeField] private float enableAlpha;
    [Range(0, 1)]
    [SerializeField] private float disableAlpha;
    [SerializeField] private GameObject fireBoyFlag;
    [SerializeField] private GameObject waterGirlFlag;

    [Header("UI")]
    [SerializeField] private Sprite soundOn;
    [SerializeField] private Sprite soundOff;
    [SerializeField] private Image soundIcon;
    [SerializeField] private Text levelText;
    [SerializeField] private Text skipCountDownText;
    [SerializeField] private Text reviveCountDownText;
    [SerializeField] private Text feedbackCountDownText;
    [SerializeField] private GameObject blackOverlay;
    [SerializeField] private GameObject skipButton;
    [SerializeField] private GameObject reviveButton;
    [SerializeField] private GameObject feedbackButton;
    [SerializeField] private Animator levelLabelAnimator;
    [SerializeField] private GameObject help;

    [Header("Sound Effect")]
    [SerializeField] private AudioClip defeatSFX;
    [SerializeField] private AudioClip victorySFX;

    /// <summary>
    /// Time.time when the level label appeared; every "Time_stages" and time-play event subtracts
    /// it.
    /// </summary>
    private float timePlay;
    private int deadCount;
    /// <summary>
    /// Holds the persisted skip counter as read before GameOver or Again raised it.
    /// </summary>
    private int skipCount;
    private int heartCount;
    private int reviveCount;
    private int currentLevel;
    /// <summary>
    /// When true, CheckWinner needs two hearts before a win counts, and the analytics lives value
    /// is 2 - heartCount.
    /// </summary>
    private bool userCondition;
    private bool victory;
    private bool gameOver;
    private GameObject fireBackground;
    private GameObject waterBackground;
    private PlayerController fireBoyController;
    private PlayerController waterGirlController;
    /// <summary>
    /// A save point of Vector3.zero means none was taken yet; GameOver tests both points against
    /// zero to choose revive over replay.
    /// </summary>
    private Vector3 fireBoySavePoint;
    private Vector3 waterGirlSavePoint;
    private Tilemap fireBoyTilemap;
    private Tilemap waterGirlTilemap;
    private TilemapRenderer fireBoyTilemapRenderer;
    private TilemapRenderer waterGirlTilemapRenderer;
    private SpriteRenderer[] fireBoySpriteRenderer;
    private SpriteRenderer[] waterGirlSpriteRenderer;
    /// <summary>
    /// Delegates built once in Start and passed to the ad reward call as success and failure
    /// callbacks.
    /// </summary>
    private Action failed;
    private Action skipEvent;
    private Action reviveEvent;
    /// <summary>
    /// The last flag placed; SavePoint hides it before placing a new one, so only one flag shows.
    /// </summary>
    private GameObject flagSavePoints;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Every lookup needs its tagged object in the level scene and a Stage component present, or
    /// Start fails at that line.
    /// </summary>
    private void Start()
    {
        currentLevel = DataManagement.instance.CurrentLevel;
        userCondition = FindObjectOfType<Stage>().Condition;
        fireBackground = GameObject.FindGameObjectWithTag("FireBoyBackground");
        waterBackground = GameObject.FindGameObjectWithTag("WaterGirlBackground");
        fireBoyTilemap = GameObject.FindGameObjectWithTag("FireFloor").GetComponent<Tilemap>();
        waterGirlTilemap = GameObject.FindGameObjectWithTag("WaterFloor").GetComponent<Tilemap>();
        fireBoyTilemapRenderer = GameObject.FindGameObjectWithTag("FireFloor").GetComponent<TilemapRenderer>();
        waterGirlTilemapRenderer = GameObject.FindGameObjectWithTag("WaterFloor").GetComponent<TilemapRenderer>();
        fireBoyController = GameObject.FindGameObjectWithTag("FireBoy").GetComponent<PlayerController>();
        waterGirlController = GameObject.FindGameObjectWithTag("WaterGirl").GetComponent<PlayerController>();
        fireBoySpriteRenderer = GameObject.FindGameObjectWithTag("FireObstacleParent").GetComponentsInChildren<SpriteRenderer>();
        waterGirlSpriteRenderer = GameObject.FindGameObjectWithTag("WaterObstacleParent").GetComponentsInChildren<SpriteRenderer>();

        // Syncs the icon with the stored mute state.
        soundIcon.sprite = AudioManagement.instance.Mute ? soundOff : soundOn;

        failed = Failed;
        skipEvent = SkipLevel;
        reviveEvent = Revival;

        // With a help panel the level label waits until CancelHelp, so timePlay starts after the
        // help closes.
        if (help != null)
        {
            Invoke("ShowHelp", 1);
        }
        else
        {
            StartCoroutine(ShowLevelLabel());
        }

        // Applies the first control swap along with its matching alpha, sorting layers and
        // backgrounds.
        SwapController();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Back button or Escape: logs an exit with the elapsed time, the deaths, and the lives
            // used (when hearts are required).
            GoogleAnalyticsV3.instance.LogEvent("Game Balance_Stage", (currentLevel + 1).ToString(), "Exit", 0);
            FirebaseAnalytics.LogEvent("End_game", "Name_stages", (currentLevel + 1).ToString());
            FirebaseAnalytics.LogEvent("End_game", "Status_stages", "Exit");
            FirebaseAnalytics.LogEvent("End_game", "Live_stages", userCondition ? (2 - heartCount).ToString() : "0");
            FirebaseAnalytics.LogEvent("End_game", "Time_stages", ((int)(Time.time - timePlay)).ToString());
            FirebaseAnalytics.LogEvent("End_game", "Dead_stages", deadCount.ToString());

            // Restores time in case the game was paused, so the countdown coroutine and the scene
            // load can run.
            if (Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }

            // The feedback prompt shows only on the first exit while online, then firstExit keeps
            // later exits going straight to the menu.
            if (!DataManagement.instance.firstExit && Application.internetReachability != NetworkReachability.NotReachable)
            {
                DataManagement.instance.firstExit = true;
                blackOverlay.SetActive(true);
                feedbackButton.SetActive(true);
                StartCoroutine(FeedbackCountDown());
            }
            else
            {
                SceneNavigation.instance.LoadScene("Menu");
            }
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            SwapController();
        }
    }

    /// <summary>
    /// Saves both characters' current positions whatever the argument, then drops a flag at the
    /// position of the character under control in the field.
    /// </summary>
    public void SavePoint(Character charater)
    {
        if (flagSavePoints != null)
        {
            flagSavePoints.gameObject.SetActive(false);
        }

        fireBoySavePoint = fireBoyController.gameObject.transform.position;

        if (character == Character.FireBoy)
        {
            flagSavePoints = Instantiate(fireBoyFlag, fireBoySavePoint, Quaternion.identity);
        }

        waterGirlSavePoint = waterGirlController.gameObject.transform.position;

        if (character == Character.WaterGirl)
        {
            flagSavePoints = Instantiate(waterGirlFlag, waterGirlSavePoint, Quaternion.identity);
        }
    }

    public void Jump()
    {
        if (character == Character.FireBoy)
        {
            fireBoyController.Jump();
        }
        else
        {
            waterGirlController.Jump();
        }
    }

    public void Horizontal(float horizontal)
    {
        if (character == Character.FireBoy)
        {
            fireBoyController.Horizontal = horizontal;
        }
        else
        {
            waterGirlController.Horizontal = horizontal;
        }
    }

    /// <summary>
    /// Toggles control; the controlled side's tiles and obstacles get enableAlpha on the "Outside"
    /// layer and the other side gets disableAlpha on "Inside".
    /// </summary>
    public void SwapController()
    {
        character = character == Character.WaterGirl ? Character.FireBoy : Character.WaterGirl;
        fireBackground.SetActive(character == Character.FireBoy);
        waterBackground.SetActive(character == Character.WaterGirl);
        ChangeEnvironment(fireBoyTilemap, fireBoyTilemapRenderer, fireBoySpriteRenderer, character == Character.FireBoy ? enableAlpha : disableAlpha, character == Character.FireBoy ? "Outside" : "Inside");
        ChangeEnvironment(waterGirlTilemap, waterGirlTilemapRenderer, waterGirlSpriteRenderer, character == Character.WaterGirl ? enableAlpha : disableAlpha, character == Character.WaterGirl ? "Outside" : "Inside");
        fireBoyController.SwitchController(character == Character.FireBoy);
        waterGirlController.SwitchController(character == Character.WaterGirl);
    }

    /// <summary>
    /// Only alpha changes, so tint stays intact.
    /// </summary>
    private void ChangeEnvironment(Tilemap tileMap, TilemapRenderer tileMapRenderer, SpriteRenderer[] spriteRenderer, float alpha, string sortingLayerName)
    {
        Color color = tileMap.color;
        color.a = alpha;
        tileMap.color = color;
        tileMapRenderer.sortingLayerName = sortingLayerName;

        for (int i = 0; i < spriteRenderer.Length; i++)
        {
            // Renderers destroyed since Start compare equal to null in Unity and are skipped.
            if (spriteRenderer[i] == null)
            {
                continue;
            }

            Color spriteColor = spriteRenderer[i].color;
            spriteColor.a = alpha;
            spriteRenderer[i].color = spriteColor;
            spriteRenderer[i].sortingLayerName = sortingLayerName;
        }
    }

    /// <summary>
    /// Runs at most once; with hearts required and fewer than two collected, reaching the goal does
    /// nothing.
    /// </summary>
    public void CheckWinner(Transform fireBoyPosition, Transform waterGirlPosition, ParticleSystem particleSystem)
    {
        if (victory)
        {
            return;
        }

        if (userCondition && heartCount < 2)
        {
            return;
        }

        GoogleAnalyticsV3.instance.LogEvent("Game Balance_Data", (currentLevel + 1).ToString(), "Victory_Time_Play", (long)(Time.time - timePlay));
        GoogleAnalyticsV3.instance.LogEvent("Game Balance_Stage", (currentLevel + 1).ToString(), "Victory", 0);

        victory = true;
        AudioManagement.instance.PlayOneShot(victorySFX);
        // Both controllers are switched on before being disabled, so neither stays in its inactive
        // state while they dance.
        fireBoyController.SwitchController(true);
        waterGirlController.SwitchController(true);
        fireBoyController.enabled = waterGirlController.enabled = false;
        controller.SetActive(false);
        particleSystem.Play();

        // Detaching from any moving platform keeps the placed dance positions from drifting with a
        // parent.
        fireBoyController.gameObject.transform.parent = null;
        waterGirlController.gameObject.transform.parent = null;
        fireBoyController.gameObject.transform.position = fireBoyPosition.position;
        waterGirlController.gameObject.transform.position = waterGirlPosition.position;
        // Mirrors the fire boy's visual child on x so the two sprites face opposite ways during
        // the dance.
        fireBoyController.gameObject.transform.GetChild(0).transform.localScale = new Vector3(-1, 1, 1);
        waterGirlController.gameObject.transform.GetChild(0).transform.localScale = new Vector3(1, 1, 1);
        fireBoyController.gameObject.GetComponentInChildren<Animator>().Play("Dance");
        waterGirlController.gameObject.GetComponentInChildren<Animator>().Play("Dance");

        Invoke("NextLevel", delayToNextLevel);
    }

    public void NextLevel()
    {
        // Analytics
        FirebaseAnalytics.LogEvent("Victory", "Level", (currentLevel + 1).ToString());
        FirebaseAnalytics.LogEvent("End_game", "Name_stages", (currentLevel + 1).ToString());
        FirebaseAnalytics.LogEvent("End_game", "Status_stages", "Victory");
        FirebaseAnalytics.LogEvent("End_game", "Live_stages", userCondition ? (2 - heartCount).ToString() : "0");
        FirebaseAnalytics.LogEvent("End_game", "Time_stages", ((int)(Time.time - timePlay)).ToString());
        FirebaseAnalytics.LogEvent("End_game", "Dead_stages", deadCount.ToString());
        // User properties
        FirebaseAnalytics.SetUserProperty("current_level", (DataManagement.instance.UnlockLevel + 1).ToString());

        // Interstitial odds apply only online from level index 9 onward. With rate 15 and a roll
        // of 40 (rolls run 0–100), no ad plays and 25 is stored; any ad resets the rate to 15.
        // Indices 9, 19 and 29 always show one.
        if (Application.internetReachability != NetworkReachability.NotReachable && currentLevel >= 9)
        {
            int winRate = DataManagement.instance.WinRate;
            int ranNumber = UnityEngine.Random.Range(0, 101);

            if (ranNumber <= winRate || currentLevel == 9 || currentLevel == 19 || currentLevel == 29)
            {
                DataManagement.instance.WinRate = 15;
                GoogleAnalyticsV3.instance.LogEvent("Ads Normal", "Victory", (currentLevel + 1).ToString(), 0);
                MyAdvertisement.instance.ShowAdUnit();
            }
            else
            {
                winRate += 10;
                winRate = Mathf.Clamp(winRate, 0, 100);
                DataManagement.instance.WinRate = winRate;
            }
        }

        // Reuses the skip path to reset the skip counter and advance.
        SkipLevel();
    }

    private void SkipLevel()
    {
        // Advancing, whether by winning or a rewarded skip, resets the persisted skip counter.
        DataManagement.instance.SkipCount = Config.skipCountDefault;

        // Advances up to index 30, loading "Level 31" at most; beyond that returns to the menu.
        if (currentLevel + 1 <= Config.maxLevel)
        {
            currentLevel++;
            DataManagement.instance.CurrentLevel = currentLevel;

            // Unlock progress only ever rises; replaying an earlier level leaves it unchanged.
            if (currentLevel > DataManagement.instance.UnlockLevel)
            {
                DataManagement.instance.UnlockLevel = currentLevel;
            }

            SceneNavigation.instance.LoadScene("Level " + (currentLevel + 1).ToString());
        }
        else
        {
            SceneNavigation.instance.LoadScene("Menu");
        }
    }

    /// <summary>
    /// Any time scale other than 1 becomes 0, and 0 becomes 1.
    /// </summary>
    public void PauseGame()
    {
        Time.timeScale = Time.timeScale == 1 ? 0 : 1;
    }

    public void GameOver(Character character)
    {
        // Ignores further deaths until Revive clears the flag.
        if (gameOver)
        {
            return;
        }

        gameOver = true;
        controller.SetActive(false);

        // The survivor cries: if the fire boy dies, the water girl plays "Cry", and the other way
        // round.
        if (character == Character.FireBoy)
        {
            waterGirlController.gameObject.GetComponentInChildren<Animator>().Play("Cry");
        }

        if (character == Character.WaterGirl)
        {
            fireBoyController.gameObject.GetComponentInChildren<Animator>().Play("Cry");
        }

        AudioManagement.instance.PlayOneShot(defeatSFX);

        if (userCondition)
        {
            GoogleAnalyticsV3.instance.LogEvent("Game Balance_Data", (currentLevel + 1).ToString(), "GameOver_CurrentHeart", heartCount);
        }

        GoogleAnalyticsV3.instance.LogEvent("Game Balance_Data", (currentLevel + 1).ToString(), "GameOver_Timeplay", (long)(Time.time - timePlay));
        GoogleAnalyticsV3.instance.LogEvent("Game Balance_Stage", (currentLevel + 1).ToString(), "GameOver", 0);

        deadCount++;
        // The stored counter rises by one within 5–10, so 3 becomes 5, 9 becomes 10 and 10 stays
        // 10; skipCount keeps the value from before.
        skipCount = DataManagement.instance.SkipCount;
        DataManagement.instance.SkipCount = Mathf.Clamp(skipCount + 1, 5, 10);

        if (Application.internetReachability != NetworkReachability.NotReachable && MyAdvertisement.instance.IsReady())
        {
            int unlockLevel = DataManagement.instance.UnlockLevel;

            // A skip is offered only when the counter had already reached 10 and this is the
            // furthest unlocked level.
            if (skipCount == 10 && unlockLevel == currentLevel)
            {
                blackOverlay.SetActive(true);
                skipButton.SetActive(true);
                StartCoroutine(SkipCountDown());
            }
            else if (fireBoySavePoint != Vector3.zero || waterGirlSavePoint != Vector3.zero)
            {
                // With a save point, the persisted revive count goes 1 and 2 with automatic
                // revivals; the third death sets it to 3, resets it to 0 and shows the rewarded
                // revive prompt.
                reviveCount = DataManagement.instance.ReviveCount;
                reviveCount++;
                DataManagement.instance.ReviveCount = reviveCount;

                if (reviveCount > 2)
                {
                    DataManagement.instance.ReviveCount = 0;
                    blackOverlay.SetActive(true);
                    reviveButton.SetActive(true);
                    StartCoroutine(ReviveCountDown());
                }
                else
                {
                    Revival();
                }
            }
            else
            {
                Invoke("ReplayLevel", delayToReplayLevel);
            }
        }
        else if (fireBoySavePoint != Vector3.zero || waterGirlSavePoint != Vector3.zero)
        {
            Revival();
        }
        else
        {
            Invoke("ReplayLevel", delayToReplayLevel);
        }
    }

    /// <summary>
    /// Shows 5 down to 0, six ticks a second apart, then goes to the menu unless the player leaves
    /// first.
    /// </summary>
    private IEnumerator FeedbackCountDown()
    {
        int timer = 5;

        while (timer >= 0)
        {
            feedbackCountDownText.text = timer.ToString();
            timer--;
            yield return new WaitForSeconds(1);
        }

        SceneNavigation.instance.LoadScene("Menu");
    }

    /// <summary>
    /// If the revive prompt runs out, the level restarts from the beginning instead.
    /// </summary>
    private IEnumerator ReviveCountDown()
    {
        int timer = 5;

        while (timer >= 0)
        {
            reviveCountDownText.text = timer.ToString();
            timer--;
            yield return new WaitForSeconds(1);
        }

        GoogleAnalyticsV3.instance.LogEvent("Ads Reward", (currentLevel + 1).ToString(), "Revive", 0);
        ReplayLevel();
    }

    private IEnumerator SkipCountDown()
    {
        int timer = 5;

        while (timer >= 0)
        {
            skipCountDownText.text = timer.ToString();
            timer--;
            yield return new WaitForSeconds(1);
        }

        GoogleAnalyticsV3.instance.LogEvent("Ads Reward", (currentLevel + 1).ToString(), "Skip", 0);

        // Declining the skip resets the counter to 5, the clamp's low end.
        DataManagement.instance.SkipCount = 5;
        ReplayLevel();
    }

    public void FeedbackButtonClick()
    {
        Application.OpenURL("https://docs.google.com/forms/d/FEEDBACK_FORM_ID/");
    }

    /// <summary>
    /// StopAllCoroutines cancels the running countdown, so its timeout path never runs; it also
    /// stops any other coroutine on this object.
    /// </summary>
    public void RevivalButtonClick()
    {
        StopAllCoroutines();
        blackOverlay.SetActive(false);
        reviveButton.SetActive(false);
        GoogleAnalyticsV3.instance.LogEvent("Ads Reward", (currentLevel + 1).ToString(), "Revive", 1);
        MyAdvertisement.instance.ShowReward(reviveEvent, failed);
    }

    public void SkipButtonClick()
    {
        StopAllCoroutines();
        blackOverlay.SetActive(false);
        skipButton.SetActive(false);
        GoogleAnalyticsV3.instance.LogEvent("Ads Reward", (currentLevel + 1).ToString(), "Skip", 1);
        MyAdvertisement.instance.ShowReward(skipEvent, failed);
    }

    /// <summary>
    /// Shared failure callback for both rewards: reloads the current level.
    /// </summary>
    public void Failed()
    {
        if (SceneNavigation.instance)
        {
            SceneNavigation.instance.LoadScene("Level " + (currentLevel + 1).ToString());
        }
    }

    public void Revival()
    {
        StartCoroutine(Revive());
    }

    /// <summary>
    /// The one-second wait lets the defeat cue play before both characters return to their save
    /// points; gameOver is cleared only then.
    /// </summary>
    private IEnumerator Revive()
    {
        yield return new WaitForSeconds(1);

        gameOver = false;
        controller.SetActive(true);
        fireBoyController.gameObject.transform.position = fireBoySavePoint;
        waterGirlController.gameObject.transform.position = waterGirlSavePoint;
        fireBoyController.Revival();
        waterGirlController.Revival();
    }

    public void Mute()
    {
        bool mute = AudioManagement.instance.Mute;
        AudioManagement.instance.Mute = !mute;
        // The sprite follows the old value: unmuting shows soundOn.
        soundIcon.sprite = mute ? soundOn : soundOff;
    }

    public void Again()
    {
        // Toggles time back on, since restart is reached while paused, then counts the restart
        // toward the skip offer as a death does.
        PauseGame();

        skipCount = DataManagement.instance.SkipCount;
        DataManagement.instance.SkipCount = Mathf.Clamp(skipCount + 1, 5, 10);

        if (SceneNavigation.instance)
        {
            SceneNavigation.instance.LoadScene("Level " + (currentLevel + 1).ToString());
        }
        else
        {
            // Fallback when no SceneNavigation exists: reloads the active scene directly.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    public void GoMenu()
    {
        PauseGame();
        GoogleAnalyticsV3.instance.LogEvent("Game Balance_Stage", (currentLevel + 1).ToString(), "Exit", 0);
        SceneNavigation.instance.LoadScene("Menu");
    }

    private void ReplayLevel()
    {
        // Analytics
        FirebaseAnalytics.LogEvent("GameOver", "Level", (currentLevel + 1).ToString());
        FirebaseAnalytics.LogEvent("End_game", "Name_stages", (currentLevel + 1).ToString());
        FirebaseAnalytics.LogEvent("End_game", "Status_stages", "GameOver");
        FirebaseAnalytics.LogEvent("End_game", "Live_stages", userCondition ? (2 - heartCount).ToString() : "0");
        FirebaseAnalytics.LogEvent("End_game", "Time_stages", ((int)(Time.time - timePlay)).ToString());
        FirebaseAnalytics.LogEvent("End_game", "Dead_stages", deadCount.ToString());

        // Same rolling odds as NextLevel, but with no forced levels, a +10 step and reset to 10
        // after an ad.
        if (Application.internetReachability != NetworkReachability.NotReachable && currentLevel >= 9)
        {
            int loseRate = DataManagement.instance.LoseRate;
            int ranNumber = UnityEngine.Random.Range(0, 101);

            if (ranNumber <= loseRate)
            {
                DataManagement.instance.LoseRate = 10;
                GoogleAnalyticsV3.instance.LogEvent("Ads Normal", "Game Over", (currentLevel + 1).ToString(), 0);
                MyAdvertisement.instance.ShowAdUnit();
            }
            else
            {
                loseRate += 10;
                loseRate = Mathf.Clamp(loseRate, 0, 100);
                DataManagement.instance.LoseRate = loseRate;
            }
        }

        if (SceneNavigation.instance)
        {
            SceneNavigation.instance.LoadScene("Level " + (currentLevel + 1).ToString());
        }
        else
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    private void ShowHelp()
    {
        if (help != null)
        {
            blackOverlay.SetActive(true);
            help.SetActive(true);
        }
    }

    public void CancelHelp()
    {
        help.SetActive(false);
        blackOverlay.SetActive(false);
        StartCoroutine(ShowLevelLabel());
    }

    /// <summary>
    /// Real-time wait, so the label fades out even while paused.
    /// </summary>
    private IEnumerator ShowLevelLabel()
    {
        timePlay = Time.time;
        levelText.text = "Level: " + (currentLevel + 1).ToString();
        levelLabelAnimator.Play("Level Label Fade In");

        yield return new WaitForSecondsRealtime(delayToHideLabel);
        levelLabelAnimator.Play("Level Label Fade Out");
    }
}
