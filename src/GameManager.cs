/*
 * Coordinates the game's lifetime and the data it keeps between sessions. Awake initializes the
 * social, sound, UI, boost and main controllers, loads GameData from PlayerPrefs as JSON and then
 * raises OnInitializedGame. StartGame and RestartGame start a chain of Invoke calls that raise
 * difficulty from Easy to Medium, Hard and Expert after durations set on MainController. Finishing
 * or restarting a run adds its counters to the totals, saves GameData and cancels any pending
 * difficulty step. A pause-aware timer measures the run time, and other methods switch between two
 * characters and build share URLs for Facebook and Twitter.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class GameManager : BrateNixBehaviour
{
    /// <summary>
    /// Raised last in Awake, so subscribers see every manager initialized and GameData loaded.
    /// </summary>
    public event System.Action OnInitializedGame;

    public event System.Action OnStartGame;

    public event System.Action OnFinishGame;

    public event System.Action OnRestartGame;

    /// <summary>
    /// Assigned in Awake from a component on the same GameObject rather than from the inspector.
    /// </summary>
    public BoostManager BoostManager { get; set; }

    public UIManager UIManager;

    public SocialManager SocialManager;

    public MainController MainController;

    public SoundManager SoundManager;

    public Character Character;

    public GameData GameData;

    public Difficulty GameDifficulty;

    public bool IsGameStarted { get; set; }

    public bool IsGamePaused { get; set; }

    /// <summary>
    /// While this is true, ShowFinishGame does nothing.
    /// </summary>
    public bool GameRestarted { get; set; }

    private bool mTimerState;

    /// <summary>
    /// Time.time when StartTime ran; run length is measured from here.
    /// </summary>
    private float mTimerStartedValue;
    /// <summary>
    /// Time.time when the latest pause began.
    /// </summary>
    private float mTimerPauseValue;
    /// <summary>
    /// Seconds spent paused since StartTime, subtracted from the run length.
    /// </summary>
    private float mTimerTotalPauseValue;

    /// <summary>
    /// Indices into MainController.PlayerDatas: the character offered as the next choice in the
    /// menu, and the current one.
    /// </summary>
    private int mNextCharIndex;
    private int mCurrenctCharIndex;

    //Twitter Part
    string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
    /// <summary>
    /// Inserted into the ShareTwitter text after the opening line.
    /// </summary>
    string descriptionParam = string.Empty;
    //Twitter Part End

    string iosStoreLink = "https://itunes.apple.com/us/app/süt-peşinde-2/id0000000000?ls=1&mt=8";
    string androidStoreLink = "https://play.google.com/store/apps/details?id=com.example.sutpesinde2";

    /// <summary>
    /// The share methods attach the Android short link to posts on every platform.
    /// </summary>
    string iosShortLink = "http://short.example/ios";
    string androidShortLink = "http://short.example/android";

    #region Unity Methods

    private void Awake()
    {
        Application.targetFrameRate = 40;
        // Order matters: BoostManager must be fetched before its Initialize call, and
        // MainController initializes the path, which subscribes to BoostManager events.
        SocialManager.Initialize(this, MainController);
        SoundManager.Initialize(this, MainController);
        UIManager.Initialize(this, MainController);
        BoostManager = GetComponent<BoostManager>();
        BoostManager.Initialize(this, MainController);
        MainController.Initialize(this, MainController);
        // Loading happens after the managers are initialized and before OnInitializedGame is
        // raised.
        InitializeGameData();



        if (OnInitializedGame != null)
            OnInitializedGame();
    }
    #endregion

    #region Public Methods

    public void StartGame()
    {
        IsGameStarted = true;

        if (OnStartGame != null)
            OnStartGame();

        // Invoke is called by method name. After EasyGameDurationSec seconds the Medium step runs,
        // and it schedules the later steps itself.
        Invoke("SetGameDifficultyMedium", MainController.EasyGameDurationSec);
    }

    public void ShowFinishGame()
    {
        if (!GameRestarted)
        {
            IsGameStarted = false;

            if (OnFinishGame != null)
                OnFinishGame();

            // SetHighscore runs before SetGameData, so the new DistanceHighScore goes into the
            // saved JSON.
            SetHighscore();

            SetGameData();

            // Pending steps are cancelled so a finished run does not keep raising difficulty. Only
            // GameDifficulty is reset here; the path difficulty is reset by RestartGame.
            CancelDifficultyInvokes();
            GameDifficulty = Difficulty.Easy;
        }
    }

    public void RestartGame()
    {
        // The previous run is saved the same way ShowFinishGame saves it, so calling both adds
        // nothing twice, because SetGameData clears the per-run counters.
        SetHighscore();

        SetGameData();

        CancelDifficultyInvokes();

        UIManager.HudPanel.ClearMilkImages();

        GameDifficulty = Difficulty.Easy;
        // The path keeps its own difficulty, which the difficulty steps set, so it has to be reset
        // explicitly.
        MainController.PathController.SetPathDifficulty(Difficulty.Easy);

        IsGameStarted = true;

        if (OnRestartGame != null)
            OnRestartGame();

        RestartGameRefreshAll();


        // Cancelling again just before scheduling leaves exactly one Medium step pending for the
        // new run.
        CancelDifficultyInvokes();

        Invoke("SetGameDifficultyMedium", MainController.EasyGameDurationSec);
    }

    /// <summary>
    /// Only raises OnRestartGame. It does not save, reset difficulty or change IsGameStarted.
    /// </summary>
    public void RestartGameWithoutStartGame()
    {
        if (OnRestartGame != null)
            OnRestartGame();
    }


    private void RestartGameRefreshAll()
    {
        UIManager.FinishGamePanel.HidePanel();
        UIManager.HudPanel.ShowPanel();
    }
    #endregion

    #region Game Data
    private void CreateGameData()
    {
        // Fields not listed here keep the defaults that GameData defines.
        GameData = new GameData
        {
            FruitCollected = 0,
            FruitTotal = 0,
            CoinCollected = 0,
            CoinTotal = 0,
            DistanceHighScore = 0,
            DistanceLast = 0,
            DistanceTotal = 0
        };

        Debug.Log("Create game data : " + MainController.EasyGameDurationSec);
    }

    private void ClearGameData()
    {
        // Resets only the per-run counters. Totals and best values survive.
        GameData.BananaCount = 0;
        GameData.ChocolateCount = 0;
        GameData.StrawberryCount = 0;
        GameData.FruitCollected = 0;
        GameData.CoinCollected = 0;
        GameData.LastPlayedTime = 0;
    }

    private void InitializeGameData()
    {
        // The "GameData" key holds the serialized JSON. A missing or empty value creates fresh
        // data.
        string gameDataJson = PlayerPrefs.GetString("GameData", string.Empty);

        if (string.IsNullOrEmpty(gameDataJson))
            CreateGameData();
        else
            GameData = Newtonsoft.Json.JsonConvert.DeserializeObject<GameData>(gameDataJson);
    }

    private void SetGameData()
    {
        // For example, CoinCollected 12 and CoinTotal 100 give a new CoinTotal of 112.
        var coinTotal = GameData.CoinCollected + GameData.CoinTotal;
        var fruitTotal = GameData.FruitTotal +  GameData.FruitCollected;

        GameData.CoinTotal = coinTotal;
        GameData.FruitTotal = fruitTotal;
        // LastPlayedTime is set by StopTimer, so StopTimer must run before this for the run's time
        // to count.
        GameData.TotalPlayedTime += GameData.LastPlayedTime;

        // Must run before ClearGameData, which zeroes CoinCollected.
        SetBestCoin();

        ClearGameData();

        string gameDataJson = Newtonsoft.Json.JsonConvert.SerializeObject(GameData);
        PlayerPrefs.SetString("GameData", gameDataJson);
        // Writes the preferences to disk now instead of waiting for application exit.
        PlayerPrefs.Save();
    }

    private void SetBestCoin()
    {
        if (GameData.CoinCollected > GameData.BestCoinTotal)
        {
            GameData.BestCoinTotal = GameData.CoinCollected;
        }
    }

    public void SetBestTime()
    {
        if (GameData.LastPlayedTime > GameData.BestPlayedTime)
        {
            GameData.BestPlayedTime= GameData.LastPlayedTime;
            // Only a new best is sent, and it is truncated to whole seconds: 83.7 becomes 83.
            SocialManager.SendScoreLeaderBoard((int)GameData.LastPlayedTime);
        }
    }

    private void SetHighscore()
    {
        // The comparison is strict, so an equal distance leaves the high score unchanged.
        if (GameData.DistanceHighScore < GameData.DistanceLast)
        {
            GameData.DistanceHighScore = GameData.DistanceLast;
        }
    }

    public void CollectedFruit(FruitType boostType)
    {
        // Every fruit counts toward FruitCollected, even a type that has no case in the switch.
        GameData.FruitCollected++;
        switch (boostType)
        {
            case FruitType.Chocolate:
                GameData.ChocolateCount++;
                break;
            case FruitType.Banana:
                GameData.BananaCount++;
                break;
            case FruitType.Strawberry:
                GameData.StrawberryCount++;
                break;
        }

    }
    #endregion

    #region PlayerState
    public void StartTime()
    {
        mTimerState = true;
        mTimerStartedValue = Time.time;
        // Clears the pause total from any earlier run.
        mTimerTotalPauseValue = 0;
    }

    public void PauseTimer(bool isPause)
    {
        // Pause and resume calls must alternate. Each resume adds the time elapsed since the
        // latest recorded pause start.
        if (isPause)
            mTimerPauseValue = Time.time;
        else
            mTimerTotalPauseValue += Time.time - mTimerPauseValue;

        mTimerState = !isPause;
    }

    public void StopTimer()
    {
        mTimerState = false;

        // Example: started at 10 s, paused for 5 s, stopped at 100 s gives 100 − (10 + 5) = 85 s.
        GameData.LastPlayedTime = (Time.time) - ( mTimerStartedValue +  mTimerTotalPauseValue);

        SetBestTime();

        // All timer fields are zeroed, so the next run must call StartTime.
        ResetTimer();
    }

    public void ResetTimer()
    {
        mTimerStartedValue= 0;
        mTimerPauseValue = 0;
        mTimerTotalPauseValue = 0;
        mTimerState = false;
    }

    #endregion
    #region Character Methods
    public void GetCharacter()
    {
        // Hides every character before the selected one is shown.
        foreach (var item in MainController.PlayerDatas)
        {
            item.PlayerController.gameObject.SetActive(false);
        }

        // Defaults to 0. The other index is 1 when the selection is 0 and 0 otherwise, so the menu
        // handles two characters.
        int playerIndex = PlayerPrefs.GetInt("SelectedPlayer", 0);

        mCurrenctCharIndex = playerIndex;
        mNextCharIndex = playerIndex == 0 ? 1 : 0;

        Character = (Character)playerIndex;
        SetCharacterSprite((int)Character);
    }

    public void ChangeCharacter()
    {
        StopCoroutine("SetCharacterSprite");

        // The outgoing character becomes the one offered as next. For example, First (0) sets both
        // indices to 0, Character flips to Second, and the coroutine receives index 1.
        mNextCharIndex = (int)Character;
        mCurrenctCharIndex = mNextCharIndex;
        Character = Character == Character.First ? Character.Second : Character.First;
        // Persists the new choice so GetCharacter restores it next session.
        PlayerPrefs.SetInt("SelectedPlayer", (int)Character);

        StartCoroutine(SetCharacterSprite((int)Character, true));
    }

    public void SetCharacterSprite(int index)
    {
        // The menu shows the other character's sprite and name as the next option and the current
        // character's name.
        UIManager.MainMenuPanel.CharacterImage.sprite = MainController.PlayerDatas[mNextCharIndex].MenuSelectionSprite;
        UIManager.MainMenuPanel.CharacterNameText.text = MainController.PlayerDatas[mNextCharIndex].Name;
        UIManager.MainMenuPanel.CurrentCharacterNameText.text = MainController.PlayerDatas[mCurrenctCharIndex].Name;
        // Activates the chosen controller with its graphic hidden, makes it MainController's
        // player, parents the camera follow under it, then shows the graphic and deactivates the
        // other character.
        var player = MainController.PlayerDatas[index];

        player.PlayerController.PlayerGraphic.gameObject.SetActive(false);
        player.PlayerController.gameObject.SetActive(true);

        MainController.PlayerController = player.PlayerController;
        MainController.CameraFollow.transform.SetParent(player.PlayerController.transform);

        player.PlayerController.PlayerGraphic.gameObject.SetActive(true);
        MainController.PlayerDatas[mNextCharIndex].PlayerController.gameObject.SetActive(false);
    }

    /// <summary>
    /// The animated version of the switch. It plays the selection effect and locks the next button,
    /// waits 0.9 s, then updates the menu, reveals the graphic and hides the other character.
    /// </summary>
    public IEnumerator SetCharacterSprite(int index, bool changeCharacter)
    {
        var player = MainController.PlayerDatas[index];
        player.CharacterSelectionEffect.Play();
        UIManager.MainMenuPanel.CharacterNextButton.SetInteraction(false);
        player.PlayerController.PlayerGraphic.gameObject.SetActive(false);
        player.PlayerController.gameObject.SetActive(true);

        MainController.PlayerController = player.PlayerController;
        MainController.CameraFollow.transform.SetParent(player.PlayerController.transform);

        // The button stays non-interactive during this wait, which blocks repeated switches while
        // it runs.
        yield return new WaitForSeconds(0.9F);

        UIManager.MainMenuPanel.CharacterImage.sprite = MainController.PlayerDatas[mNextCharIndex].MenuSelectionSprite;
        UIManager.MainMenuPanel.CharacterNameText.text = MainController.PlayerDatas[mNextCharIndex].Name;
        UIManager.MainMenuPanel.CurrentCharacterNameText.text = MainController.PlayerDatas[index].Name;
        UIManager.MainMenuPanel.CharacterNextButton.SetInteraction(true);
        player.PlayerController.PlayerGraphic.gameObject.SetActive(true);
        MainController.PlayerDatas[mNextCharIndex].PlayerController.gameObject.SetActive(false);

    }

    #endregion

    #region Social Methods

    public void ShareToFacebook()
    {
        string link = string.Empty;
        {
            //Android
            link = androidShortLink;
        }
        // Only the link value is escaped, with Uri.EscapeUriString, when building the description
        // and u query parameters.
        var FBurl = "sharer/sharer.php?description="+"Zorva ile macera yeniden başlıyor! Haydi sen de yepyeni Süt Peşinde"+"&u=" + Uri.EscapeUriString(link);
        Application.OpenURL("https://www.facebook.com/" + FBurl);
    }


    public void ShareScoreToFacebook(int dk, int sn)
    {
        string link = string.Empty;
        {
            //Android
            link = androidShortLink;
        }
        // dk and sn are placed before the finish panel's coin text in the description.
        var FBurl = "sharer/sharer.php?description=" + dk + "dk " + sn + " sn " + UIManager.FinishGamePanel.CoinCountText.text+ " altın! Zorva’nın yepyeni oyunu Süt Peşinde’de sen kaç altın toplarsın?" + "&u=" + Uri.EscapeUriString(link);
        Application.OpenURL("https://www.facebook.com/" + FBurl);
    }

    public void ShareScoreToTwitter()
    {
        // Started by name, so a coroutine started this way can also be stopped by name.
        StartCoroutine("ShareScoreTwitter");
    }

    public void ShareToTwitter()
    {
        StartCoroutine("ShareTwitter");
    }



    IEnumerator ShareScoreTwitter()
    {
        string nameParameter = UIManager.FinishGamePanel.PlayedMinutes + " dk " + UIManager.FinishGamePanel.PlayedSeconds + " sn " + UIManager.FinishGamePanel.CoinCountText.text + " altın! Zorva’nın yepyeni oyunu Süt Peşinde’de sen kaç altın toplarsın? ";
        string currentLink = string.Empty;
        { 
            //Android
            currentLink = androidShortLink;
        }
        var shareLink = "?text=" + WWW.EscapeURL(nameParameter + "\n" + currentLink + "\n");
        // The flag is cleared before opening the app URL. If the app does not pause within the 1 s
        // wait, the web intent opens instead with the same query.
        leftApp = false;
        Application.OpenURL("twitter://" + shareLink );
        yield return new WaitForSeconds(1F);
        if (leftApp) //check leftApp flag , if true then the app left , then the App is issued successfully.
        {           //Else app failed to issue.
            leftApp = false;
        }
        else
        { //Open Twitter website
            Application.OpenURL(TWITTER_ADDRESS + shareLink);
        }
    }

    IEnumerator ShareTwitter()
    {
        string nameParameter = "Oyun devam ediyor!";
        string currentLink = string.Empty;
        { 
            //Android
            currentLink = androidShortLink;
        }
        var shareLink = "?text=" + WWW.EscapeURL(nameParameter + "\n" + descriptionParam + "\nZorva’nın yepyeni oyunu Süt Peşinde\n" + currentLink + "\n’de seni bekliyor!");
        leftApp = false;
        Application.OpenURL("twitter://" + shareLink);
        yield return new WaitForSeconds(1F);
        if (leftApp) //check leftApp flag , if true then the app left , then the App is issued successfully.
        {           //Else app failed to issue.
            leftApp = false;
        }
        else
        { //Open Twitter website
            Application.OpenURL(TWITTER_ADDRESS + shareLink);
        }
    }

    /// <summary>
    /// Set by OnApplicationPause and read by the share coroutines after their wait.
    /// </summary>
    private bool leftApp = false;

    /// <summary>
    /// Any pause callback during a share wait counts as the app having been left.
    /// </summary>
    void OnApplicationPause()
    {
        leftApp = true;
    }
    #endregion

    #region GameDifficult

    /// <summary>
    /// Each step sets the path difficulty and schedules the next one, and Expert ends the chain.
    /// With Easy 30 and Medium 40, Medium arrives at 30 s and Hard at 70 s.
    /// </summary>
    public void SetGameDifficultyMedium()
    {
        GameDifficulty = Difficulty.Medium;
        MainController.PathController.SetPathDifficulty(GameDifficulty);
        Invoke("SetGameDifficultyHard", MainController.MediumGameDurationSec);
        // The current call has already fired, so this only removes any other pending Medium
        // invoke.
        CancelInvoke("SetGameDifficultyMedium");
    }

    public void SetGameDifficultyHard()
    {
        GameDifficulty = Difficulty.Hard;
        MainController.PathController.SetPathDifficulty(GameDifficulty);
        Invoke("SetGameDifficultyExpert", MainController.HardGameDurationSec);
        CancelInvoke("SetGameDifficultyHard");
    }

    public void SetGameDifficultyExpert()
    {
        GameDifficulty = Difficulty.Expert;
        MainController.PathController.SetPathDifficulty(GameDifficulty);
    }


    /// <summary>
    /// Stops every step of the chain wherever it currently is.
    /// </summary>
    public void CancelDifficultyInvokes()
    {
        CancelInvoke("SetGameDifficultyMedium");
        CancelInvoke("SetGameDifficultyHard");
        CancelInvoke("SetGameDifficultyExpert");
    }
    #endregion
}
