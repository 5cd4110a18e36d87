using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

/// <summary>
/// Social platformlar ile iletisime gecmek icin kullanilir
/// </summary>
public class SocialManager : BrateNixBehaviour
{
    #region Constants
    /// <summary>
    /// Google Play leaderboard Key
    /// </summary>
    public const string GooglePlayLeaderBoardKey = "GOOGLE_PLAY_LEADERBOARD_ID";
    /// <summary>
    /// iOS leaderboard Key
    /// </summary>
    public const string iOSLeaderBoardKey = "IOS_LEADERBOARD_ID";
    #endregion

    #region Private Properties
    /// <summary>
    /// Kullanici kimligini dogrulamis mi ?
    /// </summary>
    private bool mIsLogin;
    #endregion

    #region Public Process
    #region Unity Method
    /// <summary>
    /// Google Play setup and sign-in start as soon as this manager is initialized.
    /// </summary>
    public override void Initialize(GameManager gameManager, MainController mainController)
    {

        base.Initialize(gameManager, mainController);

        InitializeAndroid();
    }
    #endregion
    #endregion

    #region Private Process
    /// <summary>
    /// Google Play leaderboard yetkilendirme
    /// </summary>
    private void InitializeAndroid()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();
        // The platform must be initialized with the configuration and activated before
        // Social.localUser calls are routed to Google Play.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        // Sign-in is asynchronous. The callback only logs the result, so nothing here waits for
        // the login or records it.
        Social.localUser.Authenticate((bool isLogin) => {
            Debug.Log("Google Play login is success ? : " + isLogin);
        });
    }
    /// <summary>
    /// iOS leaderboard yetkilendirme
    /// </summary>
    private void InitializeiOS()
    {
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                mIsLogin = true;
                Debug.Log("Success");
            }
            else
            {
                mIsLogin = false;
                Debug.Log("unsuccessful");
            }
        });
    }
    #endregion

    #region Public Process
    /// <summary>
    /// Score'a gore leaderboard guncelleme islemi
    /// </summary>
    /// <param name="score"></param>
    public void SendScoreLeaderBoard(int score)
    {
        // The score is always reported under the Google Play leaderboard id. Success or failure is
        // only logged and never retried.
        Social.ReportScore(score, GooglePlayLeaderBoardKey, (bool success) =>
        {
            if (success)
            {
                Debug.Log("The score " + score + " was sent successfully");
            }
            else
            {
                Debug.Log("The score wasn't sent");
            }
        });
    }

    /// <summary>
    /// Leaderboard basit post map
    /// </summary>
    public void ShowLeaderBoard()
    {
        // Opens the leaderboard UI of whichever Social platform is active.
        Social.ShowLeaderboardUI();
    }
    #endregion
}
