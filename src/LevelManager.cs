/*
 * Switches levels. Each level is a child of edges, and the flag and player start positions come
 * from two FlagPos assets indexed by level. ChangeLevels resets the player and flag, shows the
 * level text and middle panel, clears placed walls, saves the level and raises OnLevelChange.
 * NextLevel and LastLevel step within 0 to maxlevel, and ButtonIsShow then updates the navigation
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public event System.Action OnLevelChange;

    public FlagPos flagpos;

    public GameObject edges;

    public int levelNow;

    public GameObject flag;

    public UIManager uIManager;

    public int maxlevel;

    public SayScripts levelWords;

    public Text levelText;

    public FlagPos playePos;

    public GameObject player;

    public Transform walls;

    public GameObject nextLevelButton;

    public GameObject lastLevelButton;

    private void Start()
    {
        if (PlayerPrefs.HasKey("LevelNow"))
        {
            levelNow = PlayerPrefs.GetInt("LevelNow");
        }

        ChangeLevels(levelNow);

        if (PlayerPrefs.HasKey("MaxLevel"))
        {
            maxlevel = PlayerPrefs.GetInt("MaxLevel");
        }

        ButtonIsShow();
        Debug.Log("当前关卡："+ levelNow+"已过关卡"+maxlevel);
    }
    public void ChangeLevels(int level)
    {
        Debug.Log("现在是第"+level+"关");

        // Hides the old level before levelNow is overwritten. When called from Start, both indices
        // match and the next line shows that child again.
        edges.transform.GetChild(levelNow).gameObject.SetActive(false);
        edges.transform.GetChild(level).gameObject.SetActive(true);

        player.transform.localEulerAngles = Vector3.zero;
        player.GetComponent<Rigidbody2D>().Sleep();

        flag.transform.position = flagpos.flagPos[level];
        flag.transform.GetChild(0).gameObject.SetActive(true);

        // From level 8 on, the flag's collider is not enabled here.
        if (level < 8)
        {
            flag.GetComponent<BoxCollider2D>().enabled = true;
        }

        player.transform.position = playePos.flagPos[level];

        levelText.text = levelWords.say[level];

        uIManager.MidInterface(true);

        // Placed Ground pieces are parented under walls, so this clears the previous attempt.
        foreach (Transform item in walls)
        {
            Destroy(item.gameObject);
        }

        levelNow = level;
        PlayerPrefs.SetInt("LevelNow", level);

        // Raised after levelNow is updated, so listeners read the new level.
        OnLevelChange?.Invoke();
    }

    public void NextLevel()
    {
        if (levelNow < maxlevel)
        {
            ChangeLevels(levelNow + 1);
        }

        ButtonIsShow();
    }

    public void LastLevel()
    {
        if (levelNow >= 1)
        {
            ChangeLevels(levelNow - 1);
        }

        ButtonIsShow();
    }

    private void ButtonIsShow()
    {
        // Next is hidden at level 9 or at the highest unlocked level; previous is hidden only at
        // level 0.
        if(levelNow == 9 || levelNow == maxlevel)
        {
            nextLevelButton.SetActive(false);
        }
        else
        {
            nextLevelButton.SetActive(true);
        }

        if(levelNow == 0)
        {
            lastLevelButton.SetActive(false);
        }
        else
        {
            lastLevelButton.SetActive(true);
        }
    }

    /// <summary>
    /// Editor menu action that wipes saved progress, including LevelNow and MaxLevel.
    /// </summary>
    [ContextMenu("Delete")]
    public void Delete()
    {
        PlayerPrefs.DeleteAll();
    }
}
