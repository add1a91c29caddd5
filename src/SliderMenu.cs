using UnityEngine;

/// <summary>
/// The rival slider of the menu: one page is shown at a time.
/// </summary>
public class SliderMenu : MonoBehaviour {
    public GameObject[] pages;
    public int currentPage;

    public void NextButton()
    {
        if (currentPage < pages.Length - 1)
        {
            pages[currentPage].SetActive(false);
            currentPage++;
            pages[currentPage].SetActive(true);
        }
    }
}
