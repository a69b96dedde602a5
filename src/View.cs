using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of the screens. A view registers itself in binder under its exact type on Awake, so that
/// states can inject it, and fills its own [Inject] fields on Start, before the subclasses' Start
/// bodies run. Showing a view activates its GameObject and hiding it deactivates it. A view counts
/// as visible only once SetVisible(true) has shown it, so a view that is active in its scene but
/// never shown (such as the inventory at the start of a level) is not visible. A view that is not
/// visible is not interactable.
/// </summary>
public class View : MonoBehaviour, IView, INode
{
    public static Binder binder = new Binder();

    /// <summary>
    /// Raised by SetVisible with the new visibility.
    /// </summary>
    public UnityEvent<bool> onSetVisible = new UnityEvent<bool>();

    protected INode _parent;

    private bool _isRegistered;
    private bool _isVisible;
    private bool _isInteractable = true;

    public bool IsVisible => _isVisible;

    public bool IsInteractable => _isInteractable && _isVisible;

    protected virtual void Awake()
    {
        Register();
    }

    protected virtual void Start()
    {
        binder.InjectAll(this);
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    /// <summary>
    /// A view that was not unregistered before being destroyed leaves the binder here.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (_isRegistered)
        {
            Unregister();
        }
    }

    public void Register()
    {
        binder.RegisterUnique(this);
        _isRegistered = true;
    }

    public void Unregister()
    {
        binder.UnregisterUnique(this);
        _isRegistered = false;
    }

    /// <summary>
    /// Showing activates the view before OnSetVisible and makes it interactable last; hiding makes
    /// it non-interactable first and deactivates it last.
    /// </summary>
    public void SetVisible(bool visible)
    {
        _isVisible = visible;

        if (visible)
        {
            gameObject.SetActive(true);
            OnSetVisible(true);
            onSetVisible.Invoke(true);
            SetInteractable(true);
        }
        else
        {
            SetInteractable(false);
            OnSetVisible(false);
            onSetVisible.Invoke(false);
            gameObject.SetActive(false);
        }
    }

    public void SetInteractable(bool interactable)
    {
        _isInteractable = interactable;
        OnSetInteractable(interactable);
    }

    protected virtual void OnSetVisible(bool visible)
    {
    }

    protected virtual void OnSetInteractable(bool interactable)
    {
    }

    // ---------------------------------------------------------------------------
    // INode
    // ---------------------------------------------------------------------------
    public void SetParent(INode parent)
    {
        _parent = parent;
    }

    public void AddChild(INode child)
    {
        child.SetParent(this);
    }

    public void Enable()
    {
        SetVisible(true);
    }

    public void Disable()
    {
        SetVisible(false);
    }

    public virtual void ChildFinished(INode child)
    {
    }

    public void Focus(bool hasFocus)
    {
        SetInteractable(hasFocus);
    }
}
