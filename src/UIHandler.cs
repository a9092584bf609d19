/*
 * Holds the menu objects and the coin counter text, opens the main menu on Start, and decides
 * whether the special offer panel appears.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIHandler : MonoBehaviour
{
    public static UIHandler Instance;

    public GameObject Menu_MainMenu;
    public GameObject Menu_CoinShop;
    public GameObject Menu_TraysFinished;
    public GameObject Menu_SpecialOffer;
    public GameObject Menu_RecipeShop;
    public GameObject Menu_GrillShop;

    public Text UI_Coins;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ShowMenu(Menu_MainMenu);

        ShowSpecialOffer();
    }

    /// <summary>
    /// Copies CookingHandler.Coins into the text; the label does not refresh by itself.
    /// </summary>
    public void SetCoins()
    {
        UI_Coins.text = CookingHandler.Instance.Coins.ToString();
    }

    public void ShowMenu(GameObject GO)
    {
        GO.SetActive(true);
    }

    public void HideMenu(GameObject GO)
    {
        GO.SetActive(false);
    }

    public void ShowCoinShop()
    {
        ShowMenu(Menu_CoinShop);

        ShowSpecialOffer();
    }

    public void ShowSpecialOffer()
    {
        //offer always start turned off
        //every 2nd time it shows
        //after that, the counter resets to 0 and then showing it again

        PlayerPrefs.SetInt("ShowSpecialOffer", PlayerPrefs.GetInt("ShowSpecialOffer") + 1);
        // The counter persists across sessions. Starting from 0, the first call stores 1 and hides
        // the panel; the second stores 2, resets it to 0 and shows the panel.
        if (PlayerPrefs.GetInt("ShowSpecialOffer") >= 2)
        {
            PlayerPrefs.SetInt("ShowSpecialOffer", 0);
            ShowMenu(Menu_SpecialOffer);
        }
        else
        {
            HideMenu(Menu_SpecialOffer);
        }
    }
}
