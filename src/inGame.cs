using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class inGame : MonoBehaviour
{
    public Text score;   //Ingame Texts.
    public Text topScore;
    public Text coins;
    public Character character; //Characters and their stats.

    public Transform block;  //Blocks and line.
    public int blockTypes; 
    public RectTransform line;
    public List<Line> lines; 
    
    public List<Block> blocks; //Collection of blocks + collection of blocks selected.
    public List<Block> blocksSelected;
    public Transform boardParent; //Board & 2DArray representing the board.
    public int[,] board;
    public int lengthX;
    public int lengthY;
    public int w;
    public int h;
    
    public bool swapEffect; //Misc.
    public bool pause; //Used to pause/"unpause" game.
    public GameObject replay;    
    public int turnNum;
    public bool frenzy; //Enabled when frenzy(HP ability) is used.
    public bool topScoreUpdate; //Changes blocks to coins when topScore is hit.
    public Image Background;
    public GameObject tutorial;
    public int dmgMultiplier;

    //*PLAYMODE*//

    public void startGame ()
    {
        GenStatus();                        //Changes Texts and sets character stats when game is started.
        GenCharacter();
        GenBackground();
        GenBoard();                         //Generates board when game is started.
        character.startGame();              //Updates characters stats when game is started.
        
        //Tutorial
        if(GameControl.controlRef.topScore == 0)     //If player hasn't played yet then show tutorial prompt.
        {
            Pause();
            tutorial.SetActive(true);
        }
    }

    //Update: Used to create game logic/spawn blocks in the board/check win lose conditions.

    void Update()
    {
        

        if(!swapEffect && !pause)       //Used to pause game and to not let the player make moves when blocks are falling.
        {        
            foreach(Block b in blocks)  //Adds or removes blocks to blocksSelected array corresponding to what the current block you are on is.
            {
                if(b.selected)
                {
                    b.selected = false;     
                    if(blocksSelected.Contains(b))      //Remove block and  line from blocksSelected arrays & line arrays if player goes back 1 block.
                    {
                        // Going back onto the second-to-last selected block undoes only the last
                        // step. Touching any other block that is already in the chain is ignored,
                        // so the path can never cross itself.
                        if(blocksSelected.Count > 1 && b == blocksSelected[blocksSelected.Count - 2])
                        {
                            blocksSelected.Remove(blocksSelected[blocksSelected.Count - 1]);
                            StartCoroutine(lines[lines.Count - 1].destroyLine());
                            lines.Remove(lines[lines.Count - 1]);
                        }
                    }
                    else if(checkBlock(b)) //If block isn't removed, add it to blocksSelected list and create a line if blocksSelected is greater then 1.
                    {  
                        addBlocksSelected(b);
                    }
                }
            }
            // matchesPass is a static flag set outside this class. It is cleared here so one
            // release is handled only once. Chains of 1 or 2 blocks are dropped without taking a
            // turn.
            if(Block.matchesPass == true) //If player made 3 or more block matches do something, else remove selected blocks.
            {
                Block.matchesPass = false;
                if(blocksSelected.Count > 2)
                {
                    // swapEffect blocks input until refreshBoard clears it. statusBlocks must run
                    // before matchBlocks, because matchBlocks empties blocksSelected.
                    swapEffect = true;
                    statusBlocks();
                    matchBlocks();
                }
                else
                {
                    clearBlocksSelected();
                    clearLines();
                }
            }
        } 
    }

//End Game

    public void GameOver()
    {
        // pause is set directly rather than toggled through Pause(), so game over always ends in
        // the paused state.
        pause = true;    
        GameControl.controlRef.controlRefGUI.inGamePromptSwitch(pause);
        replay.SetActive(true);
    }

//Pause Game

    public void Pause()
    {
        GameControl.controlRef.controlRefSound.Tap();
        // Pause toggles the state, so calling it twice, as startGame and CloseTut do, restores the
        // previous state.
        if(pause) pause = false;
        else pause = true;
        GameControl.controlRef.controlRefGUI.inGamePromptSwitch(pause);
        replay.SetActive(false);
    }

//Exit Game

    public void Exit()
    {
        GameControl.controlRef.controlRefSound.Tap();
        // Character stats are reset on exit so a previous run's hp and def don't carry over.
        GenCharacter();
        GameControl.controlRef.controlRefGUI.clearGUI();
        GameControl.controlRef.controlRefGUI.changeGUI("menu");
    }

//CloseTut

    public void CloseTut()
    {
        Pause();
        tutorial.SetActive(false);
    }

//Replay Game

    public void Replay()
    {
        GameControl.controlRef.controlRefSound.Tap();
        GenStatus();
        GenCharacter();
        GenBoard();
        pause = false;
        GameControl.controlRef.controlRefGUI.inGamePromptSwitch(pause);
    }

//*INGAME*//

//GenStatus: Initilze in game texts.

    public void GenStatus()
    {
        score.text = "0";
        topScore.text = GameControl.controlRef.topScore.ToString();
        coins.text = GameControl.controlRef.coins.ToString();
    }

//GenCharacter: Initilize character stats.

    public void GenCharacter()
    {
        character.hp = 1;
        character.statusHp.localScale = new Vector3(character.hp/character.maxHp, 1, 1);
        character.def = 1;
        character.statusDef.localScale = new Vector3(character.def/character.maxDef, 1, 1);
        character.pTexture.sprite = GameControl.controlRef.characterTexture;
        character.pTexture.CrossFadeAlpha(1,1,false);

    }

//GenBackground: Initilize background.

    public void GenBackground()
    {
        Background.sprite = GameControl.controlRef.backgroundTexture;
    }

//GenBoard: Initilize board/blocks in scene for the start of the game.

    public void GenBoard()
    {
        clearBoard(); //Clear board of blocks if there are blocks in it.

        board = new int [lengthX, lengthY]; //Create 2DArray for the board to use for game logic. 
                                            //(Array starts at topleft corner (0,0), x increments downwards and y increments to the right).

        for(int x = 0; x < lengthX; x++)//Generate blocks to be placed in the scene.
        {
            for(int y = 0; y < lengthY; y++)
            {
                // The starting layout comes from rows, not chance: x 0–1 are type 0, x 2–3 are
                // type 1, and x 4 and above are type 2. No coin or HP blocks appear at the start.
                int bT = 0;
                if(x > 1) bT = 1;
                if(x > 3) bT = 2;
                board[x,y] = bT;
                Transform bP = Instantiate(block.transform, new Vector3(0,0,0), Quaternion.identity) as Transform;
                bP.SetParent(boardParent.transform, false);
                // w and h come from the block prefab and are used later to place lines and
                // respawned blocks. They stay unset until GenBoard has created at least one block.
                w = (int)bP.GetComponent<RectTransform>().rect.width;
                h = (int)bP.GetComponent<RectTransform>().rect.height;
                // The position uses x for the horizontal offset and y for the vertical one.
                bP.GetComponent<RectTransform>().anchoredPosition = new Vector2(w * x, h * y);
                Block b = bP.gameObject.GetComponentInChildren<Block>();
                b.ID  = bT;
                b.x = x;
                b.y = y;
                blocks.Add(b);
            }
        }
        swapEffect = false; //Board is generated so swapEffect is false.
        pause = false; //Also unpause board.

    }

//clearBoard: Remove blocks from scene while restarting game.

    public void clearBoard()
    {
        // All three containers are cleared before new blocks are added in GenBoard.
        clearBlocksSelected();      //Blocks selected is cleared and destoryed.
        clearLines();               //Lines inbetween blocks is cleared and destoryed.
        clearBlocks();              //Blocks are cleared and destroyed.
        turnNum = 0;                //Reset turn number.
    }

//addBlocksSelected: Adds a block to the list of selected blocks.
    
    public void addBlocksSelected(Block b)  //Selected blocks are added to a list used for logic.
    {
        blocksSelected.Add(b);              //Add current block to list.
        if(blocksSelected.Count > 1)
            addLine();                      //If there are 2 or more blocks selected then draw a line inbetween those blocks selected.
        if(b.coin)
            GameControl.controlRef.controlRefSound.Coin();      //If coin had been selected then play coin sound.
        else
            GameControl.controlRef.controlRefSound.Click();     //If block has been selected then play click sound.
    }



//clearBlocksSelected: Called when blocksSelected list is being removed.

    public void clearBlocksSelected()
    {
        foreach(Block b in blocksSelected)
        {
                b.particles.Stop();         //Stop any particles associated with the blocks selected.
        }
        blocksSelected.Clear();             //Clear the blocks selected list.
    }

//clearBlocks: Called when resetting board.

    public void clearBlocks()
    {
        foreach(Block b in blocks)
        {
            // Destruction runs as coroutines. The list is cleared right away, so the game logic
            // stops seeing these blocks immediately.
            StartCoroutine(b.destroyBlock());           //Destroys all blocks one by one.
        }
        blocks.Clear();                                 //Then clear blocks list.
    }

//addLine: Generates a line in the space inbetween 2 blocks.

    public void addLine()
    {
        Transform lineP = Instantiate(line.transform, new Vector3(0,0,0), Quaternion.identity) as Transform;        //Generate a line in the scene.
        lineP.SetParent(boardParent.transform, false);              //Set parent to boardOrigin gameObject.
        // Making the line the first sibling draws it beneath the blocks.
        lineP.SetAsFirstSibling();                                  //Set line as first sibling so that it is behind everything not the board.
        Line l = lineP.gameObject.GetComponent<Line>();             //Get line from instantiate transform.
        lines.Add(l);                                               //Add line to list.

//Update line position and rotation.

        Vector2 b1 = new Vector2(blocksSelected[blocksSelected.Count-2].x,blocksSelected[blocksSelected.Count-2].y);        
        Vector2 b2 = new Vector2(blocksSelected[blocksSelected.Count-1].x,blocksSelected[blocksSelected.Count-1].y);
        l.placeLine(b1, b2, w, h);
    }

//clearLines: Called when blocksSelected list is reset.

    public void clearLines()
    {
        foreach(Line l in lines)
        {
            StartCoroutine(l.destroyLine());            //Destorys all lines one by one.
        }
        lines.Clear();                                  //Then clear lines list.
    }

//statusBlocks: Checks the values of blocks amount of each type when they are selected (called before blocksSelected list is cleared).

    public void statusBlocks()
    {
        turnNum++;                              //Increment turn amt (for frenzy charge).
        // There is one slot per block ID from 0 to 4, so an ID outside that range throws. Slot 4
        // (HP) adds to the score, slot 3 adds coins, and slots 0–2 go to the character.
        int[] cBlockAmt = new int[5];           //Create a list of amounts for each type of block.
        foreach(Block b in blocksSelected)      
        {
            cBlockAmt[b.ID]++;                  //Increment block type amt by blocks selected ID (Block struct ID).
        }
        // The running score is stored only in the Text, so it is parsed back from the text on
        // every turn.
        score.text = (int.Parse(score.text) + cBlockAmt[4]).ToString();     //Convert score string to int, update new progress in score and update score text.
        //Update TopScore if it's hit.
        if(int.Parse(score.text) > GameControl.controlRef.topScore)
        {
            GameControl.controlRef.topScore = int.Parse(score.text);
            topScore.text = GameControl.controlRef.topScore.ToString();

            //When topScore is updated then update all blocks to coins to reward player.
            topScoreUpdate = true;
        }
        if(cBlockAmt[3] > 0)                            //If player had gotten coins then add those coins in original list and coins text
        {                                               //and removes that amt in blocksSelected list.
            GameControl.controlRef.coins += cBlockAmt[3];
            coins.text = GameControl.controlRef.coins.ToString();
        }
        for(int i = 0; i < 3; i++)
        {
            if(cBlockAmt[i] > 0)                        //Matches blocks is checks values of blocks (excluding coins) with values of characters.
            {                                           //It also calculates the damange to be dealt and update character hp and defence to represent this.
                StartCoroutine(character.matchBlocks(i,cBlockAmt[i]));  
            }
        }

        if(!frenzy)                                     //When using frenzy ability, don't lose hp.
        {                                                  
            // This tally runs before matchBlocks, so blocks still holds the selected ones. The
            // count therefore includes the matched HP blocks, which is why cBlockAmt[4] is
            // subtracted.
            int[] cRemainingAmt = new int [5];         //Checks if there are any HP blocks when checking remaining blocks in the board.
            foreach(Block b in blocks)
            {
                cRemainingAmt[b.ID]++;
            }
            
            if(cRemainingAmt[4] > cBlockAmt[4])        //If there are leftover HP blocks then the player is punished for it. (deal damage to character).
            {
                // Damage scales with the HP blocks left unmatched. For example, 5 on the board
                // with 2 matched and a dmgMultiplier of 3 sends 9.
                StartCoroutine(character.matchBlocks(4,((cRemainingAmt[4] - cBlockAmt[4]) * dmgMultiplier))); //Damage on board*
            }
        }
    }

//refreshBoard: Called in between turns to make sure every iteration of a turn has the most accurate syncing with game representation and logic array.

    public IEnumerator refreshBoard()
    {
        // The 1.5 second wait has to cover the fall animation started by moveBlock. If the falls
        // run longer, the board array is rebuilt while blocks are still moving and swapEffect
        // reopens input early.
        yield return new WaitForSeconds(1.5f);              //Wait for blocks to completely fall before 
        for(int x = 0; x < lengthX; x++)                    //clearing board array.
        {
            for(int y = 0; y < lengthY; y++)
            {
                // 500 marks an empty cell. The loop that follows refills it from the blocks list,
                // so any cell with no block keeps 500 until the next refresh.
                board[x,y] = 500;
            }
        }
        foreach(Block b in blocks)                          //Then fill board array with block ID's using block x and y in blocks list.
        {
            board[b.x, b.y] = b.ID;
        }
        swapEffect = false;                                 //Allow player change direction.   
    }

//*BOARD LOGIC*//

//checkBlocks: Check if block will allow player to select it.

    public bool checkBlock(Block b)
    {
        int x = 0;
        int y = 0;

        if(blocksSelected.Count > 0)
        {
            Block cB = blocksSelected[blocksSelected.Count - 1];        //Get latest block selected in list.
            x = b.x - cB.x;                                             //Find against x and y of block with block in list.
            y = b.y - cB.y;

            // An attack block (1) and an HP block (4) may follow each other in either order. Every
            // other pair must share an ID.
            if((b.ID == 1 && cB.ID == 4) || (b.ID == 4 && cB.ID ==1))   //An attk block and an HP block may follow each other
            {  
            }                                                           //in either order.
            else if(cB.ID != b.ID)                                      //Return false if normal block attempts to select another normal block that isn't the same type as the prev block.
            { 
                return false;
            }
        }
        // With an empty selection x and y stay 0, so the first block is always accepted. After
        // that only the 8 neighbouring cells pass; a diagonal step counts as adjacent.
        if(x > 1 || x < -1 || y > 1 || y < -1)                          //Return false if block is more than 1 unit away from the prev block.
        {
            return false;
        }
        return true;                                                    //Else let block be added to list.
    }

//matchBlocks: Destroy matched blocks and move board blocks if blocks were matched.

    public void matchBlocks()
    {
        foreach(Block b in blocksSelected)
        {
                // Writing 500 before moveBlocks runs is what lets blocks above this cell count it
                // as a gap. Removing each block from blocks here also keeps it out of the move
                // pass and out of the remaining-block count.
                board[b.x, b.y] = 500;          //Set board at blocks x and y if matched to a wall so 
                                                //block doesn't move in board, also remove block from blocks list and destroy it.
                blocks.Remove(b);
                StartCoroutine(b.destroyBlock());
        }
        clearBlocksSelected();                  //Clear selected blocks and lines for next turn.
        clearLines();
        moveBlocks();                           //Move blocks.
    }

//moveBlocks: Moves blocks down when called: ! This is the entire board logic !.

    public void moveBlocks()
    {
        foreach(Block b in blocks)              //Check blocks list and board to see if there are any empty spaces below
        {                                       //the current block and use moveAmt to move blocks.
            for(int i = 0; i < lengthY; i++)
            {
                // moveAmt is the number of emptied cells in the same column with a lower y. With
                // cells 1 and 3 cleared, a block at y=4 falls 2 and a block at y=2 falls 1.
                if(i < b.y && board[b.x,i] == 500)
                {
                    b.moveAmt++;
                }
            }
        }
        foreach(Block b in blocks)              //Call the actual moveRoutine which has the yielding/waiting elements.
        {
            if(b.moveAmt > 0)
            {
                StartCoroutine(b.moveBlock());
            }
        }
        respawnBlocks();                        //Respawn blocks after all blocks have moved down at the end of every turn.
    }

//respawnBlocks: Spawn blocks in their respective position when called.

    public void respawnBlocks()
    {
        int cNBlocks = 0;
        for (int x = 0; x < lengthX; x++)           //Check how many blocks to spawn.
        {
            for(int y = 0; y < lengthY; y++)
            {
                if (board[x,y] == 500)              //There are 500 indexs where there aren't any blocks.
                {                                   //Those 500 indexs need to be replaced with blocks.
                    cNBlocks++;
                }
                // The count is taken once per column at its last y. Each spawned block j fills row
                // lengthY-1-j, so with 2 gaps the new blocks go to rows lengthY-1 and lengthY-2,
                // matching the cells emptied by the fall.
                if (y+1 == lengthY && cNBlocks > 0) //y+1 so that the 5th index counts and total 5 blocks need to be replaced.
                {
                    for (int j = 0; j < cNBlocks; j++)
                    {
                        // A roll of 3 (coin) is rerolled once, then a roll of 4 (HP) is rerolled
                        // once, so both come out less often but can still appear.
                        int bT = Random.Range(0, blockTypes);   //When generating new blocks there is a chance to get an HP block so it is 
                        if(bT == 3) bT = Random.Range(0, blockTypes);    //capped because HP blocks are generated through a certain game mechanic.
                        if(bT == 4) bT = Random.Range(0, blockTypes);    //Similarly there shouldn't be any coins when generating new blocks either.
                        // topScoreUpdate and frenzy override the roll, and frenzy wins when both
                        // are set. Both flags are cleared after this spawn pass, so they affect
                        // one refill only.
                        if(topScoreUpdate) bT = 3;              //If a topscore has been hit it changes blocks to coins until topScore is no longer hit.
                        if(frenzy) bT = 1;                      //If player used frenzy then generate attk blocks only.
                        Transform bP = Instantiate(block.transform, new Vector3(0,0,0), Quaternion.identity) as Transform;
                        bP.SetParent(boardParent.transform, false);
                        bP.GetComponent<RectTransform>().anchoredPosition = new Vector2(w * x , h * (lengthY - 1 - j));
                        Block b = bP.gameObject.GetComponentInChildren<Block>();
                        b.ID = bT;
                        b.x = x;
                        b.y = lengthY - 1 - j;
                        blocks.Add(b);
                    }
                    // The count is reset so the next column starts from zero.
                    cNBlocks = 0;
                }
            }
        }
        frenzy = false;
        topScoreUpdate = false;
        StartCoroutine(refreshBoard());         //Refresh Board.
    }

//Frenzy: Frenzy ability gets triggered when player hits frenzy button, 
//it selects all non-HP blocks on the board all at once.

    public void Frenzy()
    {
        // Frenzy is ignored while a turn is still resolving.
        if(!swapEffect)
        {
        GameControl.controlRef.controlRefSound.HP();
        frenzy = true;
        swapEffect = true;
        // Any half-drawn chain is discarded so only the frenzy selection is scored.
        clearBlocksSelected();
        clearLines();       //Make sure player isn't mid turn before triggering frenzy ability.
        foreach(Block b in blocks)
        {
            if(b.ID != 4)       //Select all non-HP blocks to add to blocksSelected list.
            {
                addBlocksSelected(b);
            }
        }
        statusBlocks();         //Update Status of blocks and character's status.
        matchBlocks();          //Complete actual destroying of blocks, clearing lines, moving and respawning blocks.
        // The attack charge is reset only when the button was interactable. Frenzy itself does not
        // check the button.
        if(character.frenzy.interactable == true)   //Disable button from being used again until it's recharged.
        {
            character.frenzy.interactable = false;
            character.attk = 0;
        }
        }
    }
}
