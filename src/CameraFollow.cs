/// <summary>
/// The camera rig. It follows the player by being parented to the player's transform
/// (GameManager.SetCharacterSprite), so it has no per-frame work of its own.
/// </summary>
public class CameraFollow : BrateNixBehaviour
{
}
