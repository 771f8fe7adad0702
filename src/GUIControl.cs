/*
 * Switches the visible canvas panel: callers run clearGUI to hide every main panel and then
 * changeGUI to show one by name. The two prompt overlays are toggled separately. Awake shows the
 * menu at launch.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GUIControl : MonoBehaviour
{
    public GameObject inGamePrompt;
    public GameObject characterSelectPrompt;

    public GameObject characterSelect;
    public GameObject menu;
    public GameObject inGame;
    public GameObject settings;


    public void Awake()
    {
        clearGUI();
        menu.SetActive(true);//first prompt in game
    }
    public void clearGUI()
    {
        //disables all prompts, called before changeGUI
        inGamePrompt.SetActive(false);
        characterSelect.SetActive(false);
        menu.SetActive(false);
        inGame.SetActive(false);
        settings.SetActive(false);
    }


    public void inGamePromptSwitch(bool pause)//open or close prompt
    {
        inGamePrompt.SetActive(pause);
    }

    public void characterSelectPromptSwitch(bool pause)//open or close prompt
    {
        characterSelectPrompt.SetActive(pause);
    }




    public void changeGUI(string open)//for switching canvas panels
    {
        // An unknown name matches no case and leaves every panel hidden after clearGUI. "inGame"
        // also plays a transition sound and starts the round.
        switch (open)
        {
            case "characterSelect":
                characterSelect.SetActive(true);
                break;
            case "menu":
                menu.SetActive(true);
                break;
            case "inGame":
                GameControl.controlRef.controlRefSound.ScreenMove();
                inGame.SetActive(true);
                GameControl.controlRef.controlRefInGame.startGame();
                break;
            case "settings":
                settings.SetActive(true);
                break;
        }
    }
}
