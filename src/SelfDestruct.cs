using UnityEngine;

/// <summary>
/// Destroys its GameObject once life runs out. It only counts down while enabled.
/// </summary>
public class SelfDestruct : MonoBehaviour 
{
    public float life = 1f;
    
    // Update is called once per frame
    void Update () 
    {
        life -= Time.deltaTime;
        // Destroy is deferred to the end of the frame.
        if (life<=0f) Object.Destroy(this.gameObject);
    }
}
