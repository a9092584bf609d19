/*
 * Marks an ingredient source with its ingredient and recipe pack, and toggles a tap-hint object
 * that starts hidden.
 */
using UnityEngine;

public class SpawnIngredient : MonoBehaviour 
{
    public CookingHandler.Ingredients Ingredient;
    public CookingHandler.RecipePacks RecipePack;

    public GameObject FingerTap;

    void Start()
    {
        FingerTap.SetActive(false);
    }

    public void SetFingerTap(bool SET)
    {
        FingerTap.SetActive(SET);
    }
}
