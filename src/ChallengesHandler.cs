/*
 * Tracks progress toward fixed achievements: coin, recipe, customer and overcooked-meat
 * thresholds. The counts it reads are PlayerPrefs counters written by other scripts;
 * Draggable_Ingredient, for example, bumps "OvercookedMeat" when an item burns. CheckChallenges
 * reloads those counters, saves a completion flag for each threshold the first time it is reached,
 * and reveals that achievement's claim button. ShowProgress draws the cached counts onto sliders
 * and "n/target" labels, with saved flags overriding the label. GiveReward and Particles pay out
 * coins through CookingHandler and play the coin effect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChallengesHandler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last ChallengesHandler to wake is the one other scripts reach.
    /// </summary>
    public static ChallengesHandler Instance;

    [Header("Achievements")]
    public Slider Collect200Coins;
    public Slider Collect2500Coins;
    public Slider Bake5Recipes;
    public Slider Bake50Recipes;
    public Slider Bake500Recipes;
    public Slider Help10Customers;
    public Slider Help100Customers;
    public Slider Overcook1Meat;
    public Slider Overcook20Meat;
    public Text Collect200CoinsText;
    public Text Collect2500CoinsText;
    public Text Bake5RecipesText;
    public Text Bake50RecipesText;
    public Text Bake500RecipesText;
    public Text Help10CustomersText;
    public Text Help100CustomersText;
    public Text Overcook1MeatText;
    public Text Overcook20MeatText;

    public GameObject Collect200CoinsButton;
    public GameObject Collect2500CoinsButton;
    public GameObject Bake5RecipesButton;
    public GameObject Bake50RecipesButton;
    public GameObject Bake500RecipesButton;
    public GameObject Help10CustomersButton;
    public GameObject Help100CustomersButton;
    public GameObject Overcook1MeatButton;
    public GameObject Overcook20MeatButton;

    /// <summary>
    /// Cached copies of the PlayerPrefs counters, loaded in Start and reloaded by CheckChallenges;
    /// ShowProgress reads only these, so calling it without a CheckChallenges first shows the
    /// counts as they were at the last load.
    /// </summary>
    int coinsCollected;
    int bakedHamburgers;
    int bakedHotdogs;
    int bakedRecipes;
    int helpedCustomers;
    int overcookedMeat;

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install every counter
        // starts at zero.
        coinsCollected = PlayerPrefs.GetInt("CoinsCollected");
        bakedRecipes = PlayerPrefs.GetInt("BakedRecipes");
        helpedCustomers = PlayerPrefs.GetInt("HelpedCustomers");
        overcookedMeat = PlayerPrefs.GetInt("OvercookedMeat");
    }

    /// <summary>
    /// Coins are added and saved by CookingHandler.AddCoins, which also refreshes the coin display.
    /// </summary>
    public void GiveReward(int Reward)
    {
        CookingHandler.Instance.AddCoins(Reward);
    }

    public void ShowProgress()
    {
        // Achievements that share a counter get the same value; each slider's own range decides
        // how full it looks.
        Collect200Coins.value = coinsCollected;
        Collect2500Coins.value = coinsCollected;
        Bake5Recipes.value = bakedRecipes;
        Bake50Recipes.value = bakedRecipes;
        Bake500Recipes.value = bakedRecipes;
        Help10Customers.value = helpedCustomers;
        Help100Customers.value = helpedCustomers;
        Overcook1Meat.value = overcookedMeat;
        Overcook20Meat.value = overcookedMeat;

        // The label is built from the slider's value after assignment, and Unity clamps
        // Slider.value to its min and max; with a maxValue of 200 and 350 coins collected, the
        // label reads "200/200".
        Collect200CoinsText.text = Collect200Coins.value.ToString() + "/200";
        Collect2500CoinsText.text = Collect2500Coins.value.ToString() + "/2500";
        Bake5RecipesText.text = Bake5Recipes.value.ToString() + "/5";
        Bake50RecipesText.text = Bake50Recipes.value.ToString() + "/50";
        Bake500RecipesText.text = Bake500Recipes.value.ToString() + "/500";
        Help10CustomersText.text = Help10Customers.value.ToString() + "/10";
        Help100CustomersText.text = Help100Customers.value.ToString() + "/100";
        Overcook1MeatText.text = Overcook1Meat.value.ToString() + "/1";
        Overcook20MeatText.text = Overcook20Meat.value.ToString() + "/20";
        
        // These checks run after the progress labels are set, so a saved completion flag always
        // replaces the "n/target" text with "Completed".
        if (PlayerPrefs.GetInt("CoinsCollectedCompleted200") == 1)
        {
            Collect200CoinsText.text = "Completed";
        }
        if (PlayerPrefs.GetInt("CoinsCollectedCompleted2500") == 1)
        {
            Collect2500CoinsText.text = "Completed";
        }
        if (PlayerPrefs.GetInt("BakedRecipesCompleted5") == 1)
        {
            Bake5RecipesText.text = "Completed";
        }
        if (PlayerPrefs.GetInt("BakedRecipesCompleted50") == 1)
        {
            Bake50RecipesText.text = "Completed";
        }
        if (PlayerPrefs.GetInt("BakedRecipesCompleted500") == 1)
        {
            Bake500RecipesText.text = "Completed";
        }
        if (PlayerPrefs.GetInt("HelpedCustomersCompleted10") == 1)
        {
            Help10CustomersText.text = "Completed";
        }
        if (PlayerPrefs.GetInt("HelpedCustomersCompleted100") == 1)
        {
            Help100CustomersText.text = "Completed";
        }
        if (PlayerPrefs.GetInt("OvercookedMeatCompleted1") == 1)
        {
            Overcook1MeatText.text = "Completed";
        }
        if (PlayerPrefs.GetInt("OvercookedMeatCompleted10") == 1)
        {
            Overcook20MeatText.text = "Completed";
        }
    }

    public void CheckChallenges()
    {
        // Reloaded here so the thresholds are tested against the latest saved counts rather than
        // the values cached in Start.
        coinsCollected = PlayerPrefs.GetInt("CoinsCollected");
        bakedRecipes = PlayerPrefs.GetInt("BakedRecipes");
        helpedCustomers = PlayerPrefs.GetInt("HelpedCustomers");
        overcookedMeat = PlayerPrefs.GetInt("OvercookedMeat");

        // The flag is checked first so each button is revealed only in the call where its
        // threshold is first reached; once the flag is saved, later calls leave the button alone.
        // With 2600 coins and neither coin flag set, one call reveals both coin buttons and saves
        // both flags.
        if (PlayerPrefs.GetInt("CoinsCollectedCompleted200") != 1)
        {
            if (coinsCollected >= 200)
            {
                Collect200CoinsButton.SetActive(true);
                PlayerPrefs.SetInt("CoinsCollectedCompleted200", 1);
            }
        }
        if (PlayerPrefs.GetInt("CoinsCollectedCompleted2500") != 1)
        {
            if (coinsCollected >= 2500)
            {
                Collect2500CoinsButton.SetActive(true);
                PlayerPrefs.SetInt("CoinsCollectedCompleted2500", 1);
            }
        }
        if (PlayerPrefs.GetInt("BakedRecipesCompleted5") != 1)
        {
            if (bakedRecipes >= 5)
            {
                Bake5RecipesButton.SetActive(true);
                PlayerPrefs.SetInt("BakedRecipesCompleted5", 1);
            }
        }
        if (PlayerPrefs.GetInt("BakedRecipesCompleted50") != 1)
        {
            if (bakedRecipes >= 50)
            {
                Bake50RecipesButton.SetActive(true);
                PlayerPrefs.SetInt("BakedRecipesCompleted50", 1);
            }
        }
        if (PlayerPrefs.GetInt("BakedRecipesCompleted500") != 1)
        {
            if (bakedRecipes >= 500)
            {
                Bake500RecipesButton.SetActive(true);
                PlayerPrefs.SetInt("BakedRecipesCompleted500", 1);
            }
        }
        if (PlayerPrefs.GetInt("HelpedCustomersCompleted10") != 1)
        {
            if (helpedCustomers >= 10)
            {
                Help10CustomersButton.SetActive(true);
                PlayerPrefs.SetInt("HelpedCustomersCompleted10", 1);
            }
        }
        if (PlayerPrefs.GetInt("HelpedCustomersCompleted100") != 1)
        {
            if (helpedCustomers >= 100)
            {
                Help100CustomersButton.SetActive(true);
                PlayerPrefs.SetInt("HelpedCustomersCompleted100", 1);
            }
        }
        if (PlayerPrefs.GetInt("OvercookedMeatCompleted1") != 1)
        {
            if (overcookedMeat >= 1)
            {
                Overcook1MeatButton.SetActive(true);
                PlayerPrefs.SetInt("OvercookedMeatCompleted1", 1);
            }
        }
        // The 20-meat achievement keeps its saved key "OvercookedMeatCompleted10", so a flag that is
        // already set stays valid.
        if (PlayerPrefs.GetInt("OvercookedMeatCompleted10") != 1)
        {
            if (overcookedMeat >= 20)
            {
                Overcook20MeatButton.SetActive(true);
                PlayerPrefs.SetInt("OvercookedMeatCompleted10", 1);
            }
        }
    }
    
    public void Particles()
    {
        // Integer Random.Range excludes its upper bound, so 10 to 14 coin sprites fly from the
        // coin shop menu's position toward the coin counter's transform.
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, UnityEngine.Random.Range(10, 15), UIHandler.Instance.Menu_CoinShop.GetComponent<RectTransform>().position, UIHandler.Instance.UI_Coins.transform, 1.0f);
    }
}
