/*
 * Holds an enemy's health, defense, speed, luck and text labels; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{

    public int health;
    public int defense;
    public int speed;
    public int luck;

    public Text hp;
    public Text def;


    void Start()
    {
       
    }

    void Update()
    {
        
    }


}
