/*
 * Steps through the tutorial pages one at a time. The first page is shown only while the
 * ShowTutorial PlayerPrefs value is 0 or unset, and the value is set to 1 after the last page so
 * the tutorial is not shown again.
 */
using UnityEngine;

public class TutorialHandler : MonoBehaviour 
{
    public static TutorialHandler Instance;

    public GameObject[] TutorialPages;
    int CurrentPage;

	void Awake()
    {
        Instance = this;

        for (int i = 0; i < TutorialPages.Length; i++)
            TutorialPages[i].SetActive(false);
    }
	
	public void CheckTutorial()
    {
        if(PlayerPrefs.GetInt("ShowTutorial") == 0)
        {
            CurrentPage = 0;
            TutorialPages[CurrentPage].SetActive(true);
        }
    }

    public void NextPage()
    {
        for (int i = 0; i < TutorialPages.Length; i++)
            TutorialPages[i].SetActive(false);

        CurrentPage += 1;

        if (CurrentPage >= TutorialPages.Length)
        {
            Debug.Log("Tutorial Finished");
            PlayerPrefs.SetInt("ShowTutorial", 1);
        }
        else
            TutorialPages[CurrentPage].SetActive(true);
    }

}
