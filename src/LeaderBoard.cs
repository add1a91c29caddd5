/*
 * Builds a ranked list on enable. The Player object is inserted into Positions at a slot derived
 * from the Player_Position PlayerPref, and the list is trimmed back to its length. Slot sprites
 * are then reapplied, and a coroutine reveals the entries one by one while enabling challenge
 * buttons. Btn_Challenge loads the chosen rival's scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LeaderBoard : MonoBehaviour
{
    public GameObject Player;
    public int Player_Position;
    public GameObject Parent_Obj;
    public List<GameObject> Positions = new List<GameObject>();
    public List<GameObject> Challenge_Button = new List<GameObject>();
    public List<Sprite> Position_Sprite = new List<Sprite>();
   
    void OnEnable()
    {
        for (int i = 0; i < Positions.Count; i++)
        {
            Position_Sprite.Add(Positions[i].GetComponent<Image>().sprite);
        }

        for (int i = 0; i < Challenge_Button.Count; i++)
        {
            Challenge_Button[i].SetActive(false);
        }
        
        Player_Position = PlayerPrefs.GetInt("Player_Position",0);
        // The stored value counts from the bottom: stored 2 gives slot 7, and the default 0 gives
        // slot 9.
        Player_Position = 9 - Player_Position;
        // The player is placed once; on a later enable the list already holds the player.
        if (!Positions.Contains(Player))
        {
            Positions.Insert(Player_Position, Player);
            // Removing the last entry keeps Positions at its original count after the insert.
            Positions.RemoveAt(Positions.Count-1);
        }

        for (int i = 0; i < Positions.Count; i++)
        {
            Positions[i].SetActive(false);
            if (Positions[i].gameObject.name != Player.gameObject.name)
            {
                // Sprites stay with slots, not objects. Position_Sprite was read before the
                // insert, so a shifted rival takes the sprite of its new slot. The player is told
                // apart by object name.
                Positions[i].GetComponent<Image>().sprite = Position_Sprite[i];
            }
        }
        StartCoroutine(GenerateLeaderBoard());
    }

    IEnumerator GenerateLeaderBoard()
    {
        for (int i = 0; i < Positions.Count; i++)
        {
            // Example: slot 7 enables challenge buttons from index 6 to the end of the list.
            if (i >= Player_Position - 1)
            {
                Challenge_Button[i].SetActive(true);
            }
            Positions[i].transform.SetParent(Parent_Obj.transform);
           
            Positions[i].SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void Btn_Challenge(int Index)
    {
        GameManager.Enemy_Index = Index -1;
        // Index is one-based: button 3 loads build scene 2 and sets Enemy_Index to 2.
        SceneManager.LoadScene(Index-1);
    }
}
