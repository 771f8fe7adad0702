using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class CharacterSelect : MonoBehaviour
{//handles UI customer view and purchase behavior

    /// <summary>
    /// A new prefab copy is made for each character, laid out side by side in the scroll view by
    /// its index.
    /// </summary>
    public Transform character;//prefab
    public List<Transform> characterGroup;
    public Transform characterParent;//holds prefab characters together in the ScrollRect
    public Text coins;
    public Text promptText;
    public Button ok;
    public Button exit;
    public int ID;
    public int coinPack;//coins in one purchased pack




    void Start()
    {//loads all characters in ScrollRect
        for (int c = 0; c < GameControl.controlRef.characters.Length; c++)
            addCharacter(c);
    }

    void Update()
    {
        coins.text = GameControl.controlRef.coins.ToString();//updates coin label
    }


    public void addCharacter(int index)
    {
        Transform tempCharacter = (Transform)Instantiate(character.transform, new Vector3(0, 0, 0), Quaternion.identity);        
        characterGroup.Add(tempCharacter);
        tempCharacter.SetParent(characterParent, false);

        // The x position is the prefab width times the index, for example 200 px wide puts index 3
        // at x=600.
        tempCharacter.GetComponent<RectTransform>().anchoredPosition = new Vector2(tempCharacter.GetComponent<RectTransform>().rect.width * index, tempCharacter.GetComponent<RectTransform>().anchoredPosition.y);

        // Tagged so that these copies can be found by tag later.
        tempCharacter.tag = "delete";
        SelectCharacter selection = tempCharacter.GetComponent<SelectCharacter>();
        selection.pName.text = selection.playerName[index];
        selection.pTexture.sprite = selection.playerTexture[index];
        selection.ID = index;
    }

    public void buyCoins()
    {
        GameControl.controlRef.controlRefSound.Tap();
        if (Store.Purchase("coinPack"))
        {
            GameControl.controlRef.coins += coinPack;
            GameControl.controlRef.Save();
        }
        else
        {
            GameControl.controlRef.controlRefGUI.characterSelectPromptSwitch(true);//open prompt
            promptText.text = "Purchase not made.";
            ok.interactable = false;
        }
    }

    public void notExpensive(int index)//opens prompt tab in customer view
    {//char price less than current coins
        // Stores the pending index that confirmBuy will read.
        ID = index;
        promptText.text = "Buy " + characterGroup[ID].GetComponent<SelectCharacter>().pName.text + "?";
        ok.interactable = true;
    }

    public void Expensive(int index)//opens prompt tab in customer view
    {//char price more than current coins
        ID = index;
        promptText.text = "Not enough coins.";
        ok.interactable = false;
    }



    public void confirmBuy()
    {
        GameControl.controlRef.controlRefSound.Purchase();
        // The price is read back from the label text, so that label must still show the price
        // number when confirmBuy runs.
        GameControl.controlRef.coins -= int.Parse(characterGroup[ID].GetComponent<SelectCharacter>().pPrice.text);
        GameControl.controlRef.characters[ID] = true;
        // Saves straight after buying, so the purchase is kept even if the app is closed without
        // quitting.
        GameControl.controlRef.Save();

        characterGroup[ID].GetComponent<SelectCharacter>().owned();

        GameControl.controlRef.controlRefGUI.characterSelectPromptSwitch(false);

    }
    public void cancelBuy()
    {
        GameControl.controlRef.controlRefGUI.characterSelectPromptSwitch(false);//to close the buy prompt panel
    }
}
