/// <summary>
/// The curved-world look of the camera. It is a renderer effect, so nothing is called on it after
/// Initialize.
/// </summary>
public class CameraCurveEffect : BrateNixBehaviour
{
}
