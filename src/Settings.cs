using UnityEngine;

public class Settings : MonoBehaviour
{//settings panel in customer view

    public Transform music;
    public Sprite musicOn;
    public Sprite musicOff;

    public void Close()
    {
        GameControl.controlRef.controlRefGUI.clearGUI();
        GameControl.controlRef.controlRefGUI.changeGUI("menu");
    }


    /// <summary>
    /// This flips only the flag; SoundControl.Update reads it to turn the AudioSource on or off.
    /// </summary>
    public void MusicOnOff()
    {
        if (!GameControl.controlRef.soundOn)//off to on
        {
            GameControl.controlRef.soundOn = true;
        }
        else//on to off
        {
            GameControl.controlRef.soundOn = false;
        }
    }
}
