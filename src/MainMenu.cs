/*
 * Drives the main menu: one static instance switches the rate, exit and main panels, loads scenes
 * by name, opens store pages, quits and mutes audio. Escape starts a two-step flow where the rate
 * prompt shows first, and choosing later shows the exit prompt, whose answers quit or return.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public static MainMenu instance;
    public GameObject MainPanel;
    public GameObject Rate;
    public GameObject Exit;
    public Button volumeBtn;
    public Sprite[] sp;
    private void Awake()
    {
        // Both prompts are hidden before the singleton check, so a duplicate instance hides them
        // too.
        Exit.SetActive(false);
        Rate.SetActive(false);

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A later copy leaves instance unchanged and skips the orientation and time-scale
            // setup.
            return; 
        }

        Screen.orientation = ScreenOrientation.Landscape;
        // Restores normal time in case an earlier scene left it paused.
        Time.timeScale = 1;


    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ExitWindow();
        }
    }
    //loading play scene
    public void play(string name)
    {
        SceneManager.LoadScene(name);
    }

    //rate url
    public void rateUrl()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }
    public void moregames()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void ExitWindow()
    {
        Exit.SetActive(false);
        Rate.SetActive(true);
    }

    public void Exityes()
    {
        Application.Quit();
    }

    public void ExitNo()
    {

        MainPanel.SetActive(true);
        Exit.SetActive(false);


    }

    public void RateNow()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
        MainPanel.SetActive(true);
        Rate.SetActive(false);
        Exit.SetActive(false);
    }

    public void Ratelater()
    {
        Rate.SetActive(false);
        Exit.SetActive(true);
    }

    public void triggerAudio()
    {
        // Any positive volume counts as on. sp needs at least two sprites: index 0 for sound on,
        // index 1 for muted.
        if (AudioListener.volume > 0)
        {
            AudioListener.volume = 0;
            volumeBtn.GetComponent<Image>().sprite = sp[1];
        }
        else
        {
            AudioListener.volume = 1;
            volumeBtn.GetComponent<Image>().sprite = sp[0];
        }
    }

}
