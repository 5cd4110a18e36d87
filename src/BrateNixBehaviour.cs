using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the game's components. Initialize keeps the GameManager and MainController, and the
/// component properties return that component of the same GameObject.
/// </summary>
public class BrateNixBehaviour : MonoBehaviour
{
    #region Private Properties
    private Animator mAnimator;
    private MeshRenderer mMeshRenderer;
    private CanvasGroup mCanvasGroup;
    private Image mImage;
    private RectTransform mRectTransform;
    #endregion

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
    /// The Animator of this GameObject, looked up on first use.
    /// </summary>
    public Animator Animator
    {
        get
        {
            if (mAnimator == null)
                mAnimator = GetComponent<Animator>();
            return mAnimator;
        }
    }

    /// <summary>
    /// The MeshRenderer of this GameObject, looked up on first use.
    /// </summary>
    public MeshRenderer MeshRenderer
    {
        get
        {
            if (mMeshRenderer == null)
                mMeshRenderer = GetComponent<MeshRenderer>();
            return mMeshRenderer;
        }
    }

    /// <summary>
    /// The CanvasGroup of this GameObject, looked up on first use.
    /// </summary>
    public CanvasGroup CanvasGroup
    {
        get
        {
            if (mCanvasGroup == null)
                mCanvasGroup = GetComponent<CanvasGroup>();
            return mCanvasGroup;
        }
    }

    /// <summary>
    /// The Image of this GameObject, looked up on first use.
    /// </summary>
    public Image Image
    {
        get
        {
            if (mImage == null)
                mImage = GetComponent<Image>();
            return mImage;
        }
    }

    /// <summary>
    /// The RectTransform of this GameObject, looked up on first use.
    /// </summary>
    public RectTransform RectTransform
    {
        get
        {
            if (mRectTransform == null)
                mRectTransform = GetComponent<RectTransform>();
            return mRectTransform;
        }
    }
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
