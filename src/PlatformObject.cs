
/// <summary>
/// Base for pooled platform items. DisableObject marks the item Disabled and parks it at y -500
/// while keeping x and z. ActiveObject re-enables the GameObject if needed, marks it Activated and
/// stores the supplied pool index. SetCollider is only a flag toggled by the collider methods.
/// </summary>
public class PlatformObject : BrateNixBehaviour
{

    public ObjectStatus ObjectStatus;

    public int Index { get; set; }
    public bool SetCollider { get; set; }

    public virtual void DisableObject()
    {
        ObjectStatus = ObjectStatus.Disabled;
        transform.position = new UnityEngine.Vector3(transform.position.x, -500f, transform.position.z);
    }
    
    public virtual void ActiveObject(int index)
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        ObjectStatus = ObjectStatus.Activated;
        Index = index;
    }

    public virtual void OpenCollider()
    {
        if (SetCollider)
        {
            SetCollider = false;
        }

    }

    public virtual void CloseCollider()
    {
        SetCollider = true;
    }
    
}
