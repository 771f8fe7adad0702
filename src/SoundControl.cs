/*
 * Plays sound effects through one AudioSource using request flags. Each effect method clears
 * soundClipBool, sets its own slot and raises newSoundClip, and Update plays that slot's clip on
 * the next frame. Awake must fill the slot tables from the inspector clips before any request;
 * slots 0 to 10 are filled. Update also enables or disables the source from GameControl's soundOn
 * every frame. Click cycles slot 0 through thirteen click variants in order.
 */
using UnityEngine;

public class SoundControl : MonoBehaviour
{//handles sound effects

    public static SoundControl soundControlRef;
    public AudioSource sourceSound;

    public AudioClip click;
    public AudioClip click1;
    public AudioClip click2;
    public AudioClip click3;
    public AudioClip click4;
    public AudioClip click5;
    public AudioClip click6;
    public AudioClip click7;
    public AudioClip click8;
    public AudioClip click9;
    public AudioClip click10;
    public AudioClip click11;
    public AudioClip click12;
    public AudioClip click13;

    public AudioClip coin;
    public AudioClip purchase;
    public AudioClip tap;
    public AudioClip timer;
    public AudioClip well;

    public AudioClip attk;
    public AudioClip cure;
    public AudioClip df;
    public AudioClip hit;
    public AudioClip hp;
    public AudioClip screenMove;


    public bool newClip;
    private bool[] musicClipBool;
    private AudioClip[] musicClipArray;

    private bool[] inGameBool;
    private AudioClip[] inGameArray;

    public bool newSoundClip;
    private bool[] soundClipBool;
    private AudioClip[] soundClipArray;

    private bool[] clickBool;
    private AudioClip[] clickArray;


    public bool pause;


    private void Awake()
    {
        
        // Only one flag should be true at a time, so refreshSoundClip runs here and at the start
        // of every request.
        soundClipBool = new bool[22];//array for styles of soundClip(sfx)
        refreshSoundClip();//disables everything so only the currently active clip is played

        soundClipArray = new AudioClip[22];
        soundClipArray[0] = click;
        soundClipArray[1] = coin;

        soundClipArray[2] = purchase;
        soundClipArray[3] = tap;
        soundClipArray[4] = well;

        soundClipArray[5] = attk;
        soundClipArray[6] = cure;
        soundClipArray[7] = df;
        soundClipArray[8] = hit;
        soundClipArray[9] = hp;
        soundClipArray[10] = screenMove;








        clickBool = new bool[13];
        refreshClick();

        clickArray = new AudioClip[13];
        clickArray[0] = click1;
        clickArray[1] = click2;
        clickArray[2] = click3;
        clickArray[3] = click4;
        clickArray[4] = click5;
        clickArray[5] = click6;
        clickArray[6] = click7;
        clickArray[7] = click8;
        clickArray[8] = click9;
        clickArray[9] = click10;
        clickArray[10] = click11;
        clickArray[11] = click12;
        clickArray[12] = click13;
    }


    public void Update()
    {
        if (GameControl.controlRef.soundOn)//sound is on
        {
            // Disabling the AudioSource, rather than lowering volume, stops any clip already
            // playing.
            if (!sourceSound.enabled)
            {
                sourceSound.enabled = true;
            }
        }
        else//sound is off
        {
            if (sourceSound.enabled)//not off
                sourceSound.enabled = false;
        }

        // newSoundClip is cleared only inside this block, so a request made while sound is off
        // stays pending and plays once sound is switched back on.
        if (sourceSound.enabled)
        {
            if (newSoundClip)//if the soundclip changes, goes through the list to find the true one
            {
                newSoundClip = false;
               
                // The loop keeps going after a match, so if several flags were set the last one's
                // clip would be the one left playing.
                for (int i = 0; i < soundClipBool.Length; i++)
                {
                    if (soundClipBool[i])
                    {
                        // Assigning the clip and calling Play restarts the source, cutting off any
                        // effect still sounding; several requests in one frame play only the last.
                        sourceSound.clip = soundClipArray[i];
                        sourceSound.Play();
                    }
                }
            }
        }



    }




    public void refreshSoundClip()//turns all off
    {
        for (int i = 0; i < soundClipBool.Length; i++)
        {
            soundClipBool[i] = false;
        }
    }
    public void refreshClick()//turns all off
    {
        for (int i = 0; i < clickBool.Length; i++)
        {
            clickBool[i] = false;
        }
    }




    public void Click()
    {
        refreshSoundClip();
        soundClipBool[0] = true;//sets the new clip that will be played
        // Uses the first unused variant: after seven clicks, the eighth plays click8. When all
        // thirteen are used, the list is reset and the scan restarts.
        for (int i = 0; i < clickBool.Length; i++)
        {
            if (!clickBool[i])//click random off the list
            {
                clickBool[i] = true;
                // This overwrites the click clip that Awake put in slot 0, so from the first call
                // on slot 0 holds a variant.
                soundClipArray[0] = clickArray[i];
                newSoundClip = true;
                break;//get out of loop
            }
            else if (i == clickBool.Length-1)//end of list
            {
                refreshClick();//reset the click list (turning all clicks off)
                // Once the loop's i++ runs this becomes 0, so the next round starts at the first
                // variant.
                i = -1;
            }
        }
    }

    /// <summary>
    /// The remaining methods differ only in slot: coin 1, purchase 2, tap 3, well 4, attk 5, cure
    /// 6, df 7, hit 8, hp 9, screenMove 10.
    /// </summary>
    public void Coin()
    {
        refreshSoundClip();
        soundClipBool[1] = true;
        newSoundClip = true;
    }

    public void Purchase()
    {
        refreshSoundClip();
        soundClipBool[2] = true;
        newSoundClip = true;
    }

    public void Tap()
    {
        refreshSoundClip();
        soundClipBool[3] = true;
        newSoundClip = true;
    }

    public void Well() 
    {
        refreshSoundClip();
        soundClipBool[4] = true;
        newSoundClip = true;
    }

    public void Attk()
    {
        refreshSoundClip();
        soundClipBool[5] = true;
        newSoundClip = true;
    }

    public void Cure()
    {
        refreshSoundClip();
        soundClipBool[6] = true;
        newSoundClip = true;
    }
    public void DF()
    {
        refreshSoundClip();
        soundClipBool[7] = true;
        newSoundClip = true;
    }

    public void Hit()
    {
        refreshSoundClip();
        soundClipBool[8] = true;
        newSoundClip = true;
    }
    public void HP()
    {
        refreshSoundClip();
        soundClipBool[9] = true;
        newSoundClip = true;
    }
    public void ScreenMove()
    {
        refreshSoundClip();
        soundClipBool[10] = true;
        newSoundClip = true;
    }
}
