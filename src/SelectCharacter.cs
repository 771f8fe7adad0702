/*
 * Displays one playable character card. Start shows it owned or greyed with a price, based on
 * GameControl's characters flag at ID. Tapping an owned card stores its ID, sprite and matching
 * background in GameControl, then switches to the in-game panel. Tapping an unowned card opens the
 * purchase prompt through CharacterSelect. ID and display data are set by
 * CharacterSelect.addCharacter right after instantiation, before Start runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectCharacter : MonoBehaviour
{//prefab character information from other characters

    public Image pTexture;
    public Text pName;
    public Text pPrice;
    public Image cIcon;

    public Sprite[] playerTexture;
    public string[] playerName;
    public int[] playerPrice;

    /// <summary>
    /// Indexed by group: each bgN lists the character IDs that use backgroundTexture[N].
    /// </summary>
    public Sprite[] backgroundTexture;
    public int[] bg0;
    public int[] bg1;
    public int[] bg2;
    public int[] bg3;
    public int[] bg4;
    public int[] bg5;
    public int[] bg6;
    public int[] bg7;



    public int ID;
    public Material Grey;
    public ParticleSystem buyParticle;

    public void Start()
    {
        if (GameControl.controlRef.characters[ID])
            owned();
        else
            notOwned();
    }

    public void startGame()
    {
        GameControl.controlRef.controlRefSound.Tap();
        if (GameControl.controlRef.characters[ID])
        {
            GameControl.controlRef.characterNum = ID;
            GameControl.controlRef.characterTexture = pTexture.sprite;
            loadBackground();
            GameControl.controlRef.controlRefGUI.clearGUI();
            GameControl.controlRef.controlRefGUI.changeGUI("inGame");
        }
        else
        {
            Buy();
        }

    }

    public void loadBackground()
    {
        // All eight lists are scanned without stopping, so an ID listed in several gets the last
        // match (bg7 over bg0). An ID in none leaves the previous background in GameControl.
        foreach (int i in bg0)
        {
            if(i == ID)
                GameControl.controlRef.backgroundTexture = backgroundTexture[0];
        }
        foreach (int i in bg1)
        {
            if (i == ID)
                GameControl.controlRef.backgroundTexture = backgroundTexture[1];
        }
        foreach (int i in bg2)
        {
            if (i == ID)
                GameControl.controlRef.backgroundTexture = backgroundTexture[2];
        }
        foreach (int i in bg3)
        {
            if (i == ID)
                GameControl.controlRef.backgroundTexture = backgroundTexture[3];
        }
        foreach (int i in bg4)
        {
            if (i == ID)
                GameControl.controlRef.backgroundTexture = backgroundTexture[4];
        }
        foreach (int i in bg5)
        {
            if (i == ID)
                GameControl.controlRef.backgroundTexture = backgroundTexture[5];
        }
        foreach (int i in bg6)
        {
            if (i == ID)
                GameControl.controlRef.backgroundTexture = backgroundTexture[6];
        }
        foreach (int i in bg7)
        {
            if (i == ID)
                GameControl.controlRef.backgroundTexture = backgroundTexture[7];
        }
    }

    public void owned()
    {
        pName.color = Color.white;
        // Clears the price, and the lines below remove the Grey material and fade the coin icon
        // out almost at once.
        pPrice.text = string.Empty;

        cIcon.CrossFadeAlpha(0.01f, .01f, false);
        pTexture.material = null;
    }

    public void notOwned()
    {
        pTexture.material = Grey;
        pPrice.text = playerPrice[ID].ToString();
        pName.color = new Color(.3f, .4f, .6f);//steel color   

        cIcon.CrossFadeAlpha(1, 1, false);//coin appears when not owned
    }







    public void Buy()
    {
        GameControl.controlRef.controlRefGUI.characterSelectPromptSwitch(true);//open prompt
        // The price is read back from the label notOwned wrote, so it equals playerPrice[ID];
        // having exactly that many coins counts as affordable.
        if (GameControl.controlRef.coins < int.Parse(pPrice.text))
        {
            GameControl.controlRef.controlRefCharacter.Expensive(ID);
        }
        else
        {        
            GameControl.controlRef.controlRefCharacter.notExpensive(ID);
            buyParticle.Play();
        }
    }

}
