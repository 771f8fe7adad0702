/*
 * Shows the player's stats panel. matchBlocks applies a matched block type to hp, attack or
 * defense, plays a sound through GameControl and animates the matching bar, while Update clamps
 * each stat to 0..max every frame. Low health shows a flickering damage overlay, attack
 * overflowing its maximum enables frenzy, and hp reaching zero from an enemy hit triggers game
 * over. startGame should run first to hide the overlay and size the bars.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Character : MonoBehaviour
{//stores all character information

    public Image pTexture;
    public Image pShadow;
    public Text pName;
    public Text pPrice;
    public Image cIcon;
    public float hp;
    public float attk;
    public float def;

    public float maxHp;
    public float maxAttk;
    public float maxDef;

    public Image statusHpImg;
    public Image statusAttkImg;
    public Image statusDefImg;

    public RectTransform statusHp;
    public RectTransform statusAttk;
    public RectTransform statusDef;

    public Button frenzy;
        
    public Image damage;
    public Color norm;
    public Color fade;
    public Color tempColor;


    public void startGame()
    {
        damage.enabled = false;
        // Bar width is the stat's fraction of its maximum; hp 30 of 120 gives scale x 0.25.
        statusHp.localScale = new Vector3(hp / maxHp, 1, 1);
        statusAttk.localScale = new Vector3(attk / maxAttk, 1, 1);
        statusDef.localScale = new Vector3(def / maxDef, 1, 1);
    }




    void Update()
    {//prevents characters from going below or above zero
        if (def < 0)
            def = 0;

        if (hp < 0)
            hp = 0;

        if (attk < 0)
            attk = 0;

        if (def > maxDef)
            def = maxDef;

        if (hp > maxHp)
            hp = maxHp;

        if (attk > maxAttk)
        {
            attk = maxAttk;
            // Frenzy becomes usable only when attack overflows its maximum; inGame.Frenzy turns it
            // off again.
            frenzy.interactable = true;
        }
        // Below a quarter of max health the overlay swings between norm and fade, and PingPong's
        // length is rerolled each frame between 0.5 and 0.8.
        if(hp < maxHp * .25f)
        {
            damage.enabled = true;
            damage.color = Color32.Lerp(norm, fade, Mathf.PingPong(Time.time, Random.Range(.5f, .8f)));
        }
        else
        {
            damage.enabled = false;
        }
    }

    public IEnumerator matchBlocks(int ID, int amt)//used to modify the status bars
    {
        float time = 0;
        if(ID == 0 || ID == 4)//health status
        {
            if(ID == 4)//enemy attacking
            {
                GameControl.controlRef.controlRefSound.Hit();
                // Damage is divided by defense and truncated: amt 10 with def 3 removes 3 hp, and
                // with def 0 the full 10 hits.
                if(def > 0)
                    hp -= (int)(amt / def);
                else
                    hp -= amt;
                if(hp <= 0)
                    destroyCharacter();
            }
            else //player health gain
            {
                GameControl.controlRef.controlRefSound.Cure();
                hp += amt;

            }


            // The value is already applied; this loop only redraws the bar each frame for about a
            // quarter second, so Update's clamping shows in later frames.
            while (time < 1)
        {
            time += Time.deltaTime * 4;
            statusHp.localScale = new Vector3(hp / maxHp, 1, 1);
            yield return null;
        }
        }



        if (ID == 1)//attack status
        {
            attk += amt;
            GameControl.controlRef.controlRefSound.Attk();
            while (time < 1)
            {
                time += Time.deltaTime * 4;
                statusAttk.localScale = new Vector3(attk / maxAttk, 1, 1);
                yield return null;
            }
        }


        // ID 4 runs the health branch and then this defense branch, so a hit also lowers def by
        // amt after the hp damage used the old def.
        time = 0;
        if (ID == 2 || ID == 4)//defense status
        {
            if(ID == 4)//attack applied to character defense
            {
                def -= amt;
            }
            else//character defense gain

            { GameControl.controlRef.controlRefSound.DF();
                def += amt;
            }


            while (time < 1)
        {
            time += Time.deltaTime * 4;
            statusDef.localScale = new Vector3(def / maxDef, 1, 1);
            yield return null;
        }
        }
    }



    public void destroyCharacter()
    {
        // Game over is requested first, then portrait and shadow fade almost to transparent over
        // two seconds.
        GameControl.controlRef.controlRefInGame.GameOver();
        pTexture.CrossFadeAlpha(.01f, 2, false);
        pShadow.CrossFadeAlpha(.01f, 2, false);
    }


}
