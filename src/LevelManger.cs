/*
 * Keeps one persistent manager for level progress: stars per level, unlocked flags and a high
 * score, saved with BinaryFormatter under Application.persistentDataPath. Awake keeps a single
 * instance, spawns one menu icon per level, then loads or creates the save and derives
 * currentLevel. The icon scripts read Stars, Levels and currentLevel in their own Start, which
 * runs after this Awake. Completing a level updates the arrays, saves through a temporary file and
 * reloads the active scene so the menu is rebuilt.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManger : MonoBehaviour
{
    public static LevelManger ins;
    LevelData data;
    public int TotalLevels;
    public Transform parentFirst,parentSecond;
    public GameObject IconPrefab;

    //Vars
    [HideInInspector]
    public int[] Stars;
    [HideInInspector]
    public int highScore;
    [HideInInspector]
    public bool[] Levels;
    [HideInInspector]
    public bool IsGameStartedFirstTime;
    [HideInInspector]
    public int currentLevel;
    [HideInInspector]
    public int currentHighScore;
    int _levelComplete;
    /// <summary>
    /// Choose the layout: zigzag splits the icons across two rows, and icons puts them all in one
    /// row with a sprite per level.
    /// </summary>
    public bool zigzag, icons;
    public Sprite[] icon;
    /// <summary>
    /// Appended to persistentDataPath with no separator added between them.
    /// </summary>
    public string fileName;
    public Vector3 iconSize;


    // Start is called before the first frame update
    void Awake()
    {
        MakeSingleton();
        // Icons are spawned before progress loads, but their Start, which reads the progress, runs
        // later.
        if(zigzag)
            InitializeLevel();
        if(icons)
            InitializeIcon();
        InitializVariables();
    }


    void MakeSingleton()
    {
        if (ins != null)
        {
            // A copy created when its scene loads again removes its own object, so the instance
            // kept across scene loads stays in charge.
            Destroy(gameObject);
        }
        else
        {
            ins = this;
            DontDestroyOnLoad(gameObject);
        }
    }


    void Start()
    {
        
    }


    public void InitializeLevel()
    {
        // Odd numbers go to parentFirst and even numbers to parentSecond, so with 5 levels, 1, 3
        // and 5 form the first row and 2 and 4 the second. Each object is named with its number,
        // which the icon script parses back.
        for (int i = 1; i <= TotalLevels; i++)
        {
            if (i % 2 == 0)
            {
                //Spawn level on second row.
                GameObject go=Instantiate(IconPrefab);
                go.transform.SetParent(parentSecond);
                go.transform.localScale = iconSize;
                go.name = "" + i;
            }
            else
            {
                //Spawn level on first row.
                GameObject go1 = Instantiate(IconPrefab);
                go1.transform.SetParent(parentFirst);
                go1.transform.localScale = iconSize;
                go1.name = "" + i;
            }

        }

    }
    public void InitializeIcon()
    {
        for (int i = 1; i <= TotalLevels; i++)
        {
                GameObject go = Instantiate(IconPrefab);
                go.transform.SetParent(parentFirst);
                go.transform.localScale = iconSize;
                go.name = "" + i;

        }

    }

    public void InitializVariables()
    {
        // Fills data from disk; if no readable save exists, data stays null and the game counts as
        // started for the first time.
        Load();
        //Initialize Vars
        if (data != null)
        {
            IsGameStartedFirstTime = data.getIsGameStartedFirstTime();

        }
        else {
            IsGameStartedFirstTime = true;
        }
        // A first run builds fresh progress with only level 1 unlocked, writes it, and reloads it
        // so that data holds what the file holds.
        if (IsGameStartedFirstTime)
        {
            Stars = new int[TotalLevels];
            for (int i = 1; i < Levels.Length; i++)
            {
                Stars[i] = 0;
            }
            highScore = 0;
            IsGameStartedFirstTime = false;
            Levels = new bool[TotalLevels];
            Levels[0] = true;
            for (int i = 1; i < Levels.Length; i++)
            {
                Levels[i] = false;
            }

            data = new LevelData();
            data.setStars(Stars);
            data.setHighScore(highScore);
            data.setLevels(Levels);
            data.setIsGameStartedFirstTime(IsGameStartedFirstTime);
            Save();
            Load();

        }
        else
        {
            // An existing save replaces the arrays outright, so their lengths come from the file
            // and not from TotalLevels.
            Stars = data.getStars();
            highScore = data.getHighScore();
            Levels = data.getLevels();
            IsGameStartedFirstTime = data.getIsGameStartedFirstTime();
        }

        // currentLevel ends as one past the last unlocked index, so Levels [true, true, false]
        // gives 2, the 1-based number of the newest unlocked level.
        for (int i = 0; i < Levels.Length; i++)
        {
            if (Levels[i])
            {
                currentLevel = i;
                currentLevel++;
            }
        }
    }



    /// <summary>
    /// Writes a file beside the save first, so a failed write leaves the previous save whole.
    /// </summary>
    public void Save()
    {
        FileStream file = null;
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            string path = Application.persistentDataPath + fileName;
            file = File.Create(path + ".tmp");
            // Fields are copied into data only when it exists, so the file written matches the
            // manager's current arrays.
            if (data != null)
            {
                data.setStars(Stars);
                data.setHighScore(highScore);
                data.setLevels(Levels);
                data.setIsGameStartedFirstTime(IsGameStartedFirstTime);

                bf.Serialize(file, data);
                // The stream closes before the old save is deleted and the temporary file is moved
                // into its name.
                file.Close();
                File.Delete(path);
                File.Move(path + ".tmp", path);
            }
        }
        catch (Exception e)
        {
            // A failure is reported, and progress for this session is not written.
            print(e);
            return;
        }
        finally
        {
            if (file != null) file.Close();
        }
    }

    public void Load()
    {
        FileStream file = null;
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder rejects any type except the save class and its int and bool arrays. A
            // rejected or damaged file throws, and the exception is caught below.
            bf.Binder = new LevelDataBinder();
            file = File.Open(Application.persistentDataPath + fileName, FileMode.Open);
            data = (LevelData)bf.Deserialize(file);
        }
        catch (Exception e)
        {
            // A missing or unreadable file leaves data as it was before the call.
            return;
        }
        finally
        {
            if (file != null) file.Close();
        }
    }




    public void MainMenu()
    {
        Application.LoadLevel("MainMenu");
    }
    /// <summary>
    /// Rebuilds fresh progress like a first run but leaves IsGameStartedFirstTime true, then saves
    /// and reloads the scene so the icons redraw.
    /// </summary>
    public void Reset()
    {
        Stars = new int[TotalLevels];
        for (int i = 0; i < TotalLevels; i++)
        {
            Stars[i] = 0;
        }
        highScore = 0;
        IsGameStartedFirstTime = true;
        Levels = new bool[TotalLevels];
        Levels[0] = true;
        for (int i = 1; i < Levels.Length; i++)
        {
            Levels[i] = false;
        }

        data = new LevelData();
        data.setStars(Stars);
        data.setHighScore(highScore);
        data.setLevels(Levels);
        data.setIsGameStartedFirstTime(IsGameStartedFirstTime);

        // After a reset only Levels[0] is set, so currentLevel becomes 1.
        for (int i = 0; i < Levels.Length; i++)
        {
            if (Levels[i])
            {
                currentLevel = i;
                currentLevel++;
            }
        }
        Save();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }
    /// <summary>
    /// "Complete" holds the 1-based number of the level just played. Example: 3 unlocks Levels[3]
    /// (level 4) and stores stars at Stars[2]. The last level unlocks nothing but keeps its stars.
    /// </summary>
    public void LevelCompleted(int star)
    {
        int _complete = PlayerPrefs.GetInt("Complete");
        if (_complete < TotalLevels)
        {
            Levels[_complete] = true;
        }
        Stars[_complete - 1] = star;
        Save();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }
    /// <summary>
    /// Works like LevelCompleted but takes the level from currentLevel instead of PlayerPrefs. With
    /// currentLevel 3 and 5 levels, it unlocks Levels[3] and sets Stars[2].
    /// </summary>
    public void Completed(int star)
    {
        if (currentLevel < TotalLevels)
        {
            print(currentLevel);
            Levels[currentLevel] = true;
        }
        Stars[currentLevel-1] = star;
        Save();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }
}

/// <summary>
/// Maps type names read from the save file to types, admitting only LevelData, int[] and bool[] by
/// full name and throwing for anything else; assemblyName is ignored.
/// </summary>
sealed class LevelDataBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(LevelData).FullName)
            return typeof(LevelData);
        if (typeName == typeof(int[]).FullName)
            return typeof(int[]);
        if (typeName == typeof(bool[]).FullName)
            return typeof(bool[]);
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}

/// <summary>
/// Serializable container for the saved progress; the setters and getters pass the array references
/// through without copying them.
/// </summary>
[Serializable]
class LevelData
{
    private int[] Stars;
    private int highScore;
    private bool[] Levels;
    private bool IsGameStartedFirstTime;

    public void setStars(int[] star)
    {
        Stars = star;
    }
    public int[] getStars()
    {
        return Stars;
    }
    public void setHighScore(int highscore)
    {
        this.highScore = highscore;
    }
    public int getHighScore()
    {
        return highScore;
    }
    public void setLevels(bool[] levels)
    {
        Levels = levels;
    }
    public bool[] getLevels()
    {
        return Levels;
    }
    public void setIsGameStartedFirstTime(bool isGameStartedFirstTime)
    {
        IsGameStartedFirstTime = isGameStartedFirstTime;
    }
    public bool getIsGameStartedFirstTime()
    {
        return IsGameStartedFirstTime;
    }
}
