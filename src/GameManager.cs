/*
 * Singleton that the success and fail triggers call. Success plays the face's victory animation,
 * toggles pause, hides the middle panel, unlocks the next level in PlayerPrefs and shows the
 * level's end text. Fail toggles pause and restarts the level.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
   public static GameManager _instance;

    public LevelManager levelManager;

    public UIManager uIManager;

    public SayScripts endWord;

    private PlayerFace playerFace;

    /// <summary>
    /// Keeps the first instance as the shared one; any later copy destroys its own GameObject.
    /// </summary>
    private void Awake()
    {
        if(_instance == null)
        {
            _instance = this;
        }
        else if(_instance != this)
        {
            Destroy(this.gameObject);
        }
    }
    // Start is called before the first frame update
    private void Start()
    {
        playerFace = FindObjectOfType<PlayerFace>();
    }

    public void Success()
    {
        Debug.Log("success");

        playerFace.Vectory();
        uIManager.ClickOnce();
        uIManager.MidInterface(false);

        // MaxLevel advances only when the level just won equals the stored maximum. For example,
        // with MaxLevel 3, winning level 3 stores 4, while winning level 1 leaves it at 3.
        if (PlayerPrefs.HasKey("MaxLevel"))
        {
            if (PlayerPrefs.GetInt("MaxLevel") == levelManager.levelNow)
            {
                PlayerPrefs.SetInt("MaxLevel", levelManager.levelNow + 1);
                levelManager.maxlevel = PlayerPrefs.GetInt("MaxLevel");
            }
        }
        else
        {
            PlayerPrefs.SetInt("MaxLevel", levelManager.levelNow + 1);
            levelManager.maxlevel = PlayerPrefs.GetInt("MaxLevel");
        }

        // Level 9 never shows the next button, matching LevelManager.ButtonIsShow.
        if (levelManager.levelNow != 9)
        {
            levelManager.nextLevelButton.SetActive(true);
        }

        levelManager.levelText.text = endWord.say[levelManager.levelNow];
    }

    public void Fail()
    {
        Debug.Log("Fail");
        uIManager.ClickOnce();
        uIManager.Restart();
    }
}
