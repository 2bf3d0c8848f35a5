/*
 * Offers itself to LoadingPopupManager on Awake and destroys its own object when refused.
 */
using UnityEngine;

public class LoadingPopupController : MonoBehaviour
{
    public virtual void Awake()
    {
        if(!LoadingPopupManager.RegisterLoadingPopupController(this))
        {
			Destroy(gameObject);
        }
    }

    public virtual void Destroy()
    {
        GameObject.Destroy(this.gameObject);
    }
}
