// The start, in the engine's and the editor's place: registers the four scenes in build order,
// builds each as the editor would, runs the frames and turns typed lines into clicks.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Program
{
    /// <summary>The names that can be typed in the loaded scene.</summary>
    static List<string> names = new List<string>();

    /// <summary>
    /// LoadLevel builds scene 0. Settle then runs at least one frame, so the new behaviours get
    /// their Start before any line is read.
    /// </summary>
    public static void Main()
    {
        Register();
        Application.LoadLevel(0);
        Settle();
        string line;
        // quit is tested before ReadLine, so once a click calls Application.Quit no further line
        // is read. The end of input also ends the loop.
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Handle(line);
            // Each line is followed by frames until no coroutine waits, so timed playback is over
            // before the next line is read.
            Settle();
        }
    }

    public static void Register()
    {
        // Cleared first so that calling Register again, as each test does, still leaves exactly
        // four builders.
        Application.scenes.Clear();
        // The array order is the build index: 0 main menu, 1 mode menu, 2 game, 3 options.
        // LoadLevel(n) runs the n-th wrapper.
        foreach (Action build in new Action[] { MainMenu, ModeMenu, Game, Options })
        {
            // Each lambda captures its own build, since a foreach variable is a new variable on
            // every pass.
            Application.scenes.Add(() =>
            {
                // Emptied before building, so the list printed afterwards and accepted by Handle
                // holds only the new scene's names.
                names.Clear();
                build();
                Console.WriteLine("You can type: " + string.Join(", ", names));
            });
        }
    }

    /// <summary>Runs frames until no coroutine waits.</summary>
    public static void Settle()
    {
        // Frame returns true while any coroutine still waits, so the loop ends after the first
        // frame that leaves none waiting.
        while (Engine.Frame())
        {
        }
    }

    /// <summary>
    /// "NAME" clicks that object in the loaded scene, "Volume 0.4" sets the slider.
    /// </summary>
    public static void Handle(string line)
    {
        // Empty entries are dropped, so "  Volume   0.4" gives two words and an empty line gives
        // none.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only names registered by the loaded scene are looked up, so objects such as Camera or
        // Score can't be clicked. Find returns the first object with the name, and an empty line
        // leaves target null.
        GameObject target = words.Length > 0 && names.Contains(words[0]) ? GameObject.Find(words[0]) : null;
        // The bool conversion treats a destroyed object like null.
        if (!target)
        {
            Console.WriteLine("There is no \"" + line + "\" in this scene.");
            return;
        }
        Slider slider = target.GetComponent<Slider>();
        if (slider)
        {
            // Parsed with the invariant culture, so "0.4" means four tenths in any locale. The
            // slider clamps it to 0..1 and runs onValueChanged only when the value changes.
            slider.value = float.Parse(words[1], CultureInfo.InvariantCulture);
            return;
        }
        ButtonLogic feedback = target.GetComponent<ButtonLogic>();
        if (feedback)
        {
            // Press and release come before the click, as a touch does.
            feedback.ButtonPressDN();
            feedback.ButtonPressUP();
        }
        // Every ISubmitHandler on the target gets OnSubmit, and a Button runs its onClick
        // listeners only while interactable.
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.submitHandler);
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static Text Label(string name)
    {
        return new GameObject(name).AddComponent<Text>();
    }

    /// <summary>
    /// Each scene gets a Camera object holding an AudioSource and one behaviour named after its
    /// type. AddComponent only queues the behaviour, so its Start runs at the next frame, after the
    /// builder has set all its fields.
    /// </summary>
    static T Scene<T>() where T : MonoBehaviour, new()
    {
        new GameObject("Camera").AddComponent<AudioSource>();
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    static MenuScript Menu()
    {
        MenuScript menu = Scene<MenuScript>();
        menu.buttonClickSound = Clip("click");
        return menu;
    }

    /// <summary>
    /// Listeners join the delegate in the order given and run in that order, so the sound listener
    /// runs before the action. The object is returned so Game can keep the colour buttons.
    /// </summary>
    static GameObject Add(string name, params Action[] onClick)
    {
        names.Add(name);
        Button button = new GameObject(name).AddComponent<Button>();
        foreach (Action listener in onClick)
        {
            button.onClick += listener;
        }
        return button.gameObject;
    }

    /// <summary>
    /// Also gives the button press feedback: a sprite renderer starting on the default sprite,
    /// which prints "NAME shows NAME" while the scene is built.
    /// </summary>
    static void Pressable(string name, Action onClick)
    {
        GameObject button = Add(name, onClick);
        ButtonLogic feedback = button.AddComponent<ButtonLogic>();
        feedback.sr = button.AddComponent<SpriteRenderer>();
        feedback.defaultSprite = new Sprite { name = name };
        feedback.pressedSprite = new Sprite { name = name + " pressed" };
        feedback.pressSound = Clip("press");
        feedback.sr.sprite = feedback.defaultSprite;
    }

    static void MainMenu()
    {
        MenuScript menu = Menu();
        Pressable("Play", menu.PlayMenu1);
        Pressable("Options", menu.OptionMenu);
        Pressable("Policy", menu.OnPolicy);
        Pressable("Quit", menu.QuitGame);
    }

    static void ModeMenu()
    {
        MenuScript menu = Menu();
        menu.casualHighScoreText = Label("CasualHighScore");
        menu.randomizeHighScoreText = Label("RandomizeHighScore");
        Add("Casual", menu.ButtonSound, menu.PlayCasual);
        Add("Randomize", menu.ButtonSound, menu.PlayRandomize);
        Add("Back", menu.ButtonSound, menu.RetornaPlayMenu1);
    }

    static void Game()
    {
        GameLogic game = Scene<GameLogic>();
        game.scoreText2 = Label("Score");
        game.highScoreText2 = Label("HighScore");
        game.sequenceCompleteSound = Clip("complete");
        game.sequenceFailSound = Clip("fail");
        game.buttonClickSound2 = Clip("click");
        game.buttonClickVerde = Clip("green");
        game.buttonClickVermelho = Clip("red");
        game.buttonClickAzul = Clip("blue");
        game.buttonClickAmarelo = Clip("yellow");
        // Ids 1 to 4 go to green, red, blue and yellow, the order the tests rely on.
        game.greenButton = Add("Button_Green", game.ButtonSoundVerde, () => game.PressionadoCor(1));
        game.redButton = Add("Button_Red", game.ButtonSoundVermelho, () => game.PressionadoCor(2));
        game.blueButton = Add("Button_Blue", game.ButtonSoundAzul, () => game.PressionadoCor(3));
        game.yellowButton = Add("Button_Yellow", game.ButtonSoundAmarelo, () => game.PressionadoCor(4));
        Add("Menu", game.ButtonSound2, game.RetornaPlayMenuG);
        Add("Replay", game.ButtonSound2, game.PlayG);
        Add("Share", game.ButtonSound2, game.ShareG);
    }

    static void Options()
    {
        MenuScript menu = Menu();
        // Volume is a slider rather than a Button, so its name is added by hand for Handle to
        // accept it.
        names.Add("Volume");
        menu.volumeSlider = new GameObject("Volume").AddComponent<Slider>();
        menu.volumeSlider.onValueChanged += menu.ButtonChangeSound;
        Add("Reset", menu.ButtonSound, menu.ResetHighScores);
        Add("Back", menu.ButtonSound, menu.ROptionstoPlayMenu1);
    }
}
