/*
 * Runs the kitchen loop and the shop. Recipe and NeededIngredient describe an order as an ordered
 * list of ingredients with ordering rules, and a tray works on its own copy made by CopyRecipe, so
 * adding ingredients never marks the shared recipe asset. Customers call SpawnTray when they reach
 * the counter; each ingredient dropped on a tray goes through Recipe.AddIngredient, which shows
 * the matching piece on the tray's model and then either finishes the tray or refreshes its hint
 * sprites. CookingHandler also holds the saved coin balance, grill level and recipe-pack unlocks
 * in PlayerPrefs, and counts calls to decide when to show the rating prompt and the interstitial.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// One slot in a recipe; IngredientAdded is the only runtime state, and the others are set in the
/// inspector.
/// </summary>
[System.Serializable]
public class NeededIngredient
{
    public CookingHandler.Ingredients Ingredient;
    /// <summary>
    /// While this slot is unfilled, AddIngredient accepts only this ingredient and stops looking at
    /// later slots.
    /// </summary>
    public bool RequiredBeforeContinue;
    /// <summary>
    /// This slot accepts its ingredient only after every earlier slot is filled.
    /// </summary>
    public bool AllPreviousAreRequired;
    [HideInInspector]
    public bool IngredientAdded;

    public Sprite IngredientSprite;
}

/// <summary>
/// Slots are matched in array order, and slot index a matches child a of the tray's recipe object
/// Ingredients array, so both arrays must line up.
/// </summary>
[System.Serializable]
public class Recipe
{
    public string RecipeName;
    public CookingHandler.RecipePacks RecipePack;
    public CookingHandler.RecipeEnum RecipeEnum;

    public NeededIngredient[] Ingredients;
    

    /// <summary>
    /// Returns the first unfilled slot in array order, or null when every slot is filled or the
    /// array is empty.
    /// </summary>
    public NeededIngredient GetFirstNeededIngredient()
    {
        for (int a = 0; a < Ingredients.Length; a++)
        {
            if (Ingredients[a].IngredientAdded == false)
            {
                return Ingredients[a];
            }
        }

        return null;
    }

    public bool NeedIngredient(CookingHandler.Ingredients Ingredient, Tray CurrentTray)
    {
        // AddIngredient still runs its finish check in a dry run; on a recipe that is already
        // complete, TrayFinished's once-only guard keeps it from counting the tray again.
        bool Need = AddIngredient(Ingredient, CurrentTray, true);

        if (Need)
        {
            // Only turns the tray's tap hint on; a false result leaves it as it was.
            CurrentTray.FingerTap.SetActive(true);
        }

        Debug.Log("Need: " + Need);
        return Need;
    }
    
    /// <summary>
    /// Any unfilled slot makes the result false; an empty Ingredients array counts as finished.
    /// </summary>
    public bool CheckRecipeFinished()
    {
        bool Finished = true;
        for (int a = 0; a < Ingredients.Length; a++)
        {
            if (Ingredients[a].IngredientAdded == false)
            {
                Finished = false;
            }
        }

        return Finished;
    }

    /// <summary>
    /// Finds the slot that takes the given ingredient and, unless CheckNeeded is true, fills it and
    /// shows its piece on the tray; the return value says whether a slot would take it. With slots
    /// [Bread (required), Burger, Cheese, Bread (all previous)]: Cheese first is refused at the
    /// required Bread; after Bread, Cheese skips the unfilled Burger and fills slot 2; a second
    /// Bread then stops at slot 3 because Burger is still missing.
    /// </summary>
    public bool AddIngredient(CookingHandler.Ingredients Ingredient, Tray CurrentTray, bool CheckNeeded = false)
    {
        bool NeedToAdd = false;

        

        // Filled slots are skipped, so when the same ingredient appears twice, the first unfilled
        // occurrence is taken.
        for (int a = 0; a < Ingredients.Length; a++)
        {
            if (Ingredients[a].IngredientAdded == false)
            {
                // A matching required slot falls through to the checks below and is filled by the
                // plain match.
                if (Ingredients[a].RequiredBeforeContinue == true)
                {
                    if (Ingredients[a].Ingredient == Ingredient)
                    {
                        
                    }
                    else
                    {
                        Debug.Log("Wrong ingredient for required ingredient");
                        // Breaking here leaves NeedToAdd false, so nothing past an unfilled
                        // required slot can be added.
                        break;
                    }
                }

                // A slot that is not required and does not match is passed over, which lets
                // optional ingredients go on in any order.
                if (Ingredients[a].AllPreviousAreRequired == true)
                {
                    if (Ingredients[a].Ingredient == Ingredient)
                    {
                        bool AllPreviousIngredientsAdded = true;
                        // Scans every earlier slot; one gap anywhere before index a is enough to
                        // refuse.
                        for (int b = 0; b < a; b++)
                        {
                            if (Ingredients[b].IngredientAdded == false)
                            {
                                AllPreviousIngredientsAdded = false;
                            }
                        }

                        if (AllPreviousIngredientsAdded == true)
                        {
                            NeedToAdd = true;
                            if (CheckNeeded == false)
                            {
                                Debug.Log("All previous ingredients have been added, adding current ingredient");
                                // Uses the tray's current recipe object; the slot index picks the
                                // piece to show.
                                CurrentTray.RecipeObjects[CurrentTray.CurrentRecipeObjects].Ingredients[a].SetActive(true);
                                Ingredients[a].IngredientAdded = true;
                            }
                        }
                        else
                        {
                            Debug.Log("Not all previous ingredients have been added");
                        }

                        break;
                    }
                }

                // Plain match: fills the first unfilled slot with this ingredient that the rules
                // above did not stop.
                if (Ingredients[a].Ingredient == Ingredient)
                {
                    NeedToAdd = true;
                    if (CheckNeeded == false)
                    {
                        Debug.Log("Added ingredient");

                        CurrentTray.RecipeObjects[CurrentTray.CurrentRecipeObjects].Ingredients[a].SetActive(true);
                        Ingredients[a].IngredientAdded = true;
                    }

                    break;
                }
            }
        }

        Debug.Log("AddedIngredient " + Ingredient + ": " + NeedToAdd);


        // Runs on every call, dry runs included, so the tray either finishes or gets its sprites
        // refreshed whatever the result.
        if (CheckRecipeFinished())
        {
            Debug.Log("Tray finished");
            CurrentTray.TrayFinished();
        }
        else
        {
            CurrentTray.CheckSprites();
        }

        return NeedToAdd;
    }
}

public class CookingHandler : MonoBehaviour
{
    public enum Ingredients
    {
        Bread,
        Lettuce,
        Burger,
        Cheese,
        Tomato,
        Bacon,
        Hotdog,
        FishBurger,
        Mayonaise,
        Ketchup,
        Mustard,
        Onion,
        Pickle,
        Egg,
        Ham,
        Bagel,
        ChickenBurger,
        Corndog,
        Sparerib,
        ChickenFilet,
        OnionRing,
    }

    public enum RecipeEnum
    {
        HamBurger,
        HotDog,
        FishBurger,
        ChiefBurger,
        ChickenBurger,
        HamBagel,
        EggBagel,
        EggBurger,
        BurgerBagel,
        BigChickenBurger,
        DoubleEggBurger,
        CorndogMenu,
        SpareribMenu,
        ChickenFiletMenu,
        OnionRingsMenu,
        SpareribCorndogCombo,
        ChickenFiletOnionRingsCombo,
        OnionRingsCorndogCombo,
        SpareribChickenFiletCombo,
    }

    public enum RecipePacks
    {
        Standard,
        RecipePack_1,
    }

    /// <summary>
    /// Set in Awake; other scripts read coins, grill level and trays through it.
    /// </summary>
    public static CookingHandler Instance;

    /// <summary>
    /// Trays spawned by SpawnTray; Draggable_Ingredient refreshes only Trays[0].
    /// </summary>
    public List<Tray> Trays = new List<Tray>();
    public Recipe[] Recipes;

    public Draggable_Ingredient[] DraggableIngredients;

    public Customer[] Customers;

    public Transform[] TrayWaypoints;

    public GameObject TrayGO;

    public GameObject GrillFingerTap;

    public SpawnIngredient[] IngredientBowls;

    /// <summary>
    /// Loaded in Awake and saved by AddCoins after every change.
    /// </summary>
    public int Coins;

    public GameObject[] GrillLevelObjects;
    public GameObject[] GrillLevelShop_Purchased;
    public GameObject[] RecipePacks_Purchased;

    /// <summary>
    /// Valid from 1 to the length of GrillLevelObjects, because SetGrillObjects indexes with
    /// Grilllevel minus 1.
    /// </summary>
    public int Grilllevel = 1;

    private void Awake()
    {
        Instance = this;
        // Pack 0 is the Standard pack, so CheckRecipePackUnlocked always reports it unlocked.
        PlayerPrefs.SetInt("RecipePacks_0_Unlocked", 1);
        // Loaded in Awake so that Start methods, such as Draggable_Ingredient's baking-time
        // scaling, read the saved level.
        Grilllevel = PlayerPrefs.GetInt("Grilllevel", 1);
        Coins = PlayerPrefs.GetInt("Coins", 0);
        SetGrillObjects();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any bowls assigned in the inspector with every active SpawnIngredient in the
        // scene.
        IngredientBowls = FindObjectsOfType<SpawnIngredient>();

        GrillFingerTap.SetActive(false);

        // Only one customer is started here; later customers come from further SpawnCustomer
        // calls.
        SpawnCustomer();

        UIHandler.Instance.SetCoins();
        SetRecipesPurchased();

        Firebase.Analytics.FirebaseAnalytics.LogEvent("Gameplay", new Firebase.Analytics.Parameter[] { new Firebase.Analytics.Parameter("Ads", "Interstitial") }); 
    }

    /// <summary>
    /// Linear search returning the first draggable with that ingredient, or null when none matches.
    /// </summary>
    public Draggable_Ingredient GetDraggableIngredient(CookingHandler.Ingredients Ingredient)
    {
        for (int a = 0; a < DraggableIngredients.Length; a++)
        {
            if (DraggableIngredients[a].Ingredient == Ingredient)
            {
                return DraggableIngredients[a];
            }
        }

        return null;
    }

    /// <summary>
    /// Copies the name, the enum and each slot's settings into new NeededIngredient objects, so
    /// filling the copy's slots never marks the source recipe.
    /// </summary>
    public Recipe CopyRecipe(Recipe Source)
    {
        Recipe NewRecipe = new Recipe();
        NewRecipe.RecipeName = Source.RecipeName;
        NewRecipe.Ingredients = new NeededIngredient[Source.Ingredients.Length];

        for (int a = 0; a < Source.Ingredients.Length; a++)
        {
            NewRecipe.Ingredients[a] = new NeededIngredient();


            NewRecipe.Ingredients[a].Ingredient = Source.Ingredients[a].Ingredient;
            NewRecipe.Ingredients[a].RequiredBeforeContinue = Source.Ingredients[a].RequiredBeforeContinue;
            NewRecipe.Ingredients[a].AllPreviousAreRequired = Source.Ingredients[a].AllPreviousAreRequired;
            NewRecipe.Ingredients[a].IngredientSprite = Source.Ingredients[a].IngredientSprite;
            NewRecipe.RecipeEnum = Source.RecipeEnum;
            // Each slot starts unfilled whatever the source's state.
            NewRecipe.Ingredients[a].IngredientAdded = false;
        }

        return NewRecipe;
    }

    /// <summary>
    /// Customers must not be empty: Random.Range(0, 0) returns 0, and indexing an empty array
    /// throws.
    /// </summary>
    public void SpawnCustomer()
    {
        // A random pick first; if that customer is already walking, the loop below falls back to
        // the first inactive one, and when all are active no customer spawns.
        int CustomerIndex = UnityEngine.Random.Range(0, Customers.Length);

        if (Customers[CustomerIndex].gameObject.activeSelf == false)
        {
            Customers[CustomerIndex].SetCustomer();
        }
        else
        {
            for (int a = 0; a < Customers.Length; a++)
            {
                if (Customers[a].gameObject.activeSelf == false)
                {
                    Customers[a].SetCustomer();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Called by a customer reaching its counter waypoint; the tray starts at the first tray
    /// waypoint and keeps a reference to that customer.
    /// </summary>
    public void SpawnTray(Customer C)
    {
        GameObject G = Instantiate(TrayGO, TrayWaypoints[0].position, Quaternion.identity);
        G.transform.eulerAngles = new Vector3(-90f, 0f, -90f);

        G.GetComponent<Tray>().C = C;

        // Added to Trays, which Draggable_Ingredient reads.
        Trays.Add(G.GetComponent<Tray>());

        CameraHandler.Instance.MoveCamera(CameraHandler.CameraPositions.Right, 0f);
    }

    /// <summary>
    /// Negative amounts spend coins; there is no lower bound here, so callers check Coins before
    /// spending.
    /// </summary>
    public void AddCoins(int Amount)
    {
        Coins = Coins + Amount;
        PlayerPrefs.SetInt("Coins", Coins);
        UIHandler.Instance.SetCoins();
    }

    /// <summary>
    /// Prices are 50, 100, 200 and 400 coins for levels 2 to 5; each successful purchase raises
    /// Grilllevel by one, and too few coins opens the coin shop instead.
    /// </summary>
    public void UpgradeGrill(int Level)
    {
        // A level at or below the current one changes nothing but still refreshes the grill
        // objects below.
        if (Grilllevel < Level)
        {
            if (Level == 2)
            {
                if (Coins >= 50)
                {
                    AddCoins(-50);
                    Grilllevel++;
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Shop", new Firebase.Analytics.Parameter[] { new Firebase.Analytics.Parameter("Coins", "Grill upgrade level 2") });
                }
                else
                {
                    UIHandler.Instance.ShowCoinShop();
                }
            }
            if (Level == 3)
            {
                if (Coins >= 100)
                {
                    AddCoins(-100);
                    Grilllevel++;
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Shop", new Firebase.Analytics.Parameter[] { new Firebase.Analytics.Parameter("Coins", "Grill upgrade level 3") });
                }
                else
                {
                    UIHandler.Instance.ShowCoinShop();  
                }
            }
            if (Level == 4)
            {
                if (Coins >= 200)
                {
                    AddCoins(-200);
                    Grilllevel++;
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Shop", new Firebase.Analytics.Parameter[] { new Firebase.Analytics.Parameter("Coins", "Grill upgrade level 4") });
                }
                else
                {
                    UIHandler.Instance.ShowCoinShop();
                }
            }
            if (Level == 5)
            {
                if (Coins >= 400)
                {
                    AddCoins(-400);
                    Grilllevel++;
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Shop", new Firebase.Analytics.Parameter[] { new Firebase.Analytics.Parameter("Coins", "Grill upgrade level 5") });
                }
                else
                {
                    UIHandler.Instance.ShowCoinShop();
                }
            }
            // Saved even when no purchase happened, in which case the stored value stays the same.
            PlayerPrefs.SetInt("Grilllevel", Grilllevel);
        }
        SetGrillObjects();
    }

    /// <summary>
    /// Shows one grill model and marks shop entries as bought: at level 3, GrillLevelObjects[2] is
    /// shown and GrillLevelShop_Purchased[0] and [1] are on.
    /// </summary>
    public void SetGrillObjects()
    {

        for (int a = 0; a < GrillLevelObjects.Length; a++)
        {
            GrillLevelObjects[a].SetActive(false);
        }

        Debug.Log(Grilllevel);
        // Grilllevel 1 maps to index 0; a level outside 1 to GrillLevelObjects.Length would index
        // out of range.
        GrillLevelObjects[Grilllevel-1].SetActive(true);


        for (int a = 0; a < GrillLevelShop_Purchased.Length; a++)
        {
            GrillLevelShop_Purchased[a].SetActive(false);
        }

        // Entries are switched on cumulatively, one per upgrade bought above level 1.
        if (Grilllevel == 2)
        {
            GrillLevelShop_Purchased[0].SetActive(true);
        }
        if (Grilllevel == 3)
        {
            GrillLevelShop_Purchased[0].SetActive(true);
            GrillLevelShop_Purchased[1].SetActive(true);
        }
        if (Grilllevel == 4)
        {
            GrillLevelShop_Purchased[0].SetActive(true);
            GrillLevelShop_Purchased[1].SetActive(true);
            GrillLevelShop_Purchased[2].SetActive(true);
        }
        if (Grilllevel == 5)
        {
            GrillLevelShop_Purchased[0].SetActive(true);
            GrillLevelShop_Purchased[1].SetActive(true);
            GrillLevelShop_Purchased[2].SetActive(true);
            GrillLevelShop_Purchased[3].SetActive(true);
        }
    }


    /// <summary>
    /// A pack costs 300 coins; an already unlocked pack costs nothing and only refreshes the
    /// display.
    /// </summary>
    public void UnlockRecipes(int RecipePack)
    {
        // A missing key reads as 0, so any pack without a saved flag counts as locked.
        if (PlayerPrefs.GetInt("RecipePacks_"+RecipePack+"_Unlocked") == 0)
        {
            if (Coins >= 300)
            {
                AddCoins(-300);
                PlayerPrefs.SetInt("RecipePacks_" + RecipePack + "_Unlocked", 1);
                Firebase.Analytics.FirebaseAnalytics.LogEvent("Shop", new Firebase.Analytics.Parameter[] { new Firebase.Analytics.Parameter("Coins", "Unlock recipe pack "+ RecipePack) });
            }
            else
            {
                UIHandler.Instance.ShowCoinShop();
            }
        }
        SetRecipesPurchased();
    }

    public void SetRecipesPurchased()
    {
        for (int a = 0; a < RecipePacks_Purchased.Length; a++)
        {
            // Offset by one because pack 0 is always unlocked: RecipePacks_Purchased[0] reflects
            // "RecipePacks_1_Unlocked".
            if (PlayerPrefs.GetInt("RecipePacks_" + (a+1) + "_Unlocked") == 1)
            {
                RecipePacks_Purchased[a].SetActive(true);
            }
            else
            {
                RecipePacks_Purchased[a].SetActive(false);
            }
        }
    }

    public void MoreGames()
    {
        WelbeVel.MoreGames.MoreGamesManager.Instance.Show();
    }

    public void RateMe()
    {
        WelbeVel.Rateme.RatemeHandler.Instance.SecureShowNow();
    }

    /// <summary>
    /// Two persistent call counters: every fourth call shows the rating prompt, and every third
    /// call shows the trays-finished menu and, unless the no-ads flag is set, loads an ad.
    /// </summary>
    public void ShowAdvertisement()
    {
        // Stored in PlayerPrefs, so the count carries over between sessions.
        PlayerPrefs.SetInt("RateInt", PlayerPrefs.GetInt("RateInt") + 1);

        if (PlayerPrefs.GetInt("RateInt") >= 4)
        {
            PlayerPrefs.SetInt("RateInt", 0);
            RateMe();
        }


        PlayerPrefs.SetInt("ShowAdsInt", PlayerPrefs.GetInt("ShowAdsInt") + 1);

        // Calls 1 and 2 only count; call 3 resets the counter to 0 and shows the menu.
        if (PlayerPrefs.GetInt("ShowAdsInt") >= 3)
        {
            UIHandler.Instance.ShowMenu(UIHandler.Instance.Menu_TraysFinished);
            PlayerPrefs.SetInt("ShowAdsInt",0);

            // A missing AdsHandler skips loading, though the analytics event is still logged.
            if (PlayerPrefs.GetInt("NoAdsUnlocked") == 0)
            {
                if (AdsHandler.Instance != null)
                {
                    AdsHandler.Instance.LoadAd();
                }
                Firebase.Analytics.FirebaseAnalytics.LogEvent("Gameplay", new Firebase.Analytics.Parameter[] { new Firebase.Analytics.Parameter("Ads", "Interstitial") });
            }
            else
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent("Gameplay", new Firebase.Analytics.Parameter[] { new Firebase.Analytics.Parameter("Ads", "No Interstitial, Bought no ads iap") });
            }
        }
    }

    /// <summary>
    /// Reads the same key UnlockRecipes writes, using the pack's enum value as its number.
    /// </summary>
    public bool CheckRecipePackUnlocked(RecipePacks RP)
    {
        bool Unlocked = false;
        if (PlayerPrefs.GetInt("RecipePacks_"+(int)RP+"_Unlocked") == 1)
        {
            Unlocked = true;
        }


            return Unlocked;

    }
}
