/*
 * Drives the menu and options screens. It shows both saved high scores, applies and stores the
 * volume, stores the chosen game mode in PlayerPrefs and switches scenes by build index.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour {

    public AudioSource audioSource;
    public AudioClip buttonClickSound;

    public Text casualHighScoreText;
    public Text randomizeHighScoreText;

    public Slider volumeSlider;

    void Start()
    {
        // Either text may be unassigned, so each is filled only when present; a missing key reads
        // as 0.
        if (casualHighScoreText != null)
        {
            casualHighScoreText.text = "HIGHSCORE: " + PlayerPrefs.GetInt("CasualHighScore",0);
        }
        if (randomizeHighScoreText != null)
        { 
            randomizeHighScoreText.text = "HIGHSCORE: " + PlayerPrefs.GetInt("RandomizeHighScore",0);
        }

        GameObject cameraObject = GameObject.Find("Camera");



        if (cameraObject)
        {
            audioSource = cameraObject.GetComponent<AudioSource>();
        }

        // Volume defaults to 1 when none has been saved.
        audioSource.volume = PlayerPrefs.GetFloat("Volume", 1);
    }

    void Update()
    {
        
    }

    public void PlayCasual()
    {
        // The mode must be stored before loading scene 2, since GameLogic reads it at Start.
        PlayerPrefs.SetString("GameMode", "casual");
        Application.LoadLevel(2);
    }

    public void OptionMenu()
    {
        Application.LoadLevel(3);
    }

    public void PlayRandomize()
    {
        PlayerPrefs.SetString("GameMode", "randomize");
        Application.LoadLevel(2);
    }

    public void ResetHighScores()
    {
        // Only the stored values change; the labels keep their old text until Start runs again.
        PlayerPrefs.SetInt("CasualHighScore", 0);
        PlayerPrefs.SetInt("RandomizeHighScore", 0);
    }

    public void PlayMenu1()
    {
        Application.LoadLevel(1);
    }

    public void ROptionstoPlayMenu1()
    {
        Application.LoadLevel(0);
    }

    public void RetornaPlayMenu1()
    {
        Application.LoadLevel(0);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void ButtonChangeSound()
    {
        // Applies the slider value at once and stores it, so GameLogic's Start and this Start pick
        // it up later.
        audioSource.volume = volumeSlider.value;
        PlayerPrefs.SetFloat("Volume", volumeSlider.value);
        audioSource.PlayOneShot(buttonClickSound);
    }

    public void ButtonSound()
    {
        audioSource.PlayOneShot(buttonClickSound);
    }

    public void OnPolicy()
    {
        Application.OpenURL("http://brarovia.example/?p=60");
    }
}
