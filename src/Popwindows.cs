/*
 * Runs one level's HUD and end-of-level flow. Start loads the time limit and the starting bullet
 * and target counts from manger, and Update counts the timer down, failing the level at zero.
 * Destroy and Bullets lower counts that live only in the text fields: no targets left calls
 * LevelUp, and no bullets left schedules a check one second later. LevelFail and LevelUp both set
 * gameEnd, so only the first outcome takes effect, and each shows its panel two seconds later
 * through Invoke. The button handlers reset timeScale and load scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Popwindows : MonoBehaviour {

    public static Popwindows instance;
    public GameObject success;
    public GameObject fail;
    public GameObject pause;
    public GameObject nativePnl;
    bool completed;
    bool gameEnd;
    bool paused;
    public bool AdsTrig;
    public Text Cash;
    public Text timerTxt;
    public Text failScore;
    public Text TotalScore;
    public float myTimer;
    int argu;
    public Text Bulletstxt;
    public Text targettxt;

    public Button pausebtn;
    public LevelManager manger;

    bool reload;

    void Start () {//only the first instance initializes, later ones return
        if (instance == null) { instance = this; } else { return; }
        Time.timeScale = 1;
        success.SetActive(false);
        pause.SetActive(false);
        int levelIndex;
        // CurrentLevel is 1-based with a default of 1, so subtracting one indexes manger.Time;
        // level 3 reads Time[2].
        levelIndex = PlayerPrefs.GetInt("CurrentLevel", 1);
        levelIndex--;
        myTimer = manger.Time[levelIndex];
        Bulletstxt.text = manger.Bulletstxt.text;
        targettxt.text = manger.targettxt.text;

        if (MusicManger.ins) { MusicManger.ins.Music(); }
        nativePnl.SetActive(false);

    }

    private void Update()
    {
        // Refreshed from the saved score every frame, even while paused or after the game ends.
        Cash.text = PlayerPrefs.GetInt("PlayerScore").ToString();
         if (!gameEnd && !paused)
        {
            if (myTimer > 0)
            {
                ConvertTimer();
                myTimer -= Time.deltaTime;
            }
            else if (myTimer <= 0)
            {

                // LevelFail runs before gameEnd is set here because it does nothing once gameEnd
                // is already true.
                LevelFail();
                myTimer = 0;
                ConvertTimer();
                gameEnd = true;
            }
        }
    }

    public void ConvertTimer()
    {
        // For 125.7 seconds this gives "2" and "05", shown as 2:05.
        string minutes = Mathf.Floor(myTimer / 60).ToString("0");
        string seconds = Mathf.Floor(myTimer % 60).ToString("00");
        timerTxt.text = minutes + ":" + seconds;
    }

    public void LevelFail()
    {
        if (!gameEnd)
        {
            pausebtn.interactable = false;
            failScore.text = PlayerPrefs.GetInt("PlayerScore").ToString();
            Invoke("waitForLevelFail", 2);
            gameEnd = true;
        }
    }

     /// <summary>
     /// Called by name through Invoke, so renaming it breaks the delayed fail panel.
     /// </summary>
     public void waitForLevelFail()
    {
        fail.SetActive(true);
        nativePnl.SetActive(true);
    }

    public void LevelUp()
    {
        if (!gameEnd)
        {
            pausebtn.interactable = false;
            ScoreCounter();
            Invoke("waitForLevelUp", 2);
            gameEnd = true;
        }
    }

    /// <summary>
    /// Called by name through Invoke from LevelUp.
    /// </summary>
    public void waitForLevelUp()
    {
        success.SetActive(true);
        nativePnl.SetActive(true);
    }

    public void next(){
		Time.timeScale = 1;
		completed = true;
		MarkLevelCompleted();
        nativePnl.SetActive(false);
        NativeAdScene.ins.OnDestroy();
    }
	
	public void MarkLevelCompleted(){
        LevelManger.ins.LevelCompleted(3);

        // If the key is missing, this reads 0 and saves 1.
        int level = PlayerPrefs.GetInt("CurrentLevel");
        level++;
            PlayerPrefs.SetInt("CurrentLevel",level);
            SceneManager.LoadScene ("LevelSelect");
	}

    public void Pause()
    {
        // Setting paused stops the countdown in Update; resume clears it.
        paused = true;
        pausebtn.interactable = false;
        Invoke("PausewaitAnimation", 2f);
    }

    public void PausewaitAnimation()
    {
        pause.SetActive(true);
        nativePnl.SetActive(true);
    }

	
	public void back(){
        success.SetActive(false);
        Time.timeScale = 1;
        pausebtn.interactable = true;
			SceneManager.LoadScene ("MainMenu");
        nativePnl.SetActive(false);
        NativeAdScene.ins.OnDestroy();
    }
	
	public void restart()
	{
        Time.timeScale = 1;
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        pausebtn.interactable = true;
        nativePnl.SetActive(false);
        NativeAdScene.ins.OnDestroy();

    }

    public void Rate ()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
    }

    public void Destroy()
    {
       // Parses the displayed count, so the text must hold an integer. LevelUp fires only when the
       // count reaches exactly zero; later calls can drive it negative, but LevelUp then does
       // nothing because gameEnd is set.
       targettxt.text= (int.Parse(targettxt.text) - 1).ToString();
        if(int.Parse(targettxt.text)== 0)
        {
            LevelUp();
        }
    }

    public void Bullets()
    {
        Bulletstxt.text = (int.Parse(Bulletstxt.text) - 1).ToString();
        if (int.Parse(Bulletstxt.text) == 0)
        {
            // The one-second delay lets a hit from the last shot lower the target count before
            // CheckCondition runs.
            Invoke("CheckCondition", 1);
        }
    }

    public void resume()
    {
        paused = false;
        pause.SetActive(false);
        pausebtn.interactable = true;
        Time.timeScale = 1;
        nativePnl.SetActive(false);
        NativeAdScene.ins.OnDestroy();
    }

    public void ScoreCounter()
    {
        int score = PlayerPrefs.GetInt("PlayerScore");
        // Each won level adds 500 to the saved score.
        score = score + 500;
        PlayerPrefs.SetInt("PlayerScore", score);
        TotalScore.text = PlayerPrefs.GetInt("PlayerScore").ToString();
    }

    public void CheckCondition()
    {
        // Running out of bullets fails the level only if targets remain.
        if(int.Parse(Bulletstxt.text) ==0 && int.Parse(targettxt.text) != 0)
        {
            LevelFail();
        }
    }
}
