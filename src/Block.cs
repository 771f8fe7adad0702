/*
 * Acts as one cell on a match board. load turns ID into a type flag and sprite, pointer handlers
 * mark the block selected while a drag is held, and coroutines animate its size and position. The
 * static press and matchesPass flags are shared by every block, so pressing one block lets blocks
 * entered afterwards join the same selection. All scaling is relative to myScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Block : MonoBehaviour
{
    /// <summary>
    /// Grid column and row; destroyBlock and moveBlock multiply them by the parent's cell width and
    /// height to get anchored positions.
    /// </summary>
    public int x;
    public int y;

    /// <summary>
    /// Selects which flag load sets: 0 health, 1 attack, 2 defense, 3 coin, 4 enemy. It also
    /// indexes bTexture.
    /// </summary>
    public int ID;
    public bool health;
    public bool attack;
    public bool defense;
    public bool coin;
    public bool enemy;

    public RectTransform block;
    public RectTransform blockParent;
    public Vector2 myScale;

    public Sprite[] bTexture;
    public Image blockTexture;

    public Enemy E;


    public static bool matchesPass;
    public static bool press;
    public bool selected;

    public float moveSpeed;
    /// <summary>
    /// Rows this block must drop; moveBlock subtracts it from y and then clears it.
    /// </summary>
    public int moveAmt;

    public ParticleSystem particles;

    public bool pulsing;

    public Vector2 hp;
    public Vector2 def;
    public Vector2 attk;
    public Vector2 money;


    private void Start()
    {
        // Has to run before load, because load sets sizeDelta to zero before growing it back.
        myScale = block.sizeDelta;
        load();    
    }

    private void Update()
    {
        // The pulsing flag stays set for the whole coroutine, so Update never stacks pulses; enemy
        // blocks pulse continuously.
        if(enemy && !pulsing)
            StartCoroutine(pulseBlock());       
        
    }



    public void load()//sets the block type from its ID
    {
        if (ID == 0)
        {
            health = true;
        }
        if (ID == 1)
            attack = true;
        if (ID == 2)
            defense = true;
        if (ID == 3)
            coin = true;
        if (ID == 4)
        {
            enemy = true;
            E.enabled = true;
        }
        // Starts at zero size so loadBlock can grow it to full size.
        block.sizeDelta = Vector2.zero;
        blockTexture.sprite = bTexture[ID];
        blockTexture.enabled = true;

        StartCoroutine(loadBlock());
    }


    public void OnUp()
    {
        // Because press is static, releasing over any block ends the drag for all of them.
        matchesPass = true;
        press = false;//mouse up, prompts line destroy and block explosion 
    }

    public void OnDown()
    {
        press = true;//mouse down, prompts line creation
        selected = true;
        particles.Play();
    }

    public void OnEnter()
    {
        // Only blocks entered while the pointer is held join the selection; the hover enlargement
        // below applies either way.
        if (press)
        {
            selected = true;
            particles.Play();
        }
        

        block.sizeDelta = new Vector2(myScale.x * 1.2f, myScale.y *1.2f);
    }
    public void OnExit()
    {
        block.sizeDelta = new Vector2(myScale.x * 1f, myScale.y * 1f);
    }


    public IEnumerator pulseBlock()
    {
        pulsing = true;
        // Shrinks to 85% and grows back at 4 scale units per second, about 0.04 s each way.
        float time = 1;
        while (time >.85f)
        {
            time -= Time.deltaTime * 4;
            block.sizeDelta = new Vector2(myScale.x * time, myScale.y * time);
            yield return null;
        }

        time = .85f;
        while (time < 1)
        {
            time += Time.deltaTime * 4;
            block.sizeDelta = new Vector2(myScale.x * time, myScale.y * time);
            yield return null;
        }
        pulsing = false;
    }

    public IEnumerator loadBlock()
    {
        float time = 0;
        while(time < 1)
        {
            time += Time.deltaTime * 4;
            block.sizeDelta = new Vector2(myScale.x * time, myScale.y * time);
            yield return null;
        }
    }


    public IEnumerator destroyBlock()
    {
        float time = 1;
        // Cell size comes from the parent rect, truncated to whole units.
        int w = (int)blockParent.rect.width;
        int h = (int)blockParent.rect.height;
        Vector2 fromPos = new Vector2(x * w, y * h);
        // For example, with x=2, y=5, moveAmt=2 and a 64x64 cell, this moves from (128,192) to
        // (128,320).
        Vector2 toPos = new Vector2(x * w, (y - moveAmt) * h);

        while (time > 0)
        {
            time -= Time.deltaTime * 4;
            block.sizeDelta = new Vector2(myScale.x * time, myScale.y * time);
            blockParent.anchoredPosition = Vector2.Lerp(fromPos, toPos, time);
            yield return null;
        }

        // Destroying the parent removes this block along with it.
        Destroy(blockParent.gameObject);
    }

    public IEnumerator moveBlock()//to fill the empty space
    {

        float time = 0;
        int w = (int)blockParent.rect.width;
        int h = (int)blockParent.rect.height;
        Vector2 fromPos = new Vector2(x * w, y * h);
        Vector2 toPos = new Vector2(x * w, (y - moveAmt) * h);

        while (time < 1)
        {
            // Progress is moveSpeed per second, so moveSpeed 2 gives a half-second slide.
            time += Time.deltaTime * moveSpeed;
            blockParent.anchoredPosition = Vector2.Lerp(fromPos, toPos, time);
            yield return null;
        }
        time = 0;
        // y changes only after the slide, so during it x and y still name the old cell; clearing
        // moveAmt stops a repeat call from moving again.
        y -= moveAmt;
        moveAmt = 0;
    }

}
