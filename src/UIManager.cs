/*
 * Manages the pause state. Pause stops time and shows the stop panel, Resume restarts time and
 * hides it, and ClickOnce toggles between them. The game starts paused. Restart reloads the
 * current level through LevelManager, then toggles pause once.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public GameObject stopInterface;

    public LevelManager levelManager;

    [HideInInspector]
    public GameObject mid;

    public bool isPause = true;

    private void Start()
    {
        Pause();
    }
    private void Pause()
    {
        Time.timeScale = 0;
        stopInterface.SetActive(true);
        isPause = true;
    }

    private void Resume()
    {
        Time.timeScale = 1;
        stopInterface.SetActive(false);
        isPause = false;
    }

    public void ClickOnce()
    {
        if (isPause)
        {
            Resume();
        }
        else
        {
            Pause();
        }
    }

    public void Restart()
    {
        levelManager.ChangeLevels(levelManager.levelNow);
        // Fail calls ClickOnce just before this, so this second toggle undoes that one.
        ClickOnce();
    }

    public void  Exit()
    {
        Application.Quit();
    }

    public void MidInterface(bool isopen)
    {
        mid.SetActive(isopen);
    }
}
