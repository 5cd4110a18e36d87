/// <summary>
/// Player states, in the order PlayerStateMachine adds them, since a value indexes its list.
/// </summary>
public enum PlayerState
{
    Idle, PrepareRun, Run, JumpStart, JumpEnd, SlideStart, SlideEnd, Dead, LeftLane, RightLane, FlyStart, Flying, FlyEnd
}

/// <summary>
/// The way the player faces, cast from PlayerProperties.PlayerRotationValue in degrees.
/// </summary>
public enum PlayerSideDirectionType
{
    PosX = 0,
    PosZ = 90,
    NegX = 180,
    NegZ = 270
}

/// <summary>
/// A turn, in degrees added to the rotations.
/// </summary>
public enum PathRotationType
{
    Left = -90,
    Right = 90
}

/// <summary>
/// A side of a side road. It indexes PathSideProperty.EndPositions.
/// </summary>
public enum PathSideType
{
    Left = 0,
    Right = 1
}

/// <summary>
/// The kind of a road piece. PathController.ChooseOne casts 0 and 2 to it.
/// </summary>
public enum PathPropertyType
{
    MainRoad = 0,
    SideRoad = 2,
    InitialRoad = 3
}

/// <summary>
/// Lanes from left to right. Left and Right must keep the names of SwipeDirection's members.
/// </summary>
public enum PlayerLane
{
    Left, Middle, Right
}

public enum SwipeDirection
{
    Left, Right, Up, Down
}

/// <summary>
/// Disabled is the default, so pooled objects start out free.
/// </summary>
public enum ObjectStatus
{
    Disabled, Activated
}

/// <summary>
/// Initial marks the group of the first road piece.
/// </summary>
public enum Difficulty
{
    Easy, Medium, Hard, Expert, Initial
}

/// <summary>
/// Indexes SoundManager.MusiAudioClips.
/// </summary>
public enum Music
{
    MainMenu, InGame
}

/// <summary>
/// Indexes SoundManager.CollectAudioClips.
/// </summary>
public enum CollectSounds
{
    Star
}

/// <summary>
/// Indexes SoundManager.BlueMilkAudioClips.
/// </summary>
public enum BlueMilkEffects
{
    MilkGrowUp, MilkGrowDown
}

/// <summary>
/// Indexes SoundManager.PlayerInteractionClips.
/// </summary>
public enum PlayerInteractionSounds
{
    Jump, Slide, Hit
}

/// <summary>
/// What a PointProperty holds.
/// </summary>
public enum IncludeObjectType
{
    Milk, Gold, Obstacle, Boost
}

public enum EnviromentType
{
    Main, Corner, Opposite
}

public enum FadeType
{
    FadeIn, FadeOut
}

/// <summary>
/// The selected character. It indexes MainController.PlayerDatas.
/// </summary>
public enum Character
{
    First, Second
}

/// <summary>
/// Types PathTwoWaysProperty.PathTwoWaysType. Nothing reads a value of it.
/// </summary>
public enum PathTwoWaysType
{
}

/// <summary>
/// Types the lane parameter of PathArray.SetFirstPointObstacle. Nothing reads a value of it.
/// </summary>
public enum ObjectLane
{
}
