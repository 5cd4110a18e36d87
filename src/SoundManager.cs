using UnityEngine;

/// <summary>
/// Plays music and effect clips, gated by the music and effect toggles from the settings panel.
/// Each clip array is indexed by an enum value, so its order and length must match that enum.
/// </summary>
public class SoundManager : BrateNixBehaviour
{
    #region Private Properties
    /// <summary>
    /// Both flags start false. Nothing plays until OnMusicChange or OnEffectChange sets them.
    /// </summary>
    private bool mIsMusicOn, mIsEffectOn;
    private Music mCurrentMusic;
    private bool mIsStartedAnim;
    private float mCurrentValue, mStartValue, mFinishValue;
    private float mCurrentTime;
    #endregion

    #region Definitions
    /// <summary>
    /// Oyundaki music sound source
    /// </summary>
    public AudioSource MusicAudioSource;
    /// <summary>
    /// Oyundaki music clipleri
    /// </summary>
    public AudioClip[] MusiAudioClips;
    /// <summary>
    /// Oyundaki butonlarin ses icin kullandigi sound source
    /// </summary>
    public AudioSource ButtonAudioSource;
    /// <summary>
    /// Oyundaki coin sayacinin ses icin kullandigi sound source
    /// </summary>
    public AudioSource CoinCounterAudioSource;
    /// <summary>
    /// Oyundaki buyuyen icecek nesnelerinin ses icin kullandigi sound source
    /// </summary>
    public AudioSource BlueMilkEffectSource;
    /// <summary>
    /// Oyundaki buyuyen icecek nesnelerinin sound clipleri
    /// </summary>
    public AudioClip[] BlueMilkAudioClips;
    /// <summary>
    /// Oyundaki toplanabilecek nesnelerin ses icin kullandigi sound source
    /// </summary>
    public AudioSource CollectAudioSource;
    /// <summary>
    /// Oyundaki toplanabilecek nesnelerin ses icin kullandigi sound clipleri
    /// </summary>
    public AudioClip[] CollectAudioClips;
    /// <summary>
    /// Oyundaki player interaction ses sound source
    /// </summary>
    public AudioSource PlayerInteractionSource;
    /// <summary>
    /// Oyundaki player interaction sound clipleri
    /// </summary>
    public AudioClip[] PlayerInteractionClips;
    /// <summary>
    /// Oyundaki boostlarin ses icin kullandigi sound source
    /// </summary>
    public AudioSource BoostActivateSource;
    /// <summary>
    /// Oyundaki boostlarin sound clipleri
    /// </summary>
    public AudioClip[] BoostActivateClips;
    #endregion
  
    public override void Initialize(GameManager gameManager, MainController mainController)
    {
        base.Initialize(gameManager, mainController);
        gameManager.OnStartGame += OnStartGame;
        gameManager.OnInitializedGame += InitializeMusic;
        gameManager.UIManager.SettingsPanel.OnMusicChange += OnMusicChange;
        gameManager.UIManager.SettingsPanel.OnEffectChange += OnEffectChange;
        mainController.OnCollectGold += OnCollectGold;
    }

    private void OnCollectGold(int obj)
    {
        PlayCollectSoundFx(CollectSounds.Star);
    }




    void OnStartGame()
    {
        // With music on, the volume fades toward 0.4. After 1.5 s the in-game track starts and
        // fades back to full volume.
        if(mIsMusicOn)
        {
            SetMusicVolume(.4f);
            Invoke("OpenVolumeDelayed", 1.5f);
        }
        else
        {
            // With music off, the in-game clip is only assigned and not played. OnMusicChange
            // plays it once music is switched on.
            mCurrentMusic = Music.InGame;
            MusicAudioSource.clip = MusiAudioClips[(int)mCurrentMusic];
        }
    }

    private void Update()
    {
        if(mIsStartedAnim)
        {
            mCurrentTime += Time.deltaTime;
            // mCurrentTime counts seconds and is used directly as the lerp factor, so every fade
            // lasts one second. Example: fading from 1.0 to 0.4, after 0.5 s the volume is 0.7.
            mCurrentValue = Mathf.Lerp(mStartValue, mFinishValue, mCurrentTime);
            MusicAudioSource.volume = mCurrentValue;
            // Lerp clamps the factor at 1, so overshooting on the last frame still lands exactly
            // on the target volume.
            if(mCurrentTime >= 1)
            {
                FinisMusichVolumeUpdate();
            }
        }
    }

    void OnDestroy()
    {
        if(this.GameManager != null)
        {
            this.GameManager.OnInitializedGame -= InitializeMusic;
            this.GameManager.OnStartGame -= OnStartGame;
            if(this.GameManager.UIManager != null && this.GameManager.UIManager.SettingsPanel != null)
            {
                this.GameManager.UIManager.SettingsPanel.OnMusicChange -= OnMusicChange;
                this.GameManager.UIManager.SettingsPanel.OnEffectChange -= OnEffectChange;
            }
        }

        if(this.MainController != null)
        {
            this.MainController.OnCollectGold -= OnCollectGold;
           
        }
    }

    /// <summary>
    /// Baslangic olarak musicin baslayacagi clip
    /// </summary>
    private void InitializeMusic()
    {
        PlayMusic(Music.MainMenu);
    }

    #region Event Handlers
    private void OnMusicChange(bool isMusicOn)
    {
        mIsMusicOn = isMusicOn;
        // Switching music on restarts the current track from the beginning.
        PlayMusic(mCurrentMusic);
    }

    private void OnEffectChange(bool isEffectOn)
    {
        mIsEffectOn = isEffectOn;
    }
    #endregion
    /// <summary>
    /// Istenilen Music'i baslatir
    /// </summary>
    /// <param name="music"></param>
    public void PlayMusic(Music music)
    {
        if (!mIsMusicOn)
            return;

        MusicAudioSource.clip = MusiAudioClips[(int)music];
        mCurrentMusic = music;
        MusicAudioSource.Play();
    }

    /// <summary>
    /// Buttonlarin ses clipini baslatir
    /// </summary>
    public void PlayButtonSound()
    {
        if (!mIsEffectOn)
            return;

        ButtonAudioSource.Play();
    }

    /// <summary>
    /// Toplanabilir objelerin sound clipini baslatir
    /// </summary>
    public void PlayCollectSoundFx(CollectSounds collectSound)
    {
        if (!mIsEffectOn)
            return;

        CollectAudioSource.clip = CollectAudioClips[(int)collectSound];
        CollectAudioSource.Play();
    }
    /// <summary>
    /// Buyuyen icecek objelerinin sound clipini baslatir
    /// </summary>
    public void PlayGrowingEffects(BlueMilkEffects milkSound)
    {
        if (!mIsEffectOn)
            return;

        BlueMilkEffectSource.clip = BlueMilkAudioClips[(int)milkSound];
        BlueMilkEffectSource.Play();
    }

    /// <summary>
    /// Player interaction sound clipini baslatir
    /// </summary>
    public void PlayPlayerInteractionSound(PlayerInteractionSounds playersSound)
    {
        if (!mIsEffectOn)
            return;

        PlayerInteractionSource.clip = PlayerInteractionClips[(int)playersSound];
        PlayerInteractionSource.Play();
    }

    /// <summary>
    /// Boostlarin sound clipini baslatir
    /// </summary>
    public void PlayBoostActivation(BoostType boostType)
    {
        if (!mIsEffectOn)
            return;

        BoostActivateSource.clip = BoostActivateClips[(int)boostType];
        BoostActivateSource.Play();
    }
    /// <summary>
    /// Coin sayma sesini baslatir
    /// </summary>
    public void PlayCoinCounter()
    {
        if (!mIsEffectOn)
            return;
        // The counter sound is not restarted while it is still playing. Rapid calls during a coin
        // count-up therefore give one continuous sound.
        if (!CoinCounterAudioSource.isPlaying)
        {
            CoinCounterAudioSource.Play();
        }
    }

    public void OpenVolumeDelayed()
    {
        mCurrentMusic = Music.InGame;
        if (!mIsMusicOn)
            return;

        PlayMusic(Music.InGame);
        SetMusicVolume(1f);
    }

    /// <summary>
    /// Starts a one-second fade from the current volume. A call during a running fade starts over
    /// from the volume reached so far.
    /// </summary>
    public void SetMusicVolume(float targetVolume)
    {
        mIsStartedAnim = true;
        mCurrentTime = 0;
        mStartValue = MusicAudioSource.volume;
        mFinishValue = targetVolume;
    }

    public void FinisMusichVolumeUpdate()
    {
        mCurrentTime = 0;
        mIsStartedAnim = false;
    }

    public void StopBoostEffect()
    {
        if(!mIsEffectOn)
            return;

        BoostActivateSource.Stop();
        CollectAudioSource.Stop();
    }
}
