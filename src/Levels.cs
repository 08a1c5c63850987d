/*
 * Drives one level button in the level-select menu, named by its 1-based level number. Start picks
 * the setup that matches the manager's layout flag: it unlocks the button, marks the current level
 * and shows earned stars. Play records the chosen level and opens the loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Levels : MonoBehaviour
{
    public bool Unlock;
    public Button btn;
    public Text LevelNo;
    public GameObject[] Stars;
    public GameObject CurrentLevel;
    public GameObject LockIcon;


    // Start is called before the first frame update
    void Start()
    {
        // Restores normal game speed in case an earlier scene changed it.
        Time.timeScale = 1;
        if(LevelManger.ins.zigzag)
         InitializeLevel();
        if (LevelManger.ins.icons)
        InitializeIcons();
    }

    public void InitializeIcons()
    {
        LevelNo.text = "" + gameObject.name;

        int number = int.Parse(gameObject.name);
        btn.image.sprite = LevelManger.ins.icon[number-1];
      
        int points = LevelManger.ins.Stars[number - 1];
        Unlock = LevelManger.ins.Levels[number - 1];
        if (Unlock)
        {
            LockIcon.SetActive(false);
            btn.interactable = true;
            LevelNo.gameObject.SetActive(true);
        }

        // The current level shows its marker instead of stars. Other levels light one star object
        // per saved point, so 2 points lights Stars[0] and Stars[1].
        if (LevelManger.ins.currentLevel == number)
        {
            CurrentLevel.SetActive(true);
        }
        if (LevelManger.ins.currentLevel != number)
        {
            for (int i = 0; i < points; i++)
            {
                Stars[i].SetActive(true); // star activiy
            }
        }
    }

    public void Play()
    {
        int number = int.Parse(gameObject.name);
        // CurrentLevel tells the level scene which level to load, and Complete tells
        // LevelCompleted which level to credit; both get the same number here.
        PlayerPrefs.SetInt("CurrentLevel", number);
        PlayerPrefs.SetInt("Complete", number);
        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// Same steps as InitializeIcons, without setting the button sprite.
    /// </summary>
    public void InitializeLevel()
    {
        LevelNo.text = "" + gameObject.name;

        int number = int.Parse(gameObject.name);
        int points = LevelManger.ins.Stars[number - 1];
        Unlock = LevelManger.ins.Levels[number - 1];
        if (Unlock)
        {
            LockIcon.SetActive(false);
            btn.interactable = true;
            LevelNo.gameObject.SetActive(true);
        }

        if (LevelManger.ins.currentLevel == number)
        {
            CurrentLevel.SetActive(true);
        }
        if (LevelManger.ins.currentLevel != number)
        {
            for (int i = 0; i < points; i++)
            {
                Stars[i].SetActive(true); // star activiy
            }
        }


    }

   
}
