/*
 * A tray picks a random recipe on Start, shows only the matching group of ingredient objects, and
 * moves along CookingHandler's tray waypoints. CheckSprites reads the recipe's first needed
 * ingredient to set the next-ingredient icons, clears every tap hint, then places a hint on a
 * ready grilled piece or on the matching bowl. TrayFinished rewards the player once, sends the
 * customer on, spawns another customer and raises the PlayerPrefs counters. The tray halts at the
 * third waypoint; once TrayFinished re-enables it, it carries on past the last waypoint, where it
 * removes itself from CookingHandler.Trays and is destroyed.
 */
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class RecipeGos
{
    /// <summary>
    /// The recipe whose ingredient objects this entry holds; LinkRecipe compares it with the wanted
    /// recipe.
    /// </summary>
    public CookingHandler.RecipeEnum RecipeEnum;
    public GameObject[] Ingredients;
}

public class Tray : MonoBehaviour 
{
    public GameObject SpriteBg;
    public GameObject SpriteIngredientReady;
    public GameObject SpriteGrillPlusIngredient;
    public SpriteRenderer[] NextIngredient;
    public GameObject FingerTap;

    public Recipe WantedRecipe;

    public RecipeGos[] RecipeObjects;
    /// <summary>
    /// Index into RecipeObjects of the entry that matches WantedRecipe; it keeps its serialized
    /// value if no entry matches.
    /// </summary>
    public int CurrentRecipeObjects;

    int CurrentWaypoint;
    Transform Tr;

    bool TrayIsFinished = false;

    [HideInInspector]
    public Customer C;

	void Start()
    {
        Tr = transform;
        
        int Spawnchance = Random.Range(0, 100);

        // About a 50% chance (0 to 49 of 0 to 99) to draw from indices 11 to 18 when pack 1 is
        // unlocked. Otherwise indices 0 to 10 are used.
        if (Spawnchance < 50 && CookingHandler.Instance.CheckRecipePackUnlocked(CookingHandler.RecipePacks.RecipePack_1))
            WantedRecipe = CookingHandler.Instance.CopyRecipe(CookingHandler.Instance.Recipes[Random.Range(11, 19)]);
        else
            WantedRecipe = CookingHandler.Instance.CopyRecipe(CookingHandler.Instance.Recipes[Random.Range(0, 11)]);

        LinkRecipe();
        CheckSprites();

        FingerTap.SetActive(false);
    }

    /// <summary>
    /// Hides the parent and ingredient objects of every entry up to and including the match, then
    /// shows only the matched entry's parent. Entries after the match are left as they are, and
    /// each entry needs at least one ingredient, since Ingredients[0]'s parent stands for the
    /// group.
    /// </summary>
    void LinkRecipe()
    {
         for(int i = 0; i < RecipeObjects.Length; i++)
        {
            RecipeObjects[i].Ingredients[0].transform.parent.gameObject.SetActive(false);

            for(int x = 0; x < RecipeObjects[i].Ingredients.Length; x++)
            {
                RecipeObjects[i].Ingredients[x].SetActive(false);
            }

            if (RecipeObjects[i].RecipeEnum == WantedRecipe.RecipeEnum)
            {
                CurrentRecipeObjects = i;
                RecipeObjects[i].Ingredients[0].transform.parent.gameObject.SetActive(true);
                break;
            }
        }
    }

    public void CheckSprites()
    {
        // Null when nothing is left to add, in which case the next-ingredient icons keep their
        // last sprite.
        NeededIngredient NI = WantedRecipe.GetFirstNeededIngredient();

        if (NI != null)
        {
            for (int i = 0; i < NextIngredient.Length; i++)
            {
                NextIngredient[i].sprite = NI.IngredientSprite;
            }
        }

        // All hints are cleared first, so only the hints set below stay lit.
        for (int x = 0; x < DragHandler.Instance.DraggableIngredients.Count; x++)
        {
            if (DragHandler.Instance.DraggableIngredients[x] != null)
                DragHandler.Instance.DraggableIngredients[x].SetFingerTap(false);
        }

        for (int i = 0; i < CookingHandler.Instance.IngredientBowls.Length; i++)
        {
            CookingHandler.Instance.IngredientBowls[i].SetFingerTap(false);

            if(NI != null)
            {
                // A matching piece already on the grill takes priority, so the bowl hint is
                // skipped even while that piece is still baking.
                if (DragHandler.Instance.CheckIngredientOnGrill(NI.Ingredient))
                {
                    Draggable_Ingredient DNI = DragHandler.Instance.GetIngredientOnGrill(NI.Ingredient);

                    if(!DNI.Baking)
                    {
                        // The grilled piece gets a hint only when it is ready and not being held.
                        if(DNI.IngredientReady && !DNI.BeingDragged)
                        {
                            DNI.SetFingerTap(true);
                        }
                    }
                }
                else if (CookingHandler.Instance.IngredientBowls[i].Ingredient == NI.Ingredient && DragHandler.Instance.CurrentDraggable == null)
                {
                    // The bowl hint also requires that nothing is being dragged at the moment.
                    CookingHandler.Instance.IngredientBowls[i].SetFingerTap(true);
                }
            }
        }

        if (NI != null)
        {
            // Shows the ready icon when this ingredient's piece is ready, otherwise the
            // grill-plus-ingredient icon; when nothing is needed, the latter is shown too.
            if (CookingHandler.Instance.GetDraggableIngredient(NI.Ingredient).IngredientReady)
            {
                SpriteIngredientReady.SetActive(true);
                SpriteGrillPlusIngredient.SetActive(false);
            }
            else
            {
                SpriteIngredientReady.SetActive(false);
                SpriteGrillPlusIngredient.SetActive(true);
            }
        }
        else
        {
            SpriteIngredientReady.SetActive(false);
            SpriteGrillPlusIngredient.SetActive(true);
        }
    }

    /// <summary>
    /// The flag makes this run once per tray, so coins, counters and the baked recipe are not
    /// awarded twice.
    /// </summary>
    public void TrayFinished()
    {
        if (!TrayIsFinished)
        {
            TrayIsFinished = true;
            AudioHandler.Instance.PlaySound(AudioHandler.Instance.Audio_TrayFinished);
            SpriteBg.SetActive(false);

            // The customer moves on only if one was assigned to C.
            if (C != null)
                C.MoveCustomer();

            CookingHandler.Instance.SpawnCustomer();

            CookingHandler.Instance.AddCoins(10);

            // GetInt returns 0 for a missing key, so the first finished tray stores 10.
            int prevcoinscollected = PlayerPrefs.GetInt("CoinsCollected");
            PlayerPrefs.SetInt("CoinsCollected", prevcoinscollected + 10);

            // Converts the tray's world position to screen space, so the half-scale coin particles
            // start over the tray.
            Vector3 ScreenPos = Camera.main.WorldToScreenPoint(Tr.position);

            UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin, UnityEngine.Random.Range(10,15), new Vector2(ScreenPos.x,ScreenPos.y), 
                UIHandler.Instance.UI_Coins.transform, 0.5f);
            // Re-enables Update, which was turned off at the third waypoint, so the finished tray
            // moves on through the remaining waypoints.
            enabled = true;

            int prevcustomershelped = PlayerPrefs.GetInt("HelpedCustomers");

            PlayerPrefs.SetInt("HelpedCustomers", prevcustomershelped + 1);

            int BakedRecipes = PlayerPrefs.GetInt("BakedRecipes");
            PlayerPrefs.SetInt("BakedRecipes", BakedRecipes + 1);
            // The challenge check runs after the new totals have been stored.
            ChallengesHandler.Instance.CheckChallenges();
            CookingHandler.Instance.ShowAdvertisement();
        }
    }

    public void DestroyTray()
    {
        // Disabling first keeps Update from running again before Destroy takes effect at the end
        // of the frame.
        enabled = false;

        for (int i = 0; i < CookingHandler.Instance.Trays.Count; i++)
        {
            if (CookingHandler.Instance.Trays[i] == this)
            {
                CookingHandler.Instance.Trays.RemoveAt(i);
                break;
            }
        }

        Destroy(gameObject);
    }

    void Update()
    {
        // Moves toward the current waypoint at one unit per second.
        Tr.position = Vector3.MoveTowards(Tr.position, CookingHandler.Instance.TrayWaypoints[CurrentWaypoint].position, Time.deltaTime * 1.0f);

        if (Vector3.Distance(Tr.position, CookingHandler.Instance.TrayWaypoints[CurrentWaypoint].position) < 0.05f)
        {
            // Within 0.05 units the waypoint counts as reached. Reaching index 3 pauses the tray
            // until TrayFinished, and passing the last index destroys it.
            CurrentWaypoint += 1;

            if (CurrentWaypoint == 3)
                enabled = false;

            if (CurrentWaypoint >= CookingHandler.Instance.TrayWaypoints.Length)
                DestroyTray();
        }
    }
}
