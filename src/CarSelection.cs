using UnityEngine;

/// <summary>
/// The car selection panel: a car's button picks that car if it is unlocked ("Cars" counts the
/// unlocked cars), shows it, and keeps it in GameManager.Car_Index for the race. The panel shows
/// the chosen car whenever it opens.
/// </summary>
public class CarSelection : MonoBehaviour {
    public GameObject[] cars;

    void OnEnable()
    {
        SelectCar(GameManager.Car_Index);
    }

    public void SelectCar(int index)
    {
        if (index < PlayerPrefs.GetInt("Cars", 1))
        {
            for (int i = 0; i < cars.Length; i++)
            {
                cars[i].SetActive(i == index);
            }
            GameManager.Car_Index = index;
        }
    }
}
