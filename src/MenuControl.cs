/*
 * Handles the main menu buttons. Each plays the tap sound, then either hides all panels and shows
 * character select or settings, or saves game data before quitting.
 */
using UnityEngine;

public class MenuControl : MonoBehaviour
{//main menu buttons

    public void EnterDungeon()
    {//character select prompt panel opens
        GameControl.controlRef.controlRefSound.Tap();
        GameControl.controlRef.controlRefGUI.clearGUI();
        GameControl.controlRef.controlRefGUI.changeGUI("characterSelect");
    }


    public void Settings()
    {
        GameControl.controlRef.controlRefSound.Tap();
        GameControl.controlRef.controlRefGUI.clearGUI();
        GameControl.controlRef.controlRefGUI.changeGUI("settings");
    }

    public void Exit()
    {
        GameControl.controlRef.controlRefSound.Tap();
        GameControl.controlRef.Save();
        Application.Quit();
    }
}
