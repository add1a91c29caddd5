/*
 * Locks every level on enable, then unlocks the first LevelsUnlocked levels (default 1) by
 * restoring their raycasts and hiding their lock overlays. Levels_Lock pairs with Levels by index.
 */
using UnityEngine;

public class LevelChecker : MonoBehaviour
{
    public GameObject[] Levels;
    public GameObject[] Levels_Lock;
    private void OnEnable()
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            Levels[i].GetComponent<UnityEngine.UI.Image>().raycastTarget = false;
            Levels_Lock[i].SetActive(true);
        }

        for (int i = 0; i < PlayerPrefs.GetInt("LevelsUnlocked", 1); i++)
        {
            Levels[i].GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
            Levels_Lock[i].SetActive(false);
        }
    }
}
