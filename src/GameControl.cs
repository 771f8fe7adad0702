using UnityEngine;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// Singleton holding the save data and references to every controller.
/// </summary>
public class GameControl : MonoBehaviour
{//holds all data for the game
    //static reference call to the game data


    public static GameControl controlRef;
    public GUIControl controlRefGUI;
    public MenuControl controlRefMenu;
    public SoundControl controlRefSound;
    public Settings controlRefSettings;
    public CharacterSelect controlRefCharacter;
    public inGame controlRefInGame;

    public int characterNum;
    public Sprite characterTexture;
    public Sprite backgroundTexture;

    public int coins;
    public int topScore;

    public bool soundOn;
    public bool[] characters;


    private void Awake()
    {
        // Set in Awake so other scripts can use controlRef from their own Start methods.
        controlRef = GetComponent<GameControl>();
        Load();
    }

    void Start()
    {
        // The first character is always owned, even when the save file is missing or was written
        // with it unset.
        if (!characters[0])
            characters[0] = true;
    }


    private void OnApplicationQuit()//autosave
    {
        Save();
    }

    public void Save()//save data
    {
        Data data = new Data();
        //save custom data
        data.coins = coins;
        data.topScore = topScore;
        data.soundOn = soundOn;
        // The characters array is stored by reference, not copied.
        data.characters = characters;


        File.WriteAllText(Application.persistentDataPath +
            "/Info.txt", JsonUtility.ToJson(data));//storing all data
    }

    public void Load()//load data
    {
        if(File.Exists(Application.persistentDataPath + "/Info.txt"))//loads data
        {
            Data data = null;
            try
            {
                data = JsonUtility.FromJson<Data>(File.ReadAllText(Application.persistentDataPath +
                    "/Info.txt"));//sets it to mimick the data in data class
            }
            catch (System.ArgumentException)
            {
            }

            if (data != null)
            {
                //sets the game data to the stored file data
                coins = data.coins;
                topScore = data.topScore;
                soundOn = data.soundOn;
                // The saved flags are copied over the characters array, so a save written with
                // fewer characters leaves the rest unowned.
                System.Array.Copy(data.characters, characters, System.Math.Min(data.characters.Length, characters.Length));
            }
        }
        if(soundOn)//sets toggle to show current music setting
        {
            // The toggle is set to the opposite of soundOn, so a checked toggle means muted.
            controlRefSettings.music.GetComponent<Toggle>().isOn = false;
            soundOn = true;
        }
        else
        {
            controlRefSettings.music.GetComponent<Toggle>().isOn = true;
            soundOn = false;
        }
    }
}




[System.Serializable]
class Data//setting the saved information ready for access
{
    public int coins;
    public int topScore;
    public bool soundOn;
    public bool[] characters;
}
