using UnityEngine;

/// Minigames are meant to be each inside of one scene. Possibly two --- one for pregame and one for postgame.
public class MinigameController<T,M> : GameSceneController<M> where T : class where M : SceneModel
{
    public static T instance;
    public bool isPaused;
    public GameObject pauseMenu;
    public const string kOnPause = "OnPause";
    protected float savedTimeScale;
    
    public void OnTogglePauseMenu()
    {
        isPaused = !isPaused;
        if (isPaused)
        {
            // The time scale in use is saved and restored, not forced back to 1.
            savedTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = savedTimeScale;
        }
        // Listeners are told the new pause state after the time scale has changed.
        Broadcast(kOnPause, isPaused);
        if (pauseMenu != null)
        {
            pauseMenu.SetActive(isPaused);
        }
    }

    public override void Awake() {
        base.Awake();
        instance = this as T;
    }

    public virtual void OnDisable() {
        instance = null;
    }
}
