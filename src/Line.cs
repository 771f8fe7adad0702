/*
 * Draws the connector between two matched blocks. placeLine centres the line object between two
 * grid cells and enables the image for their direction, and destroyLine later shrinks that image
 * and destroys the object. placeLine must run first, since it sets both line and the myScale that
 * destroyLine scales from.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Line : MonoBehaviour
{//script attached to line object during match of blocks

    public RectTransform line;
    public RectTransform lineParent;
    public Vector3 myScale;

    public Image lineHorizontal;
    public Image lineVertical;
    public Image lineAscend;
    public Image lineDescend;



    void Start()
    {
        
    }


    public void placeLine(Vector2 block1, Vector2 block2, int w, int h)//setting the center point of the line with the image that corresponds to the orientation
    {
        // Midpoint in cell units times cell size: blocks (1,2) and (2,3) with 64-unit cells put
        // the centre at (96,160).
        float x = (block1.x + block2.x) *.5f * w;
        float y = (block1.y + block2.y) * .5f * h;

        lineParent.anchoredPosition = new Vector2(x, y);

        // The checks are independent, and for two distinct cells exactly one matches; both
        // vertical cases share one image, as do both horizontal ones.
        if (block1.x == block2.x && block1.y < block2.y)//linevertical
        {
            lineVertical.enabled = true;
            line = lineVertical.GetComponent<RectTransform>();
        }
        if (block1.x == block2.x && block1.y > block2.y)//linevertical
        {
            lineVertical.enabled = true;
            line = lineVertical.GetComponent<RectTransform>();
        }


        if (block1.x < block2.x && block1.y == block2.y)//linehorizontal
        {
            lineHorizontal.enabled = true;
            line = lineHorizontal.GetComponent<RectTransform>();
        }
        if (block1.x > block2.x && block1.y == block2.y)//linehorizontal
        {
            lineHorizontal.enabled = true;
            line = lineHorizontal.GetComponent<RectTransform>();
        }


        // Up-right and down-left use the ascending image; up-left and down-right use the
        // descending one.
        if (block1.x < block2.x && block1.y < block2.y)//lineascend
        {
            lineAscend.enabled = true;
            line = lineAscend.GetComponent<RectTransform>();
        }
        if (block1.x > block2.x && block1.y < block2.y)//linedescend
        {
            lineDescend.enabled = true;
            line = lineDescend.GetComponent<RectTransform>();
        }


        if (block1.x < block2.x && block1.y > block2.y)//linedescend
        {
            lineDescend.enabled = true;
            line = lineDescend.GetComponent<RectTransform>();
        }
        if (block1.x > block2.x && block1.y > block2.y)//lineascend
        {
            lineAscend.enabled = true;
            line = lineAscend.GetComponent<RectTransform>();
        }
        myScale = line.localScale;
    }



    public IEnumerator destroyLine()//matched blocks and line shrink to nothing
    {
        float time = 1;

        while (time > 0)
        {
            // Scale falls at 4 per second, so the line vanishes in about a quarter second, the
            // same rate the blocks shrink in destroyBlock.
            time -= Time.deltaTime * 4;
            line.localScale = new Vector3(myScale.x * time, myScale.y * time, 1);
            yield return null;
        }
        Destroy(lineParent.gameObject);
    }

}
