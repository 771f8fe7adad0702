/*
 * Drives the game end to end through a scripted Player: text commands such as wait, click, card,
 * drag and quit each return the screen as text, and the tests check that text together with the
 * live GameControl and inGame state. Play gives each test its own temporary save folder by
 * pointing Application.persistentDataPath at it before any Player exists, and afterwards deletes
 * the folder and clears the static Store.paid flag. Open builds a new Player and lets the loading
 * scene finish before the test's own commands. Do sends more commands to that same Player. Saved
 * reads Info.txt back, so it only works once the game has written that file.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through example/'s host, in a fresh save folder for each test.</summary>
public abstract class Play : System.IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with its own empty folder.
    /// </summary>
    protected readonly string dir = Directory.CreateTempSubdirectory().FullName;
    protected Player player;
    /// <summary>
    /// controlRef is static, so it points at the game of whichever Player was made last; with
    /// Store.paid and Engine.running, this shared static state is why the assembly turns off
    /// parallel test runs.
    /// </summary>
    protected GameControl game => GameControl.controlRef;
    protected inGame play => game.controlRefInGame;
    protected string Saved => File.ReadAllText(Path.Combine(dir, "Info.txt"));

    protected Play()
    {
        // Set before Open creates a Player, so loading and saving go to dir; a test can write
        // Info.txt into dir first to seed a save.
        Application.persistentDataPath = dir;
    }

    /// <summary>Starts the game, waits for the menu, runs the commands; returns the last screen.</summary>
    protected string Open(params string[] commands)
    {
        // Each Open starts a fresh game, so a second Open in one test begins again from the menu.
        player = new Player();
        // The two seconds let the loading scene hand over to the menu, as the first test shows, so
        // the test's commands start from the menu.
        return Do(new[] { "wait 2" }.Concat(commands).ToArray());
    }

    protected string Do(params string[] commands)
    {
        // Stays null when no commands are given; otherwise only the screen after the last command
        // is returned.
        string screen = null;
        foreach (string command in commands)
            screen = player.Command(command);
        return screen;
    }

    /// <summary>
    /// Single throws when no block, or more than one, sits at (x, y), so every At call also catches
    /// overlapping blocks.
    /// </summary>
    protected Block At(int x, int y) => play.blocks.Single(b => b.x == x && b.y == y);

    public void Dispose()
    {
        // Reset because Store.paid is static and would otherwise carry a paid store into the next
        // test.
        Store.paid = false;
        Directory.Delete(dir, true);
    }
}

public class Jobs : Play
{
    [Fact]
    public void LoadingTurnsTheGearThenOpensTheMenu()
    {
        player = new Player();
        // The Player constructor alone already shows the loading scene, before any wait.
        Assert.Contains("scene: Load\ngear turned: 238 degrees", player.Screen());
        Assert.StartsWith("scene: Sc\npanels: menu\n[EnterDungeon]", Do("wait 2"));
    }

    [Fact]
    public void SavedProgressIsLoadedAndWrittenBackOnQuit()
    {
        File.WriteAllText(Path.Combine(dir, "Info.txt"),
            "{\"coins\":120,\"topScore\":7,\"soundOn\":false,\"characters\":[true,false,true]}");
        // The saved flags [true,false,true] mark characters 0 and 2 as owned, so card 2 shows
        // owned and card 3 does not.
        Assert.Contains("card 2: Wizard (owned)\ncard 3: ", Open("click EnterDungeon"));
        Assert.Equal((120, 7, false), (game.coins, game.topScore, game.soundOn));
        Assert.True(game.characters[2]);
        // The toggle reads on when soundOn is false; the malformed-save test below shows the
        // reverse pairing.
        Assert.True(game.controlRefSettings.music.GetComponent<Toggle>().isOn);
        // Changed only in memory, so the later check proves quitting writes the current values
        // back.
        game.coins = 5;
        Do("quit");
        Assert.Contains("\"coins\":5,\"topScore\":7", Saved);
    }

    [Fact]
    public void MalformedSaveIsIgnored()
    {
        File.WriteAllText(Path.Combine(dir, "Info.txt"), "{coins:");
        Open();
        // A save that cannot be parsed leaves the defaults of 0 coins, score 0 and sound on.
        Assert.Equal((0, 0, true), (game.coins, game.topScore, game.soundOn));
        Assert.False(game.controlRefSettings.music.GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void MenuOpensShopAndSettingsAndExitSavesAndQuits()
    {
        Assert.StartsWith("scene: Sc\npanels: characterSelect\n", Open("click EnterDungeon"));
        // The second Open restarts the game, so Settings is clicked from a fresh menu.
        Assert.StartsWith("scene: Sc\npanels: settings\n", Open("click Settings"));
        Assert.Equal("the game has closed\n", Do("click Close", "click Exit"));
        Assert.False(Engine.running);
        // Exit wrote the save even though nothing changed, so the default soundOn appears in it.
        Assert.Contains("\"soundOn\":true", Saved);
    }

    [Fact]
    public void MusicToggleMutesAndUnmutes()
    {
        Assert.StartsWith("scene: Sc\npanels: menu\n", Open("click Settings", "click Music", "click Close"));
        Assert.False(game.soundOn);
        Assert.False(game.controlRefSound.sourceSound.enabled);
        // With sound off the screen lists no sounds at all.
        Assert.DoesNotContain("sound:", Do("click Settings"));
        // Turning music back on plays the tap sound.
        Assert.Contains("sound: tap", Do("click Music"));
        Assert.True(game.controlRefSound.sourceSound.enabled);
    }

    [Fact]
    public void ShopSellsCharactersForCoins()
    {
        string screen = Open("click EnterDungeon");
        Assert.Contains("card 0: Squire (owned)\ncard 1: Ranger 50 coins\n", screen);
        Assert.Equal(8, game.controlRefCharacter.characterGroup.Count);
        // Wizard costs 100, so 120 coins leave 20 after the purchase (checked below).
        game.coins = 120;
        Assert.Contains("promptText: Buy Wizard?\n[Ok]", Do("card 2"));
        string bought = Do("click Ok");
        Assert.Contains("card 2: Wizard (owned)", bought);
        Assert.Contains("sound: purchase", bought);
        Assert.Equal(20, game.coins);
        Assert.Contains("\"coins\":20,", Saved);
        Assert.Contains("[true,false,true,", Saved);
        // After the purchase only 20 coins remain, short of the 50 for Ranger, so the prompt shows
        // with Ok disabled.
        Assert.Contains("promptText: Not enough coins.\n[Ok: off]", Do("card 1"));
        Assert.DoesNotContain("characterSelectPrompt", Do("click Cancel"));
        Assert.False(game.characters[1]);
    }

    [Fact]
    public void BuyCoinsAsksTheStore()
    {
        // With Store.paid false the store refuses, and no coins are added.
        Assert.Contains("promptText: Purchase not made.\n[Ok: off]", Open("click EnterDungeon", "click BuyCoins"));
        Assert.Equal(0, game.coins);
        Store.paid = true;
        // Cancel closes the failure prompt first; a paid purchase adds 100 coins and saves them at
        // once.
        Assert.Contains("coins: 100\n", Do("click Cancel", "click BuyCoins"));
        Assert.Contains("\"coins\":100,", Saved);
    }

    [Fact]
    public void StartingAGameLaysTheBoardAndShowsTheTutorial()
    {
        string screen = Open("click EnterDungeon", "card 0");
        Assert.Equal("background0", play.Background.sprite.name);
        Assert.Equal("Squire", play.character.pTexture.sprite.name);
        Assert.Contains("panels: inGame, tutorial, inGamePrompt\n", screen);
        // Each of the six rows starts as the same fixed layout, two columns each of H, A and D.
        Assert.Contains(string.Concat(Enumerable.Repeat("HHAADD\n", 6)), screen);
        Assert.Equal(36, play.blocks.Count);
        // The game stays paused while the tutorial is open, and closing it unpauses.
        Assert.True(play.pause);
        Do("wait 0.5");
        Assert.All(play.tutorial.GetComponent<Tutorial>().lines, line => Assert.Equal(0, line.GetComponent<Image>().alpha));
        Assert.Contains("panels: inGame\n", Do("click CloseTut"));
        Assert.False(play.pause);
    }

    [Fact]
    public void AMatchTakesTheChainAndTheColumnFallsAndRefills()
    {
        Open("click EnterDungeon", "card 0", "click CloseTut");
        Block above = At(0, 3);
        string screen = Do("drag 0,0 0,1 0,2");
        // Three H blocks in column 0 make one turn.
        Assert.Contains("bars: hp 40% attk 0% def 10%\n", screen);
        // The block that was at (0,3) fell three rows to fill the gap.
        Assert.Equal((0, 0), (above.x, above.y));
        Assert.Equal(36, play.blocks.Count);
        // The three refills are appended at the end of blocks and fill rows 3 to 5 of column 0.
        Assert.Equal(new[] { 3, 4, 5 }, play.blocks.Skip(33).Select(b => b.y).OrderBy(y => y));
        Assert.All(play.blocks, b => Assert.Equal(b.ID, play.board[b.x, b.y]));
        Assert.Equal(36, play.blocks.Select(b => (b.x, b.y)).Distinct().Count());
        // The match starts mid-line, so column 0 of row 3, a random refill, is not checked. The
        // sounds are one click for each of the three steps, then the match sound.
        Assert.EndsWith("HAADD\nHHAADD\nHHAADD\nHHAADD\nsound: click1, click2, click3, cure\n", screen);
        for (int refill = 0; refill < 10; refill++)
        {
            // Marks every occupied cell with 500 before each respawnBlocks call; only the count of
            // enemies (ID 4) among the blocks added after the first 36 is bounded.
            foreach (Block b in play.blocks)
                play.board[b.x, b.y] = 500;
            play.respawnBlocks();
        }
        Assert.InRange(play.blocks.Skip(36).Count(b => b.ID == 4), 0, 72);
    }

    [Fact]
    public void EnemiesScoreTurnRefillsToCoinsAndHurt()
    {
        Open("click EnterDungeon", "card 0", "click CloseTut");
        play.GenBoard();
        foreach (Block b in play.blocks.Where(b => b.x == 0 && b.y < 3))
            b.ID = 4;
        string screen = Do("drag 0,0 0,1 0,2");
        Assert.Equal((3, "3"), (game.topScore, play.score.text));
        // The three refills in column 0 come back as coins (ID 3, shown C), and the H blocks from
        // above fell under them.
        Assert.All(play.blocks.Where(b => b.x == 0 && b.y > 2), b => Assert.Equal(3, b.ID));
        Assert.Contains("CHAADD\nCHAADD\nCHAADD\nHHAADD\n", screen);
        Assert.Contains("sound: coin, coin, coin\n", Do("drag 0,3 0,4 0,5"));
        // Matching the three coin blocks adds one coin each.
        Assert.Equal(3, game.coins);

        play.GenBoard();
        foreach (Block b in play.blocks.Where(b => b.x == 5 && b.y < 4))
            b.ID = 4;
        // Four enemies in column 5 against defence 2 deal 4 / 2 = 2, which takes hp from 2 to 0 at
        // the end of this turn and ends the game.
        play.character.hp = 2;
        play.character.def = 2;
        screen = Do("drag 2,0 2,1 2,2");
        Assert.Equal(0, play.character.hp);
        Assert.Contains("panels: inGame, inGamePrompt\n", screen);
        Assert.Contains("[Replay]", screen);
        Assert.Contains("hit", screen);
        // Replay lays the fixed board again, unpauses and sets hp back to 1.
        Assert.Contains(string.Concat(Enumerable.Repeat("HHAADD\n", 6)), Do("click Replay"));
        Assert.False(play.pause);
        Assert.Equal(1, play.character.hp);
    }

    [Fact]
    public void FrenzyTakesEveryBlockButEnemiesAndRefillsWithAttack()
    {
        Open("click EnterDungeon", "card 0", "click CloseTut");
        play.character.attk = 8;
        // With attk already at 8, matching three A blocks charges Frenzy and enables its button.
        string charged = Do("drag 2,0 2,1 2,2");
        Assert.Contains("[Frenzy]", charged);
        Assert.Contains("click3, attk\n", charged);
        Do("click Frenzy");
        // Frenzy removes every block except enemies and refills only with attack blocks (ID 1),
        // keeping 36 blocks; it spends all attk and disables its button again.
        Assert.All(play.blocks, b => Assert.True(b.ID == 1 || b.ID == 4));
        Assert.Equal(36, play.blocks.Count);
        Assert.Equal(0, play.character.attk);
        Assert.False(play.character.frenzy.interactable);
    }

    [Fact]
    public void PauseResumesAndExitReturnsToTheMenu()
    {
        Assert.Contains("panels: inGame, inGamePrompt\n", Open("click EnterDungeon", "card 0", "click CloseTut", "click Pause"));
        Assert.True(play.pause);
        Assert.Contains("panels: inGame\n", Do("click Resume"));
        Assert.False(play.pause);
        Assert.StartsWith("scene: Sc\npanels: menu\n", Do("click Pause", "click Exit"));
    }

    [Fact]
    public void ClickSoundsGoRoundInOrder()
    {
        Open("click EnterDungeon", "card 0", "click CloseTut");
        // Column 4 holds D blocks, so the match sound here is df.
        Assert.Contains("sound: click1, click2, click3, df\n", Do("drag 4,0 4,1 4,2"));
        // The click counter carries over from the last drag, so this drag starts at click4, and
        // after click13 it wraps to click1.
        Assert.Contains("sound: click4, click5, click6, click7, click8, click9, click10, click11, click12, click13, click1, click2, ",
            Do("drag 0,0 0,1 0,2 0,3 0,4 0,5 1,5 1,4 1,3 1,2 1,1 1,0"));
    }
}
