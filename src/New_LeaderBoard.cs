/*
 * Shows rival state for the challenge list. openRivals runs on every enable and turns on challenge
 * buttons and defeated labels based on the LevelsUnlocked PlayerPref. setCurrentReferences records
 * the picked opponent's name in a static for the race and shows that rival's car.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class New_LeaderBoard: MonoBehaviour
{
    public string[] opponentNames;
    public GameObject[] cars;
    public GameObject[] defeatedText;
    public int playerPosition;
    public string currentPlayerName;
    public List<GameObject> Challenge_Button = new List<GameObject>();
    void OnEnable()
    {
        openRivals();
    }
    public void setCurrentReferences(int index)
    {
        MainMenuController.opponentName = opponentNames[index];
        Debug.Log(MainMenuController.opponentName);
        currentPlayerName = opponentNames[index];
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i].SetActive(false);
        }
        // The car index is one above the opponent index, so opponent 0 shows cars[1]; index 9 or
        // above leaves every car hidden.
        if (index < 9)
        {
            cars[index + 1].SetActive(true);
        }
    }
    public void openRivals()
    {
        playerPosition = PlayerPrefs.GetInt("LevelsUnlocked", 1);
        for (int i = 0; i < Challenge_Button.Count; i++)
        {
            Challenge_Button[i].GetComponent<Button>().interactable = false;
        }
        // Example: LevelsUnlocked 3 makes buttons 0 to 2 interactable and shows defeated labels 0
        // and 1, leaving the newest open rival undefeated.
        for (int i = 0; i < playerPosition; i++)
        {
            Challenge_Button[i].GetComponent<Button>().interactable = true;
        }
        for (int i = 0; i < playerPosition - 1; i++)
        {
            defeatedText[i].SetActive(true);
        }
    }
}
