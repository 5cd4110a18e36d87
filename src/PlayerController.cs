/*
 * Drives the runner character: it wires swipe input and game start and restart events, owns the
 * player and boost state machines, and handles trigger collisions by tag. Each frame Update first
 * turns the body toward a path-turn target, and when no turn is running it slides the player along
 * one lateral axis toward mPlayerTargetLane, then runs both state machines. Left and right swipes
 * step CurrentLane one lane through ChangeLaneState, which takes the target coordinate from
 * PlayerPathPositions. When a turn ends, SetLane snaps the position and SetPlayerPathPositions
 * lays out new lane coordinates and picks the active axis. PlayerProperties is the state shared
 * with the state machines.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class PlayerController : BrateNixBehaviour
{
    /// <summary>
    /// Created in Initialize after PlayerProperties exists, because ChangeState reads flags from
    /// it.
    /// </summary>
    public PlayerStateMachine PlayerStateMachine{ get; set; }
    public BoostStateMachine BoostStateMachine{ get; set; }
    public CharacterController CharacterController{ get; set; }
    public BoostMagnet           BoostMagnet;
    public SwipeController       SwipeController;
    public PlayerProperties      PlayerProperties;
    public Blink                 PlayerBlink;
    public Explode               Explode;
    public Transform             PlayerGraphic;
    public MeshRenderer          PlayerShadow;
    public GameObject            GameOverStars;
    public GameObject            MagnetEffect;
    public GameObject            Jetpack;
    public MeshRenderer[]        MagnetRings;
    public Material              MagnetMaterial;
    public Material              ShieldMaterial;
    /// <summary>
    /// World coordinates of the left, middle and right lanes packed into x, y and z, measured along
    /// the current lateral axis; the starting value (-1, 0, 1) puts the lanes at x = -1, 0 and 1.
    /// </summary>
    public Vector3 PlayerPathPositions{ get; set; }
    public float[] Lanes;
    private Vector3          mTargetPosition;
    /// <summary>
    /// Units per second handed to MoveTowards after a swipe on the ground; OnSwipeTrigger copies it
    /// into mLaneChangeSpeed.
    /// </summary>
    public float             OnGroundLaneChangeSpeed;
    public float             OnFlyLaneChangeSpeed;
    /// <summary>
    /// Used until the first sideways swipe replaces it with the ground or fly speed.
    /// </summary>
    private float            mLaneChangeSpeed       = 7.5f;
    /// <summary>
    /// True from ChangeRotationOnPath until UpdateRotation reaches the target yaw; while set,
    /// swipes are dropped and lane sliding pauses.
    /// </summary>
    private bool             mIsRotationChanging;
    /// <summary>
    /// Facing derived from PlayerRotationValue; it picks the axis for SetLane and
    /// SetPlayerPathPositions.
    /// </summary>
    private PlayerSideDirectionType       mPlayerSideDirectionType;
    /// <summary>
    /// 1 when lateral movement runs along X; SetPlayerPathPositions and
    /// ResetDirectionsForChangeLane set exactly one of mDirectionX and mDirectionZ to 1.
    /// </summary>
    private int mDirectionX                     = 1;
    /// <summary>
    /// End transform of the side path being turned onto; its rotation is the turn goal and its
    /// position is the snap point in SetLane.
    /// </summary>
    private Transform        mRotationTarget;
    private bool             mIsStartLaneGet;
    private float            mPlayerStartLane;
    private float            mPlayerTargetLane;
    private float            mCurrentSpeed;
    /// <summary>
    /// Scale restored by GrowDown and RestartGame.
    /// </summary>
    private Vector3 mCharInitialScale = new Vector3(0.8f, 0.8f, 0.8f);
    
    public Transform FlyGoldStartPosition;
    /// <summary>
    /// GrowUp plays these keyframes at 0.1 s each, so the pulse takes 0.6 s: 1, 0.9, 1.1, 1, 1.2
    /// and finally 1.
    /// </summary>
    private Vector3 [] mGrowUpScales = new Vector3[]
    {
        new Vector3() {x = 1f, y = 1f, z = 1f},
        new Vector3() {x =  0.9f, y =  0.9f, z =  0.9f},
        new Vector3() {x =  1.1f, y =  1.1f, z =  1.1f},
        new Vector3() {x = 1f, y = 1f, z = 1f},
        new Vector3() {x =  1.2f, y =  1.2f, z =  1.2f},
        new Vector3() {x = 1f, y = 1f, z = 1f},
            
    };
    public int               DirectionX { get { return mDirectionX; } }
    public int               DirectionZ { get { return mDirectionZ; } }
    private int              mDirectionZ                = 0; 
    /// <summary>
    /// Animator speed saved by StopPlayerOnPause and restored by StartPlayerOnPause.
    /// </summary>
    private float            mAnimationSpeed;

    public override void Initialize(GameManager gameManager, MainController mainController)
    {
        base.Initialize(gameManager, mainController);
        // Must run before the state machines are built and before StartPosition is read below.
        InitializeProperties();
        CharacterController = GetComponent<CharacterController>();
        SwipeController.Initialize(GameManager, MainController);
        PlayerBlink.Initialize(gameManager, MainController);
        BoostMagnet.Initialize(this);
        PlayerStateMachine = new PlayerStateMachine(this);
        BoostStateMachine = new BoostStateMachine(this);
        // Enters the Idle state and the general state directly; this bypasses ChangeState, which
        // ignores requests until the game has started.
        PlayerStateMachine.Enter();
        PlayerPathPositions          = new Vector3(-1, 0, 1.0f);
        this.GameManager.OnStartGame += OnStartGame;
        this.GameManager.OnRestartGame += RestartGame;
        transform.position           = PlayerProperties.StartPosition;
        this.SwipeController.OnSwipeTrigger += OnSwipeTrigger;
        // LastPosition is sampled every 0.1 s, so it can lag the player by up to that long;
        // SetPositionWhenDead puts the player back there.
        InvokeRepeating("GetPosition", 0.1f, 0.1f);
        InitializeBoostEffect();
    }

    public Vector3 LastPosition { get; set; }

    void GetPosition()
    {
        LastPosition = transform.position;
    }
    /// <summary>
    /// Replaces the whole object, so every value not listed here, such as CurrentRunSpeed, Distance
    /// and IsLaneChanging, reverts to its default; RestartGame relies on this.
    /// </summary>
    private void InitializeProperties()
    {
        PlayerProperties = new PlayerProperties()
                           {
                               MinimumRunSpeed = 7f,
                               MaximumRunSpeed = 20f,
                               RotateSpeedMultiplier = 30,
                               JumpSpeed = 12f,
                               Gravity = 40f,
                               IsFly = false,
                               IsStartingFly = false,
                               IsJumping = false,
                               IsSliding = false,
                               CanMove = false,
                               IsGrowUp = false,
                               Inflight = false,
                               IsImmune = false,
                               isHasShield = false,
                               CurrentLane = PlayerLane.Middle,
                               PlayerRotationValue = 0,
                               CurrentLaneIndex = 1,
                               SlideDuration = 1,
                               StartPosition = new Vector3(0, 0.1f, 2.0f)
                           };
    }
    /// <summary>
    /// Trigger names must match parameters defined on the Animator.
    /// </summary>
    private void LeftOnGround()
    {
        Animator.SetTrigger("LeftLane");
    }
    private void RightOnGround()
    {
        Animator.SetTrigger("RightLane");
    }
    private void RightOnFly()
    {
        Animator.SetTrigger("LeftOnFly");
    }
    private void LeftOnFly()
    {
        Animator.SetTrigger("RightOnFly");
    }
    
    /// <summary>
    /// The HUD swipe panel is notified of every swipe, even those ignored below. The lane speed is
    /// chosen before ChangeLaneState so the next UpdatePlayerLane uses it, and a jump or slide
    /// starts only when no jump, slide or flight is in progress.
    /// </summary>
    private void OnSwipeTrigger(SwipeDirection swipeDirection)
    {
        GameManager.UIManager.HudPanel.SwipePanel.SwipeTrigger(swipeDirection);
        // Swipes are dropped during a path turn and before movement is enabled.
        if (mIsRotationChanging  || !PlayerProperties.CanMove) return;
        switch (swipeDirection)
        {
            case SwipeDirection.Left:
                if (PlayerProperties.CurrentLane != PlayerLane.Left)
                {
                    if (PlayerProperties.IsFly)
                    {
                        LeftOnFly();
                        mLaneChangeSpeed = OnFlyLaneChangeSpeed;
                    }
                    else
                    {
                        mLaneChangeSpeed = OnGroundLaneChangeSpeed;
                        LeftOnGround();
                    }
                    // Moves only one step, so from Right a left swipe goes to Middle.
                    ChangeLaneState(PlayerLane.Left);

                }
                break;
            case SwipeDirection.Right:
                if (PlayerProperties.CurrentLane != PlayerLane.Right)
                {
                    if (PlayerProperties.IsFly)
                    {
                        RightOnFly();
                        mLaneChangeSpeed = OnFlyLaneChangeSpeed;
                    }
                    else
                    {
                        mLaneChangeSpeed = OnGroundLaneChangeSpeed;
                        RightOnGround();
                    }
                    ChangeLaneState(PlayerLane.Right);

                }
                break;
            case SwipeDirection.Up:
                if (!PlayerProperties.IsJumping && !PlayerProperties.IsSliding && !PlayerProperties.IsFly) PlayerStateMachine.ChangeState(PlayerState.JumpStart);
                break;
            case SwipeDirection.Down:
                if (!PlayerProperties.IsSliding && !PlayerProperties.IsJumping && !PlayerProperties.IsFly) PlayerStateMachine.ChangeState(PlayerState.SlideStart);
                break;
        }
    }

    public void SetPositionWhenDead()
    {
        // Height is forced to 0 and the horizontal position comes from the last 0.1 s sample.
        transform.position = new Vector3(LastPosition.x, 0, LastPosition.z);
    }

    private void OnStartGame()
    {
        PlayerProperties.CurrentRunSpeed = PlayerProperties.MinimumRunSpeed;
        // PrepareRunAnimationState switches to Run when the matching animation state exits.
        PlayerStateMachine.ChangeState(PlayerState.PrepareRun);
    }

    private void FallPlayer()
    {
        this.MainController.FallPlayer();
    }
    private void HitObstacle()
    {
        MainController.HitObstacle();
    }
    private void OnDestroy()
    {
        // GameManager stays null if Initialize never ran, so unsubscribing is skipped then.
        if (GameManager != null)
        {
            GameManager.OnStartGame -= OnStartGame;
            GameManager.OnRestartGame -= RestartGame;
            if (GameManager.BoostManager != null)
            {
            }
        }

        if (SwipeController != null)
        {
            SwipeController.OnSwipeTrigger -= OnSwipeTrigger;
        }
    }
    
    void Update()
    {
        // Lateral movement runs only once CanMove is set, while both state machines run every
        // frame regardless.
        if (PlayerProperties.CanMove)
        {
            UpdateRotation();
            if (!mIsRotationChanging)
            {
                UpdatePlayerLane();
            }
        }
        

        //  Action
        PlayerStateMachine.Execute();
        BoostStateMachine.Execute();
    }

    private void UpdateRotation()
    {
        if (!mIsRotationChanging)
        {
            return;
        }

        // The step is in degrees per frame: speed 7 × multiplier 30 × 1/60 s gives 3.5°, so a 90°
        // turn takes about 26 frames at minimum speed.
        Transform.rotation = Quaternion.RotateTowards(Transform.rotation,mRotationTarget.rotation ,PlayerProperties.CurrentRunSpeed * PlayerProperties.RotateSpeedMultiplier * Time.deltaTime);
        // The turn ends when the yaw is within 0.1° of the target; the facing is then recomputed
        // before SetLane and SetPlayerPathPositions, since both switch on it.
        if (Mathf.Abs(Transform.eulerAngles.y - mRotationTarget.eulerAngles.y) < 0.1f)
        {
            mPlayerSideDirectionType = PlayerDirection();
            mIsRotationChanging = false;
            SetLane();
            SetPlayerPathPositions();
        }
    }
    // set onside side lane X or Z
    private void SetLane()
    {
        Vector3 position = Transform.position;
        // X facings copy the turn end's x and Z facings copy its z, keeping the other coordinates;
        // this is the axis on which SetPlayerPathPositions then lays out the lanes.
        switch (mPlayerSideDirectionType)
        {
            case PlayerSideDirectionType.PosX:
                position = new Vector3(mRotationTarget.position.x, Transform.position.y,Transform.position.z);
                break;
            case PlayerSideDirectionType.PosZ:
                position = new Vector3(Transform.position.x, Transform.position.y,mRotationTarget.position.z);
                break;
            case PlayerSideDirectionType.NegX:
                position = new Vector3(mRotationTarget.position.x, Transform.position.y,Transform.position.z);
                break;
            case PlayerSideDirectionType.NegZ:
                position = new Vector3(Transform.position.x, Transform.position.y,mRotationTarget.position.z);
                break;
        }
        Transform.position = position;
        mIsStartLaneGet = false;
    }

    private void UpdatePlayerLane()
    {
        // Only the coordinate on the active axis moves, at mLaneChangeSpeed units per second;
        // going from 0 to -1 at 7.5 takes about 0.13 s.
        Transform.position = new Vector3(
            mDirectionX == 1 ? Mathf.MoveTowards(Transform.position.x, mPlayerTargetLane,
                Time.deltaTime * mLaneChangeSpeed) : Transform.position.x, Transform.position.y,
            mDirectionZ == 1 ? Mathf.MoveTowards(Transform.position.z, mPlayerTargetLane,
                Time.deltaTime * mLaneChangeSpeed) : Transform.position.z);
    }
    private void UpdataLane()
    {
        switch (mPlayerSideDirectionType)
        {
            case PlayerSideDirectionType.PosX:
                if (!mIsStartLaneGet)
                {
                    mPlayerStartLane = Transform.position.x;
                    mIsStartLaneGet = true;
                }
           
                Transform.position = new Vector3(Mathf.MoveTowards(Transform.position.x, mPlayerStartLane + Lanes[(int) mPlayerTargetLane], Time.deltaTime * mLaneChangeSpeed), Transform.position.y, Transform.position.z);

                if (Mathf.Abs(Transform.position.x - Lanes[PlayerProperties.CurrentLaneIndex]) <= 0.01f)
                {
                    mIsStartLaneGet = false;
                }
                break;
            case PlayerSideDirectionType.PosZ:
                if (!mIsStartLaneGet)
                {
                    mPlayerStartLane = Transform.position.z;
                    mIsStartLaneGet = true;
                }
                Transform.position = new Vector3(Transform.position.x, Transform.position.y, Mathf.MoveTowards(Transform.position.z, mPlayerStartLane - Lanes[(int)mPlayerTargetLane], Time.deltaTime * mLaneChangeSpeed));

                if (Mathf.Abs(Transform.position.z - Lanes[PlayerProperties.CurrentLaneIndex]) <= 0.01f)
                {

                }
                break;
            case PlayerSideDirectionType.NegX:
                if (!mIsStartLaneGet)
                {
                    mPlayerStartLane = Transform.position.x;
                    mIsStartLaneGet = true;
                }
           
                Transform.position = new Vector3(Mathf.MoveTowards(Transform.position.x, mPlayerStartLane - Lanes[(int) mPlayerTargetLane], Time.deltaTime * mLaneChangeSpeed), Transform.position.y, Transform.position.z);

                if (Mathf.Abs(Transform.position.x - Lanes[PlayerProperties.CurrentLaneIndex]) <= 0.01f)
                {

                }
                break;
            case PlayerSideDirectionType.NegZ:
                if (!mIsStartLaneGet)
                {
                    mPlayerStartLane = Transform.position.z;
                    mIsStartLaneGet = true;
                }
                Transform.position = new Vector3(Transform.position.x, Transform.position.y, Mathf.MoveTowards(Transform.position.z, mPlayerStartLane + Lanes[(int)mPlayerTargetLane], Time.deltaTime * mLaneChangeSpeed));

                if (Mathf.Abs(Transform.position.z - Lanes[PlayerProperties.CurrentLaneIndex]) <= 0.01f)
                {

                }
                break;
        }
    }
    /// <summary>
    /// Tags are tested in order and at most one branch runs. An Obstacle hit while immune or
    /// shielded matches none of the later tags, so nothing happens.
    /// </summary>
    public void OnTriggerEnter(Collider col)
    {
        //  OBSTACLE
        if (col.gameObject.tag == "Obstacle" && !PlayerProperties.IsImmune && !PlayerProperties.isHasShield)
        {
            Grandma grandma = col.GetComponent<Grandma>();
            if (grandma != null)
            {
                // The Grandma component is optional on an obstacle and is told to die before the
                // player's own hit is processed.
                grandma.Dead();
            }
            TriggerObstacle();
        }
        else if (col.gameObject.tag == "Dead")
        {
            // Kills the player whatever the immunity, shield or grown state.
            TriggerDead();  
        }
        //  FINISH
        else if (col.gameObject.tag == "Finish")
        {
            FallPlayer();
        } else if (col.gameObject.tag == "PathTrigger")
        {
            // Closing the entered collider stops the same trigger firing again; the path
            // controller is then told the player has left this path.
            PathProperty pathProperty = col.GetComponentInParent<PathProperty>();
            pathProperty.CloseColliders(col as BoxCollider);
            MainController.PathController.PlayerLeftThePath(pathProperty);
        }
        //  PATH SIDES
        else if (col.gameObject.tag == "PathLeft")
        {
            PathProperty pathProperty = col.GetComponentInParent<PathProperty>();
            pathProperty.CloseColliders(col as BoxCollider);
            
        } else if (col.gameObject.tag == "PathRight")
        {
            PathProperty pathProperty = col.GetComponentInParent<PathProperty>();
            pathProperty.CloseColliders(col as BoxCollider);
            
        } else if (col.gameObject.tag == "PathOnSide")
        {
            // The turn happens only if the swipe panel reports a swipe; otherwise the player
            // carries on past the side path.
            PathProperty pathProperty = col.GetComponentInParent<PathProperty>();
            pathProperty.CloseColliders(col as BoxCollider);

            if (GameManager.UIManager.HudPanel.SwipePanel.CheckSwipe())
            {
                ChangeRotationOnPath(col);
            }
            else
            {
            }

        }
            //  GOLD
            else if (col.gameObject.tag == "Gold")
        {
            // The explode effect plays after the gold has been counted.
            TriggerGold(col.gameObject.GetComponent<GoldInteraction>());
            Explode.StartExplode();
        }
        else if (col.gameObject.tag == "Fruit")
        {
            // A Fruit-tagged object without a FruitObject still plays the explode effect but
            // counts nothing.
            FruitObject fruitObject = col.GetComponent<FruitObject>();
            if (fruitObject != null)
            {
                FruitType fruitType = fruitObject.FruitType;
                TriggerFruits(fruitType);
                fruitObject.DisableObjectWhenPlayerCollected();
            }
            Explode.StartExplode();
        }
        else if (col.gameObject.tag == "Milk")
        {
            TriggerMilk();
            Explode.StartExplode();
        } else if (col.gameObject.tag == "SwipeTrigger")
        {
            GameManager.UIManager.HudPanel.SwipePanel.ShowPanel();
        } else if (col.gameObject.tag == "FlyNextGold" && PlayerProperties.IsFly)
        {
            MainController.PathController.FlyGoldController.NextGolds(col);
        }
    }

    private void TriggerFruits(FruitType fruitType)
    {
        GameManager.BoostManager.CollectedFruit(fruitType);
    }

    /// <summary>
    /// GrowUp runs before the flag is set because it returns early once IsGrowUp is true; a second
    /// milk while grown skips the pulse but still clears grow boosts and plays the sound.
    /// </summary>
    private void TriggerMilk()
    {
        GrowUp();
        PlayerProperties.IsGrowUp = true;
        
        MainController.PathController.PlatformObjectController.ClearGrowBoostInEnvironment();
        
        GameManager.SoundManager.PlayGrowingEffects(BlueMilkEffects.MilkGrowUp);
    }

    
    private void GrowUp()
    {
        if (PlayerProperties.IsGrowUp) return;
        // Each Append waits for the previous tween, so the scales play one after another.
        Sequence sequence = DOTween.Sequence();
        sequence.Append(PlayerGraphic.DOScale(mGrowUpScales[0], 0.1f));
        sequence.Append(PlayerGraphic.DOScale(mGrowUpScales[1], 0.1f));
        sequence.Append(PlayerGraphic.DOScale(mGrowUpScales[2], 0.1f));
        sequence.Append(PlayerGraphic.DOScale(mGrowUpScales[3], 0.1f));
        sequence.Append(PlayerGraphic.DOScale(mGrowUpScales[4], 0.1f));
        sequence.Append(PlayerGraphic.DOScale(mGrowUpScales[5], 0.1f));
    }
    private void GrowDown()
    {
        if (!PlayerProperties.IsGrowUp) return;
        GameManager.SoundManager.PlayGrowingEffects(BlueMilkEffects.MilkGrowDown);
        // IsGrowUp stays true until the 0.5 s shrink completes, so an obstacle hit during the
        // shrink calls GrowDown again instead of killing the player.
        PlayerGraphic.DOScale(mCharInitialScale, 0.5f).OnComplete(() => { PlayerProperties.IsGrowUp = false; });
    }

    /// <summary>
    /// Being grown absorbs one obstacle hit by shrinking.
    /// </summary>
    private void TriggerObstacle()
    {
        if (PlayerProperties.IsGrowUp)
        {
            GrowDown();
        }
        else if(!PlayerProperties.isHasShield)
        {
            TriggerDead();
        }
            
    }

    /// <summary>
    /// Sounds stop and MainController is notified before the Dead state is entered, and the
    /// position is reset last.
    /// </summary>
    private void TriggerDead()
    {
        GameManager.SoundManager.PlayPlayerInteractionSound(PlayerInteractionSounds.Hit);
        GameManager.SoundManager.StopBoostEffect();
        HitObstacle();
        PlayerStateMachine.ChangeState(PlayerState.Dead);
        SetPositionWhenDead();
    }

    public void TriggerGold(GoldInteraction gold)
    {
        gold.CollectGold(1);
        // The total passed on is read from GameData after the coin has been collected.
        MainController.CollectGold(GameManager.GameData.CoinCollected);
    }

    /// <summary>
    /// Turns happen only from the Left or Right lane, toward that side's end transform; in Middle,
    /// isTurning stays false and nothing changes.
    /// </summary>
    public void ChangeRotationOnPath(Collider col = null)
    {
        bool isTurning = false;
        PathSideProperty pathSideProperty = col.GetComponentInParent<PathSideProperty>();
        switch (PlayerProperties.CurrentLane)
        {
            // left path
            case PlayerLane.Left:
                PlayerProperties.PathRotationType = PathRotationType.Left;
                mRotationTarget = pathSideProperty.TweenLeftEnd;
                isTurning = true;
                MainController.PathController.TurnOnSidePath(PathSideType.Left);
                break;
            // 90 degree straight 
            case PlayerLane.Middle:
                break;
            // right path
            case PlayerLane.Right:
                PlayerProperties.PathRotationType = PathRotationType.Right;
                mRotationTarget = pathSideProperty.TweenRightEnd;
                isTurning = true;
                MainController.PathController.TurnOnSidePath(PathSideType.Right);
                break;
                
        }
        if (isTurning)
        {
            // The enum's integer value is added as degrees; PlayerDirection later wraps the
            // running total.
            PlayerProperties.PlayerRotationValue += (int) PlayerProperties.PathRotationType;
            mIsRotationChanging = true;
            
        }
    }
    // -90 0 90 180
    public PlayerSideDirectionType PlayerDirection()
    {
        // Wraps only once and stores the result back: -90 becomes 270 and 360 becomes 0. The cast
        // requires the enum's underlying values to equal these angles.
        if (PlayerProperties.PlayerRotationValue <0)
        {
            PlayerProperties.PlayerRotationValue += 360;
        }
        else if (PlayerProperties.PlayerRotationValue >=360)
        {
            PlayerProperties.PlayerRotationValue -= 360;
        }
        return (PlayerSideDirectionType)PlayerProperties.PlayerRotationValue;
    }

    public Vector3 PlayerRotation()
    {
        return new Vector3(0,PlayerProperties.PlayerRotationValue, 0);
    }

    public void PlayerTurnOneSideSetTruePosition(Vector3? endVector3)
    {
        var direction = PlayerDirection();
        // endVector3 must have a value, because Nullable.Value throws when it is empty.
        if (direction == PlayerSideDirectionType.PosX || direction == PlayerSideDirectionType.NegX)
        {
            transform.position = new Vector3(endVector3.Value.x, transform.position.y, transform.position.z);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, endVector3.Value.z);
        }
        
    }

    public string GetPlayerDistance()
    {
        return PlayerProperties.Distance.ToString();
    }

    /// <summary>
    /// Boosts, lanes, scale and the path controller are reset first, and then PlayerProperties is
    /// rebuilt. IsImmune is set after the rebuild because InitializeProperties clears it, and
    /// DisableBuffOnStart lifts it 0.1 s later.
    /// </summary>
    public void RestartGame()
    {
        GameManager.BoostManager.ClearFruits();
        BoostStateMachine.StopBoost();
        PlayerPathPositions = new Vector3(-1, 0, 1.0f);
        PlayerGraphic.localScale = mCharInitialScale;
        MainController.PathController.RestartGame();
        ResetDirectionsForChangeLane();
        GameManager.UIManager.HudPanel.SwipePanel.HidePanel();
        float distance = PlayerProperties.Distance;
        InitializeProperties();
        transform.position = PlayerProperties.StartPosition;
        transform.localScale              = Vector3.one;
        transform.eulerAngles = Vector3.zero;
        mIsRotationChanging               = false;
        mPlayerSideDirectionType                = PlayerSideDirectionType.PosX;
        // ChangeState is called after the rebuild, so it reads the fresh IsStartingFly.
        PlayerStateMachine.ChangeState(PlayerState.PrepareRun);
        ResetSpeed();
        PlayerProperties.IsImmune = true;
        Invoke("DisableBuffOnStart",0.1f);
        mPlayerTargetLane = 0;
    }

    private void DisableBuffOnStart()
    {
        PlayerProperties.IsImmune = false;   
    }
    private void ResetDirectionsForChangeLane()
    {
        // Restores the starting layout: lanes along X with the target on the middle coordinate 0.
        mDirectionX                = 1;
        mDirectionZ                = 0;
        mPlayerTargetLane = 0;
    }
    
    public void ResetSpeed()
    {
        PlayerProperties.CurrentRunSpeed = PlayerProperties.MinimumRunSpeed;
        Animator.speed                   = 1;
    }

    public void StopPlayerOnPause()
    {
        // Stop and Start must be paired, because calling Stop twice would save the already zeroed
        // speeds.
        mCurrentSpeed                    = PlayerProperties.CurrentRunSpeed;
        PlayerProperties.CurrentRunSpeed = 0f;
        mAnimationSpeed                  = Animator.speed;
        Animator.speed                   = 0;
    }

    public void StartPlayerOnPause()
    {
        Animator.speed                   = mAnimationSpeed;
        PlayerProperties.CurrentRunSpeed = mCurrentSpeed;
    }

    public void SetPlayerPathPositions()
    {
        var leftLane = 0f;
        var middleLane = 0f;
        var rightLane = 0f;
        // Lanes are 1 unit apart and laid out from the current position. Because turns start only
        // from Left or Right, the current lane is one of those two: Left anchors the left lane
        // here, and otherwise the position is taken as the right lane. With PosX and Left at x = 5
        // the lanes are (5, 6, 7), while with PosZ and Left at z = 5 they are (5, 4, 3), so the
        // sign flips with facing.
        switch (mPlayerSideDirectionType)
        {
            case PlayerSideDirectionType.PosX :
                if (PlayerProperties.CurrentLane == PlayerLane.Left)
                {
                    leftLane = transform.position.x;
                    middleLane = transform.position.x + 1f;
                    rightLane = transform.position.x + 2f;
                }
                else
                {
                leftLane = transform.position.x - 2f;
                middleLane = transform.position.x - 1f;
                rightLane = transform.position.x;
                }
                mDirectionX = 1;
                mDirectionZ = 0;
                break;
            case PlayerSideDirectionType.PosZ :
                if (PlayerProperties.CurrentLane == PlayerLane.Left)
                {
                    leftLane = transform.position.z;
                    middleLane = transform.position.z - 1f;
                    rightLane = transform.position.z - 2f;
                }
                else
                {
                    leftLane = transform.position.z + 2f;
                    middleLane = transform.position.z + 1f;
                    rightLane = transform.position.z;
                }
                mDirectionX = 0;
                mDirectionZ = 1;
                break;
            case PlayerSideDirectionType.NegX :
                if (PlayerProperties.CurrentLane == PlayerLane.Left)
                {
                    leftLane = transform.position.x;
                    middleLane = transform.position.x - 1f;
                    rightLane = transform.position.x - 2f;
                }
                else
                {
                    leftLane = transform.position.x + 2f;
                    middleLane = transform.position.x + 1f;
                    rightLane = transform.position.x;
                }
                mDirectionX = 1;
                mDirectionZ = 0;
                break;
            case PlayerSideDirectionType.NegZ :
                if (PlayerProperties.CurrentLane == PlayerLane.Left)
                {
                    leftLane = transform.position.z;
                    middleLane = transform.position.z + 1f;
                    rightLane = transform.position.z + 2f;
                }
                else
                {
                    leftLane = transform.position.z - 2f;
                    middleLane = transform.position.z - 1f;
                    rightLane = transform.position.z;
                }
                mDirectionX = 0;
                mDirectionZ = 1;
                break;
        }
        PlayerPathPositions = new Vector3(leftLane, middleLane, rightLane);
        // The lane is unchanged, so this only refreshes the target coordinate to the new layout.
        ChangeLaneState(PlayerProperties.CurrentLane);
    }

    public void ChangeLaneState(PlayerLane toLane)
    {
        // Steps one value toward toLane using the enum's ordering, so Left to Right ends at Middle
        // after one call.
        if (PlayerProperties.CurrentLane != toLane)
        {
            if (PlayerProperties.CurrentLane > toLane)
            {
                PlayerProperties.CurrentLane--;
            }
            else
            {
                PlayerProperties.CurrentLane++;
            }
        }
        switch (PlayerProperties.CurrentLane)
        {
            case PlayerLane.Left :
                mPlayerTargetLane = PlayerPathPositions.x;
                break;
            case PlayerLane.Middle :
                mPlayerTargetLane = PlayerPathPositions.y;
                break;
            case PlayerLane.Right :
                mPlayerTargetLane = PlayerPathPositions.z;
                break;
        }
        PlayerProperties.IsLaneChanging = true;
        mPlayerSideDirectionType              = PlayerDirection();
    }

    /// <summary>
    /// The rings get the shield material first, and then the effect and jetpack start hidden.
    /// </summary>
    private void InitializeBoostEffect()
    {
        ActivateMagnetEffect(ShieldMaterial);
        MagnetEffect.SetActive(false);
        Jetpack.SetActive(false);
    }

    public void ActivateMagnetEffect(Material material)
    {
        for (int i = 0; i < MagnetRings.Length; i++)
        {
            // Setting sharedMaterial changes the material asset the renderer uses rather than
            // creating a per-renderer copy.
            MagnetRings[i].sharedMaterial = material;
        }
        MagnetEffect.SetActive(true);
        
    }

    public void DeactivateMagnetEffect()
    {
        MagnetEffect.SetActive(false);
    }
}
