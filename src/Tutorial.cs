/*
 * Loops a tutorial animation. travel fades the lines in one by one, moveWait seconds apart, then
 * fades them all out, waits twice moveWait and starts again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{

    public float moveWait;
    public List<Transform> lines;

    void Start()
    {

        StartCoroutine(travel());
    }

    private IEnumerator travel()
    {
        int i = 0;
        while(i < lines.Count)
        {
            lines[i].GetComponent<Image>().CrossFadeAlpha(1, 1, false);
            yield return new WaitForSeconds(moveWait);
            if(i == lines.Count-1)
            {
                foreach(Transform line in lines)
                {
                    line.GetComponent<Image>().CrossFadeAlpha(0, 1, false);
                }
                yield return new WaitForSeconds(moveWait + moveWait);
            }


            
            i++;
        }
        // Each cycle runs as a fresh coroutine, so i starts from 0 again.
        StartCoroutine(travel());
    }
}
