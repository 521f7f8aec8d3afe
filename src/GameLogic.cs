/*
 * Runs a colour-memory round loop: the game shows a sequence of colour ids 1 to 4 by pressing the
 * matching buttons, then checks the player's taps against it step by step. Start reads the mode,
 * the saved high scores and the volume from PlayerPrefs, then starts GenerateNextSequence. That
 * method adds or redraws steps and starts PlaySequence, which opens input through canClick. Each
 * tap passes through PressionadoCor to CheckSequenceButton. A fully correct answer lengthens the
 * sequence by one and starts the next round, while a wrong tap ends the game and saves the score.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class GameLogic : MonoBehaviour {

    public Texture2D shareTexture;

    /// <summary>
    /// Colour ids 1 to 4 map to green, red, blue and yellow. The array starts at 50 and
    /// GenerateNextSequence grows it when sequenceLength passes its length.
    /// </summary>
    int[] sequence;

    /// <summary>
    /// Number of steps in the current round. It starts at 1 and grows by one after each fully
    /// correct answer, so score stays equal to sequenceLength minus 1.
    /// </summary>
    int sequenceLength;

    /// <summary>
    /// Index of the next step the game will show, and of the next step the player must tap. Both go
    /// back to 0 in GenerateNextSequence.
    /// </summary>
    int sequencesPlayedCom, sequencesPlayedPlayer;
    
    int score;
    /// <summary>
    /// Best scores per mode, loaded at Start. Update raises the one for the current mode during
    /// play, while only SaveScore writes them back.
    /// </summary>
    int casualHighScore;
    int randomizeHighScore;

    /// <summary>
    /// Either "casual", where each round appends one step to the kept sequence, or "randomize",
    /// where each round redraws all steps.
    /// </summary>
    string gameMode;

    public GameObject greenButton, redButton, blueButton, yellowButton;

    public Text scoreText2;
    public Text highScoreText2;

    AudioSource audioSource2;

    public AudioClip sequenceCompleteSound;
    public AudioClip sequenceFailSound;
    public AudioClip buttonClickSound2;

    public AudioClip buttonClickVerde;
    public AudioClip buttonClickVermelho;
    public AudioClip buttonClickAzul;
    public AudioClip buttonClickAmarelo;

    /// <summary>
    /// Set after a wrong tap; Update then shows the game-over text instead of the score.
    /// </summary>
    bool gameover;

    Text lastText;

    /// <summary>
    /// Gates PressionadoCor: taps start a check only while this is true.
    /// </summary>
    bool canClick;

    void Start () {
        GameObject cameraObject = GameObject.Find("Camera");

        if (cameraObject)
        {
            audioSource2 = cameraObject.GetComponent<AudioSource>();
        }

        gameMode = PlayerPrefs.GetString("GameMode");

        if (string.IsNullOrEmpty(gameMode))
        {
            gameMode = "casual";
        }

        casualHighScore = PlayerPrefs.GetInt("CasualHighScore");
        randomizeHighScore = PlayerPrefs.GetInt("RandomizeHighScore");

        audioSource2.volume = PlayerPrefs.GetFloat("Volume", 1);

        sequence = new int[50];
        gameover = false;
        sequenceLength = 1;
        canClick = false;
        StartCoroutine(GenerateNextSequence());
	}

    IEnumerator MenuPostScreenshot()
    {
        // Waiting for the end of the frame lets ReadPixels copy the fully rendered frame from the
        // screen.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
        tex.Apply();

        AndroidSocialGate.StartShareIntent("Brarovia game Share", "This is my Hiscores in Max Colour Sequence Game in google play: https://play.google.com/store/apps/details?id=com.brarovia.maxcoloursequencegame&hl=en", tex, "");

        Destroy(tex);
    }

    public void PressionadoCor(int corID)
    {
        if (canClick)
        {
            // Each accepted tap runs as its own coroutine, so the fail and success delays don't
            // block the frame.
            StartCoroutine(CheckSequenceButton(corID));
        }
    }

    void Update()
    {
        if (!gameover)
        {
            scoreText2.text = "SCORE\n" + score;
        }
        else
        {
            scoreText2.text = "Game\n Over";
        }

        // Keeps the in-memory best for the current mode at or above the score, so the HISCORE
        // label climbs during play. Nothing is saved here.
        if (gameMode == "casual")
        {
            if (score > casualHighScore)
            {
                casualHighScore = score;
            }
            highScoreText2.text = "HISCORE\n" + casualHighScore;
        }
        else if (gameMode == "randomize")
        {
            if (score > randomizeHighScore)
            {
                randomizeHighScore = score;
            }
            highScoreText2.text = "HISCORE\n" + randomizeHighScore;
        }
	}

    /// <summary>
    /// Sets the interactable state of the button found by name for colour ids 1 to 4. Any other id
    /// finds nothing and is skipped by the range check.
    /// </summary>
    void MudaStatusBotao(int id, bool estatus)
    {
        GameObject selectedButton = null;

        if (id == 1)
        {
            selectedButton = GameObject.Find("Button_Green");
        }
        if (id == 2)
        {
            selectedButton = GameObject.Find("Button_Red");
        }
        if (id == 3)
        {
            selectedButton = GameObject.Find("Button_Blue");
        }
        if (id == 4)
        {
            selectedButton = GameObject.Find("Button_Yellow");
        }

        if (id >= 1 && id <= 4)
        {
            selectedButton.GetComponent<Button>().interactable = estatus;
        }
    }

    /// <summary>
    /// Shows the sequence one step every 0.7 seconds by sending each colour's button a submit
    /// event, as if it had been pressed. It then reopens all buttons and taps.
    /// </summary>
    IEnumerator PlaySequence()
    {
        StartCoroutine(CanClickButton(false));

        while (sequencesPlayedCom < sequenceLength)
        {
            GameObject buttonToPress = null;

            //green
            if (sequence[sequencesPlayedCom] == 1)
            {
                buttonToPress = greenButton;
            }
            //red
            else if (sequence[sequencesPlayedCom] == 2)
            {
                buttonToPress = redButton;
            }
            else if (sequence[sequencesPlayedCom] == 3)
            {
                buttonToPress = blueButton;
            }
            else if (sequence[sequencesPlayedCom] == 4)
            {
                buttonToPress = yellowButton;
            }

            // Only the shown colour's button is made interactable, since a Button ignores submit
            // while not interactable.
            MudaStatusBotao(1, false);
            MudaStatusBotao(2, false);
            MudaStatusBotao(3, false);
            MudaStatusBotao(4, false);

            MudaStatusBotao(sequence[sequencesPlayedCom], true);


            PointerEventData pointer = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(buttonToPress.gameObject, pointer, ExecuteEvents.submitHandler);

            yield return new WaitForSeconds(0.7f);
            sequencesPlayedCom++;
        }

        if (sequencesPlayedCom == sequenceLength)
        {
            MudaStatusBotao(1, true);
            MudaStatusBotao(2, true);
            MudaStatusBotao(3, true);
            MudaStatusBotao(4, true);
            StartCoroutine(CanClickButton(true));
        }
    }
    /// <summary>
    /// Compares a tap with the step at sequencesPlayedPlayer. Example: with sequence 3,1 and length
    /// 2, tapping 3 then 1 moves the index 0 → 1 → 2, which equals the length and starts the next
    /// round. Tapping 2 first locks all buttons, plays the fail clip after 0.3 s, saves the score
    /// and marks game over 1.7 s later.
    /// </summary>
    public IEnumerator CheckSequenceButton(int id)
    {
        if (sequence[sequencesPlayedPlayer] == id)
        {
            sequencesPlayedPlayer++;
        }
        else if (sequence[sequencesPlayedPlayer] != id)
        {

            MudaStatusBotao(1, false);
            MudaStatusBotao(2, false);
            MudaStatusBotao(3, false);
            MudaStatusBotao(4, false);

            yield return new WaitForSeconds(0.3f);
            audioSource2.PlayOneShot(sequenceFailSound);
            SaveScore();

            yield return new WaitForSeconds(1.7f);

            scoreText2.text = "Game\n Over";
            gameover = true;
        }

        if (sequencesPlayedPlayer == sequenceLength)
        {
            // Taps are ignored again until the next sequence has been shown.
            canClick = false;
            yield return new WaitForSeconds(0.3f);
            audioSource2.PlayOneShot(sequenceCompleteSound);

            // Score and length rise together, so finishing a round of length 3 with score 2 leaves
            // score 3 and length 4.
            score++;
            sequenceLength++;
            StartCoroutine(GenerateNextSequence());
        }
    }

    /// <summary>
    /// The flag changes before the first yield, so it takes effect as soon as StartCoroutine
    /// returns; the short wait does not delay it.
    /// </summary>
    IEnumerator CanClickButton(bool clickable)
    {
        canClick = clickable;

        yield return new WaitForSeconds(0.1f);
    }

    IEnumerator GenerateNextSequence()
    {


        MudaStatusBotao(1, false);
        MudaStatusBotao(2, false);
        MudaStatusBotao(3, false);
        MudaStatusBotao(4, false);

        sequencesPlayedCom = 0;
        sequencesPlayedPlayer = 0;

        // Grows the array to exactly sequenceLength once the 50 initial slots are used. For
        // example, length 51 resizes it to 51, so index 50 exists.
        if (sequenceLength > sequence.Length) System.Array.Resize(ref sequence, sequenceLength);

        if (gameMode == "casual")
        {
            // Casual keeps earlier steps and writes only the newest, at index sequenceLength - 1;
            // for length 3 that is index 2. Random.Range with int bounds excludes the maximum, so
            // ids are 1 to 4.
            int newStepIndex = sequenceLength - 1;
            if (newStepIndex < 0) newStepIndex = 0;

            sequence[newStepIndex] = Random.Range(1, 5);
            yield return new WaitForSeconds(1.0f);
            StartCoroutine(PlaySequence());
        }
        else if (gameMode == "randomize")
        {
            // Randomize redraws every step from 0 to sequenceLength - 1, so each round is a fresh
            // sequence.
            for (int i = 0; i < sequenceLength; i++)
            {
                sequence[i] = Random.Range(1, 5);
            }
            yield return new WaitForSeconds(1.0f);
            StartCoroutine(PlaySequence());
        }

        MudaStatusBotao(1, true);
        MudaStatusBotao(2, true);
        MudaStatusBotao(3, true);
        MudaStatusBotao(4, true);
    }
    
    public void RetornaPlayMenuG()
    {
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Reloads scene 2, the scene the menu opens to play, and Start then reads the stored mode
    /// again.
    /// </summary>
    public void PlayG()
    {
        Application.LoadLevel(2);
    }

    public void ShareG()
    {
        StartCoroutine(MenuPostScreenshot());
    }

    /// <summary>
    /// Each of these plays one clip on the camera's AudioSource, which is set at Start.
    /// </summary>
    public void ButtonSound2()
    {
        audioSource2.PlayOneShot(buttonClickSound2);
    }

    public void ButtonSoundVerde()
    {
        audioSource2.PlayOneShot(buttonClickVerde);
    }

    public void ButtonSoundVermelho()
    {
        audioSource2.PlayOneShot(buttonClickVermelho);
    }

    public void ButtonSoundAzul()
    {
        audioSource2.PlayOneShot(buttonClickAzul);
    }

    public void ButtonSoundAmarelo()
    {
        audioSource2.PlayOneShot(buttonClickAmarelo);
    }

    /// <summary>
    /// Writes the current mode's best only when the score reaches it. Because Update has already
    /// raised that value to the score, an equal score is the usual case and is still saved.
    /// </summary>
    void SaveScore()
    {
        if (gameMode == "casual")
        {
            if (score >= casualHighScore)
            {
               PlayerPrefs.SetInt("CasualHighScore", score);
            }
        }
        else if (gameMode == "randomize")
        {
            if (score >= randomizeHighScore)
            {
                PlayerPrefs.SetInt("RandomizeHighScore", score);
            }
        }
    }
}
