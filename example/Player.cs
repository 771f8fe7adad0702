// The start: does the engine's part for the scripts in src/ and no more. It loads the game's two
// scenes (Scenes.cs), runs the frames at 60 a second, takes the player's input as typed commands and
// prints what the screen shows. Every rule of the game stays in src/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class Player
{
    /// <summary>
    /// One frame at 60 a second. Two seconds is Math.Round(2 / step) = 120 frames, and each frame
    /// moves Time.time on by this step.
    /// </summary>
    const float step = 1f / 60;

    public static void Main()
    {
        // Anything the scripts save under Application.persistentDataPath goes to the directory the
        // program was started from.
        Application.persistentDataPath = Directory.GetCurrentDirectory();
        Player player = new Player();
        Console.Write(player.Screen());
        string line;
        // Reading stops at the end of input, or as soon as a command such as quit has set
        // Engine.running to false.
        while (Engine.running && (line = Console.ReadLine()) != null)
            Console.Write(player.Command(line));
        // If input ends while the game still runs, a quit is sent so the behaviours still get
        // OnApplicationQuit.
        if (Engine.running)
            Console.Write(player.Command("quit"));
    }

    /// <summary>
    /// LoadScene only marks "Load" as pending. The first of the 120 frames run here builds that
    /// scene and then sends its behaviours Awake and Start.
    /// </summary>
    public Player()
    {
        Engine.scenes["Load"] = LoadScene;
        Engine.scenes["Sc"] = MainScene;
        Engine.running = true;
        SceneManager.LoadScene("Load");
        Run(2);
    }

    public void Run(float seconds)
    {
        // The frame count is rounded: wait 0.5 gives 30 frames, and wait 0.01 gives
        // Math.Round(0.6) = 1. The loop ends early if a script quits the game.
        for (int i = 0; i < Math.Round(seconds / step) && Engine.running; i++)
            Engine.Frame(step);
    }

    /// <summary>Carries out one command, lets 2 s run and returns the screen, or one line saying
    /// what was wrong.</summary>
    public string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string wrong = words.Length == 0 ? "no command" : Do(words);
        if (wrong != null)
            return wrong + "\n";
        // A command can close the game, as quit does. Then no screen is printed and no more frames
        // run.
        if (!Engine.running)
            return "the game has closed\n";
        Run(2);
        return Screen();
    }

    string Do(string[] words)
    {
        switch (words[0])
        {
            // Buttons are matched by GameObject name, and only an active one counts. So "click
            // Exit" reaches the menu's Exit or the pause prompt's Exit, whichever is on screen.
            // Any third word makes the command fail.
            case "click":
                foreach (KeyValuePair<Selectable, Action> pair in actions)
                    if (words.Length == 2 && pair.Key.gameObject.name == words[1] && pair.Key.gameObject.activeInHierarchy)
                    {
                        Press(pair.Key, pair.Value);
                        return null;
                    }
                return "no button on screen named " + string.Join(" ", words, 1, words.Length - 1);
            case "card":
                int n;
                // Cards exist only in the "Sc" scene. Anywhere else shop stays null and every card
                // number is refused.
                CharacterSelect shop = Engine.scene == "Sc" ? GameControl.controlRef.controlRefCharacter : null;
                if (words.Length != 2 || !int.TryParse(words[1], out n) || shop == null || n < 0 ||
                    n >= shop.characterGroup.Count || !shop.characterGroup[n].gameObject.activeInHierarchy)
                    return "no card on screen numbered " + string.Join(" ", words, 1, words.Length - 1);
                // Cards are not in actions, so the card's own startGame is passed to Press as the
                // action.
                SelectCharacter card = shop.characterGroup[n].GetComponent<SelectCharacter>();
                Press(card.GetComponent<Button>(), card.startGame);
                return null;
            case "drag":
                // Every cell is looked up before any event is sent, so one bad cell makes the
                // whole drag do nothing.
                List<Block> chain = new List<Block>();
                for (int i = 1; i < words.Length; i++)
                {
                    Block b = BlockAt(words[i]);
                    if (b == null)
                        return "no block on screen at " + words[i];
                    chain.Add(b);
                }
                if (chain.Count == 0)
                    return "drag takes cells as X,Y";
                // For "drag 0,0 1,0": 0,0 gets OnEnter and OnDown, then a frame runs. Next 0,0
                // gets OnExit and 1,0 gets OnEnter, then a frame runs. Then OnUp is sent. The
                // frames let Update see each step.
                chain[0].OnEnter();
                chain[0].OnDown();
                Engine.Frame(step);
                for (int i = 1; i < chain.Count; i++)
                {
                    chain[i - 1].OnExit();
                    chain[i].OnEnter();
                    Engine.Frame(step);
                }
                // The release goes to the first block, the one that got OnDown.
                chain[0].OnUp();
                return null;
            case "wait":
                float seconds;
                // The invariant culture makes "0.5" parse the same on any system. Negative times
                // are refused. Command then runs 2 s more after these.
                if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                    return "wait takes a number of seconds";
                Run(seconds);
                return null;
            case "quit":
                Application.Quit();
                return null;
        }
        return "unknown command: " + words[0];
    }

    static void Press(Selectable button, Action action)
    {
        // Pressing a button that is off has no effect, yet the command still counts as carried
        // out.
        if (!button.interactable)
            return;
        // The toggle flips before its action runs, so the action reads the new isOn.
        if (button is Toggle toggle)
            toggle.isOn = !toggle.isOn;
        // An exception in the action is logged to standard error, and the command still counts as
        // done.
        Engine.Guard(() => { action(); return true; });
    }

    /// <summary>The cells of the board on screen, [x, y], with the block shown in each.</summary>
    Block[,] Board()
    {
        if (Engine.scene != "Sc" || !GameControl.controlRef.controlRefInGame.boardParent.gameObject.activeInHierarchy)
            return null;
        inGame play = GameControl.controlRef.controlRefInGame;
        Block[,] cells = new Block[play.lengthX, play.lengthY];
        foreach (RectTransform cell in play.boardParent)
        {
            Block b = cell.GetComponentInChildren<Block>();
            if (b == null)
                continue;
            // A cell's place is its position divided by its size: a 100 by 100 cell at (200, 300)
            // is x 2, y 3. A cell with no Block, or one whose place falls outside lengthX by
            // lengthY, leaves its slot null.
            int x = (int)Math.Round(cell.anchoredPosition.x / cell.rect.width);
            int y = (int)Math.Round(cell.anchoredPosition.y / cell.rect.height);
            if (x >= 0 && x < play.lengthX && y >= 0 && y < play.lengthY)
                cells[x, y] = b;
        }
        return cells;
    }

    Block BlockAt(string cell)
    {
        // "2,3" gives x 2, y 3. Anything else, a place off the board or an empty slot gives null.
        string[] xy = cell.Split(',');
        int x, y;
        Block[,] cells = Board();
        if (cells == null || xy.Length != 2 || !int.TryParse(xy[0], out x) || !int.TryParse(xy[1], out y) ||
            x < 0 || y < 0 || x >= cells.GetLength(0) || y >= cells.GetLength(1))
            return null;
        return cells[x, y];
    }

    public string Screen()
    {
        StringBuilder screen = new StringBuilder("scene: " + Engine.scene + "\n");
        // The gear belongs to the load scene. Once that scene is destroyed the gear is inactive
        // and this line is not printed.
        if (gear != null && gear.gameObject.activeInHierarchy)
            screen.Append("gear turned: " + gear.eulerAngles.z + " degrees\n");
        List<string> shown = panels.FindAll(p => p.activeInHierarchy).ConvertAll(p => p.name);
        if (shown.Count > 0)
            screen.Append("panels: " + string.Join(", ", shown) + "\n");
        foreach (GameObject root in Engine.roots)
            Print(root, screen);
        Block[,] cells = Board();
        if (cells != null)
        {
            Character c = GameControl.controlRef.controlRefInGame.character;
            // Each bar is shown by its width: a localScale.x of 0.5 prints as 50%.
            screen.AppendFormat("bars: hp {0:0}% attk {1:0}% def {2:0}%\n", c.statusHp.localScale.x * 100,
                c.statusAttk.localScale.x * 100, c.statusDef.localScale.x * 100);
            // Rows are printed from the highest y down, so y grows upward. Each cell prints the
            // capitalised first letter of its sprite's name, or '.' when nothing is shown.
            for (int y = cells.GetLength(1) - 1; y >= 0; y--)
            {
                for (int x = 0; x < cells.GetLength(0); x++)
                {
                    Image shows = cells[x, y] == null ? null : cells[x, y].blockTexture;
                    screen.Append(shows == null || !shows.enabled || shows.sprite == null ? '.' : char.ToUpper(shows.sprite.name[0]));
                }
                screen.Append('\n');
            }
        }
        // The list of played sounds is emptied after printing, so each screen lists only the
        // sounds since the last one.
        if (Engine.scene == "Sc" && GameControl.controlRef.controlRefSound.sourceSound.played.Count > 0)
        {
            List<string> played = GameControl.controlRef.controlRefSound.sourceSound.played;
            screen.Append("sound: " + string.Join(", ", played) + "\n");
            played.Clear();
        }
        return screen.ToString();
    }

    void Print(GameObject go, StringBuilder screen)
    {
        // An inactive object hides its whole subtree.
        if (!go.activeInHierarchy)
            return;
        SelectCharacter card = go.GetComponent<SelectCharacter>();
        if (card != null)
        {
            // The number is the card's place in characterGroup, the same number the card command
            // takes. An empty price text prints as owned.
            screen.Append("card " + GameControl.controlRef.controlRefCharacter.characterGroup.IndexOf(card.transform) + ": " +
                card.pName.text + (card.pPrice.text == "" ? " (owned)" : " " + card.pPrice.text + " coins") + "\n");
            return;
        }
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled && text.text != "")
            screen.Append(go.name + ": " + text.text + "\n");
        Selectable button = go.GetComponent<Selectable>();
        if (button is Toggle toggle)
            screen.Append((toggle.isOn ? "[x] " : "[ ] ") + go.name + "\n");
        else if (button != null)
            screen.Append("[" + go.name + (button.interactable ? "]" : ": off]") + "\n");
        // The board's cells are printed as a grid by Screen, so their subtree is skipped here.
        if (Engine.scene == "Sc" && go.transform == GameControl.controlRef.controlRefInGame.boardParent)
            return;
        foreach (Transform child in go.transform)
            Print(child.gameObject, screen);
    }
}
