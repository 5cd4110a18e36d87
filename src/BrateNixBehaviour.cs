using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the game's components. Initialize keeps the GameManager and MainController, and the
/// component properties return that component of the same GameObject.
/// </summary>
public class BrateNixBehaviour : MonoBehaviour
{
    #region Custom Properties
    public GameManager GameManager { get; private set; }

    public MainController MainController { get; private set; }
    #endregion

    #region Components
    /// <summary>
    /// The Transform of this GameObject.
    /// </summary>
    public Transform Transform { get { return transform; } }

    /// <summary>
    /// The Animator of this GameObject.
    /// </summary>
    public Animator Animator { get { return GetComponent<Animator>(); } }

    /// <summary>
    /// The MeshRenderer of this GameObject.
    /// </summary>
    public MeshRenderer MeshRenderer { get { return GetComponent<MeshRenderer>(); } }

    /// <summary>
    /// The CanvasGroup of this GameObject.
    /// </summary>
    public CanvasGroup CanvasGroup { get { return GetComponent<CanvasGroup>(); } }

    /// <summary>
    /// The Image of this GameObject.
    /// </summary>
    public Image Image { get { return GetComponent<Image>(); } }

    /// <summary>
    /// The RectTransform of this GameObject.
    /// </summary>
    public RectTransform RectTransform { get { return GetComponent<RectTransform>(); } }
    #endregion

    #region Public Methods
    /// <summary>
    /// Keeps both managers. Overrides call this first and read GameManager and MainController
    /// after it.
    /// </summary>
    public virtual void Initialize(GameManager gameManager, MainController mainController)
    {
        GameManager = gameManager;
        MainController = mainController;
    }
    #endregion
}
