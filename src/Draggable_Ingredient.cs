/*
 * Drives one grillable ingredient. Once Baking is set it counts down a baking time shortened by
 * the grill level, then marks itself ready and swaps in the baked material. After that a burn
 * timer runs whenever it is not being dragged; when it runs out, the item is burned, the saved
 * OvercookedMeat counter that ChallengesHandler reads goes up, and the component disables itself.
 */
using UnityEngine;

public class Draggable_Ingredient : MonoBehaviour
{
    public CookingHandler.Ingredients Ingredient;

    [HideInInspector]
    public Collider IngredientCollider;

    public bool IngredientReady;
    public bool Burned;

    public Material BakedMaterial;
    public Material BurnedMaterial;

    public ParticleSystem PS;
    public ParticleSystem PS_Burned;

    [HideInInspector]
    public int IndexInDraggablesArray;

    public float BakingTime = 10f;
    /// <summary>
    /// Starts counting only after baking ends and pauses while the item is dragged; it is never
    /// reset.
    /// </summary>
    float BurningTime = 7f;

    public bool Baking;
    bool ItemBaked;

    [HideInInspector]
    public bool AddedToRecipe;
    public bool BeingDragged;

    public Vector3 BakingPosition = Vector3.zero;

    public CameraHandler.CameraPositions CameraPosition;

    public GameObject FingerTap;
    public GameObject ClockAnimation;

    private void Awake()
    {
        IngredientCollider = GetComponent<Collider>();
        // The collider starts off; it is not switched on anywhere in this class.
        IngredientCollider.enabled = false;

        
        if (PS != null)
            PS.Stop();

        if (PS_Burned != null)
            PS_Burned.Stop();
        
        SetFingerTap(false);
        SetClockAnimation(false);
    }

    void Start()
    {
        // Scales the inspector baking time by grill level: at level 3, 10 seconds becomes 8; level
        // 1 keeps it unchanged.
        if (CookingHandler.Instance.Grilllevel == 2)
        {
            BakingTime = BakingTime * 0.9f;
        }
        if (CookingHandler.Instance.Grilllevel == 3)
        {
            BakingTime = BakingTime * 0.8f;
        }
        if (CookingHandler.Instance.Grilllevel == 4)
        {
            BakingTime = BakingTime * 0.7f;
        }
        if (CookingHandler.Instance.Grilllevel == 5)
        {
            BakingTime = BakingTime * 0.6f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (IngredientReady == false)
        {
            if (Baking == true)
            {
                if (PS != null)
                {
                    // The clock and the grill sound start together with PS, so without a PS
                    // neither is shown.
                    if (PS.isPlaying == false)
                    {
                        PS.Play();
                        SetClockAnimation(true);
                        AudioHandler.Instance.PlaySound(AudioHandler.Instance.Audio_Grill);
                    }
                }
               

                BakingTime = BakingTime - Time.deltaTime;

                // Ready, baked and the material swap all happen in one frame, and the burn timer
                // starts counting in that same frame.
                if (BakingTime <= 0f)
                {
                    IngredientReady = true;
                    Baking = false;
                    if (PS != null)
                        PS.Stop();

                    SetClockAnimation(false);

                    ItemBaked = true;
                    AudioHandler.Instance.PlaySound(AudioHandler.Instance.Audio_ItemBaked);

                    if (BakedMaterial != null)
                    {
                        MeshRenderer[] R = GetComponentsInChildren<MeshRenderer>();
                        for (int a = 0; a < R.Length; a++)
                        {
                            R[a].material = BakedMaterial;
                        }
                    }

                    // Only the first tray's hint sprites are refreshed; with no tray there is none
                    // to refresh.
                    if (CookingHandler.Instance.Trays.Count > 0)
                        CookingHandler.Instance.Trays[0].CheckSprites();
                }
            }
        }

        if (Burned == false)
        {
            if (ItemBaked == true)
            {
                if (BeingDragged == false)
                {
                    // Counting only while not dragged lets the player hold the item without it
                    // burning.
                    BurningTime = BurningTime - Time.deltaTime;

                    if (BurningTime <= 0f)
                    {
                        Burned = true;
                        // Disabling the component stops Update, so the item burns and counts only
                        // once.
                        enabled = false;
                        if (PS_Burned != null)
                        {
                            if (PS_Burned.isPlaying == false)
                            {
                                PS_Burned.Play();
                            }
                        }

                        AudioHandler.Instance.PlaySound(AudioHandler.Instance.Audio_BurnedItem);

                        // Saved straight away; ChallengesHandler picks it up the next time
                        // CheckChallenges runs.
                        int OvercookedMeat = PlayerPrefs.GetInt("OvercookedMeat");
                        PlayerPrefs.SetInt("OvercookedMeat", OvercookedMeat + 1);

                        if (BurnedMaterial != null)
                        {
                            MeshRenderer[] R = GetComponentsInChildren<MeshRenderer>();
                            for (int a = 0; a < R.Length; a++)
                            {
                                R[a].material = BurnedMaterial;
                            }
                        }
                    }
                }
            }
        }
    }

    public void SetFingerTap(bool SET)
    {
        if (FingerTap != null)
        {
            FingerTap.SetActive(SET);
        }   
    }

    public void SetClockAnimation(bool SET)
    {
        if (ClockAnimation != null)
        {
            ClockAnimation.SetActive(SET);
        }
    }
}
