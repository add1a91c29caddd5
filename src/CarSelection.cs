using UnityEngine;

/// <summary>
/// The car selection panel: a car's button picks that car if it is unlocked ("Cars" counts the
/// unlocked cars), shows it, and keeps it in GameManager.Car_Index for the race.
/// </summary>
public class CarSelection : MonoBehaviour {
    public GameObject[] cars;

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
