using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the example's scenes by clicks and frames, as the program does. One class: the engine
/// stand-in is one world.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Index plus one is the colour id that Program.Game passes to PressionadoCor, so id 3 is
    /// "Button_Blue" and "Sound blue".
    /// </summary>
    static readonly string[] Colours = { "Green", "Red", "Blue", "Yellow" };
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // PlayerPrefs reads the file on every call, so deleting it clears scores and volume left
        // by an earlier test.
        File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Console.SetOut(log);
        // A test that presses Quit leaves quit set, which would stop Main's loop at once.
        Application.quit = false;
        Program.Register();
    }

    void Load(int scene)
    {
        Application.LoadLevel(scene);
        // Settle lets the new behaviours run Start and lets any coroutine they start finish.
        Program.Settle();
    }

    /// <summary>Types a line as the program does and returns what it printed.</summary>
    string Type(string line)
    {
        log.GetStringBuilder().Clear();
        Program.Handle(line);
        Program.Settle();
        return log.ToString();
    }

    static string Shown(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    static string ColourButton(int id)
    {
        return "Button_" + Colours[id - 1];
    }

    /// <summary>The colour ids that the game showed after the last completed round.</summary>
    static List<int> Sequence(string output)
    {
        // With no "Sound complete", LastIndexOf gives -1 and the +1 starts the cut at 0, keeping
        // the whole output. Otherwise only what follows the last completion is searched.
        output = output.Substring(output.LastIndexOf("Sound complete") + 1);
        // Each match maps to its index plus one, so "Sound red" gives 2.
        return Regex.Matches(output, "Sound (green|red|blue|yellow)")
            .Select(m => Array.FindIndex(Colours, c => c.ToLower() == m.Groups[1].Value) + 1).ToList();
    }

    string Repeat(List<int> sequence)
    {
        string output = "";
        // Only the last tap's output is kept, and it holds the round's completion and the next
        // sequence.
        sequence.ForEach(id => output = Type(ColourButton(id)));
        return output;
    }

    string Miss(List<int> sequence)
    {
        // sequence[0] % 4 + 1 always picks a colour other than the expected first one: 1 gives 2,
        // and 4 gives 1.
        return Type(ColourButton(sequence[0] % 4 + 1));
    }

    [Fact]
    public void MainMenuMovesBetweenScenesWithPressFeedback()
    {
        Load(0);
        Assert.Matches("Play shows Play pressed\nSound press at volume \\S+\nPlay shows Play\n", Type("Play"));
        Assert.Equal(1, Application.loadedLevel);
        Type("Back");
        Assert.Equal(0, Application.loadedLevel);
        Type("Options");
        Assert.Equal(3, Application.loadedLevel);
        Type("Back");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void ModeMenuShowsBothStoredHighScores()
    {
        PlayerPrefs.SetInt("CasualHighScore", 7);
        PlayerPrefs.SetInt("RandomizeHighScore", 4);
        Load(1);
        Assert.Equal("HIGHSCORE: 7", Shown("CasualHighScore"));
        Assert.Equal("HIGHSCORE: 4", Shown("RandomizeHighScore"));
    }

    [Fact]
    public void CasualSequenceGrowsKeepingEarlierStepsAndScoresEachRound()
    {
        Load(1);
        List<int> sequence = Sequence(Type("Casual"));
        for (int round = 1; round <= 50; round++)
        {
            Assert.Equal(round, sequence.Count);
            List<int> next = Sequence(Repeat(sequence));
            // The next sequence must begin with the previous one, so each round adds exactly one
            // step at the end.
            Assert.Equal(sequence, next.Take(round));
            Assert.Equal("SCORE\n" + round, Shown("Score"));
            Assert.Equal("HISCORE\n" + round, Shown("HighScore"));
            sequence = next;
        }
    }

    [Fact]
    public void RandomizeRoundsGrowAndTheBestIsStoredUnderRandomize()
    {
        Load(1);
        List<int> sequence = Sequence(Type("Randomize"));
        for (int round = 1; round <= 3; round++)
        {
            Assert.Equal(round, sequence.Count);
            sequence = Sequence(Repeat(sequence));
        }
        Miss(sequence);
        Assert.Equal(3, PlayerPrefs.GetInt("RandomizeHighScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("CasualHighScore"));
    }

    [Fact]
    public void WrongTapEndsTheGameAndStoresOnlyANewBest()
    {
        Load(1);
        List<int> sequence = Sequence(Repeat(Sequence(Type("Casual"))));
        Assert.Contains("Sound fail", Miss(sequence));
        Assert.Equal("Game\n Over", Shown("Score"));
        // Once the game is over, a colour tap prints nothing at all.
        Assert.Equal("", Type(ColourButton(sequence[0])));
        Assert.Equal(1, PlayerPrefs.GetInt("CasualHighScore"));
        // Replay followed by a miss on the first step ends with score 0, which does not replace
        // the stored 1.
        Miss(Sequence(Type("Replay")));
        Assert.Equal(1, PlayerPrefs.GetInt("CasualHighScore"));
    }

    [Fact]
    public void AfterAGameReplayKeepsTheModeAndMenuGoesBack()
    {
        PlayerPrefs.SetInt("RandomizeHighScore", 5);
        Load(1);
        Miss(Sequence(Type("Randomize")));
        // Replay starts again at one step, and the HISCORE of 5 shows it stayed in Randomize.
        Assert.Single(Sequence(Type("Replay")));
        Assert.Equal("HISCORE\n5", Shown("HighScore"));
        Type("Menu");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void ShareSendsAPictureOfTheScreensSize()
    {
        Load(2);
        Assert.Matches($"Share \".+\": .+https://\\S+ with a {Screen.width}x{Screen.height} picture", Type("Share"));
    }

    [Fact]
    public void OptionsSetStoreAndApplyTheVolumeAndResetHighScores()
    {
        PlayerPrefs.SetInt("CasualHighScore", 3);
        PlayerPrefs.SetInt("RandomizeHighScore", 2);
        Load(3);
        // Moving the slider stores Volume and applies it to the click sound that follows.
        Assert.Contains("Sound click at volume 0.4", Type("Volume 0.4"));
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("Volume"));
        Type("Reset");
        Assert.Equal(0, PlayerPrefs.GetInt("CasualHighScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("RandomizeHighScore"));
        Type("Back");
        // The stored volume carries over to the main menu's press sound.
        Assert.Contains("Sound press at volume 0.4", Type("Play"));
    }

    [Fact]
    public void PolicyOpensTheAddressAndQuitEndsTheLoop()
    {
        Load(0);
        Assert.Matches("Open http://\\S+", Type("Policy"));
        // Main loads scene 0 itself. Quit sets Application.quit, so the loop ends without reading
        // Play and loadedLevel stays 0.
        Console.SetIn(new StringReader("Quit\nPlay\n"));
        Program.Main();
        Assert.True(Application.quit);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void TapsAreIgnoredWhileTheSequencePlays()
    {
        Load(1);
        string first = ColourButton(Sequence(Type("Casual"))[0]);
        // Handle without Settle: the first tap ends round 1 and starts the next playback, and the
        // second tap arrives while it plays.
        Program.Handle(first);
        Program.Handle(first);
        log.GetStringBuilder().Clear();
        List<int> shown;
        // Frames are stepped by hand and stop at the first frame that prints a colour sound, so
        // Miss taps before Settle lets the playback finish. No fail and a score of 1 show that
        // both extra taps were ignored.
        while ((shown = Sequence(log.ToString())).Count == 0)
        {
            Engine.Frame();
        }
        Assert.DoesNotContain("Sound fail", Miss(shown));
        Assert.Equal("SCORE\n1", Shown("Score"));
    }

    [Fact]
    public void GameWithNoStoredModePlaysCasual()
    {
        PlayerPrefs.SetInt("CasualHighScore", 6);
        // No mode was chosen in the mode menu, yet the game shows the Casual best.
        Load(2);
        Assert.Equal("HISCORE\n6", Shown("HighScore"));
    }

    [Fact]
    public void WithNoStoredVolumeTheFirstSoundsPlayAtFullVolume()
    {
        Load(0);
        // With no Volume stored, sounds play at volume 1 in both the menu and the game.
        Assert.Contains("Sound press at volume 1\n", Type("Play"));
        Assert.Matches("Sound (green|red|blue|yellow) at volume 1\n", Type("Casual"));
    }
}
