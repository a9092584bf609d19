/*
 * Checks the rules the features rest on through the same Play helpers: which ingredient a tray
 * takes, where refused, burned or extra pieces go, grill capacity and speed, shop prices and
 * locked packs, achievement goals, ad and rating counters, the unpaid store, reminders and coin
 * particles. Many tests seed PlayerPrefs before Start so that a threshold is one step away, then
 * play until it is crossed.
 */
using System.Linq;
using Area730.Notifications;
using UnityEngine;
using Xunit;
using Ing = CookingHandler.Ingredients;
using R = CookingHandler.RecipeEnum;

/// <summary>The rules and error paths that the features rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void RecipeRulesDecideWhatTheTrayTakes()
    {
        // Lettuce is not the next need, so it is refused with the wrong sound. After the bread,
        // tomato is not taken, but a second bread fills the fourth slot while the burger before it
        // is still missing, giving true, false, false, true, false.
        AtCounter(R.HamBurger);
        Do("drag Bowl_Lettuce Tray");
        Assert.Equal(Ing.Bread, NewestTray.WantedRecipe.GetFirstNeededIngredient().Ingredient);
        Assert.Contains("Sound: WrongIngredient", Printed);
        Do("drag Bowl_Bread Tray");
        Do("drag Bowl_Tomato Tray");
        Do("drag Bowl_Bread Tray");
        Assert.Equal(new[] { true, false, false, true, false }, NewestTray.WantedRecipe.Ingredients.Select(i => i.IngredientAdded));
    }

    [Fact]
    public void RefusedGrillPieceGoesBackToItsSpot()
    {
        // Ready bacon dropped on a tray whose next need is bread is refused and returns to grill
        // spot 1's position.
        AtCounter(R.HamBurger);
        Do("drag Bowl_Bacon Grill");
        Do("wait 10");
        Assert.Contains("1:Bacon ready", Do("drag GrillSpot1 Tray"));
        Assert.Equal(DragHandler.Instance.GrillSpots[0].position, DragHandler.Instance.DraggableIngredients[0].transform.position);
    }

    [Fact]
    public void BurnedPieceGoesOnlyToTheTrash()
    {
        // A burned piece stays on its spot when dropped on the tray or the grill. Holding it for
        // one frame slides the trash can into view; releasing over the can empties spot 1, plays
        // the trash particles, hides the can and destroys the piece.
        AtCounter(R.HamBurger);
        Do("drag Bowl_Burger Grill");
        Do("wait 17.1");
        Assert.Contains("1:Burger burned", Do("drag GrillSpot1 Tray"));
        Assert.Contains("1:Burger burned", Do("drag GrillSpot1 Grill"));
        Host.Pointer(Camera.main.WorldToScreenPoint(DragHandler.Instance.GrillSpots[0].position));
        Host.PressPointer();
        Game.Frames(1);
        Assert.Equal(TrashCan.Instance.ShowPosition, TrashCan.Instance.transform.localPosition);
        Host.Pointer(Camera.main.WorldToScreenPoint(TrashCan.Instance.transform.position));
        Host.ReleasePointer();
        Assert.Contains("1:empty", Do("wait 1"));
        Assert.Contains(ParticleHandler.Instance.PS_ItemInTrash, p => p.isPlaying);
        Assert.Equal(TrashCan.Instance.HidePosition, TrashCan.Instance.transform.localPosition);
        Assert.Empty(Object.FindObjectsOfType<Draggable_Ingredient>());
    }

    [Fact]
    public void GrillTakesFourPiecesAndNothingElsewhere()
    {
        // Five hotdogs sent to the grill leave four pieces, one per spot, and a drop on the floor
        // adds none.
        AtCounter();
        for (int i = 0; i < 5; i++)
            Do("drag Bowl_Hotdog Grill");
        Do("drag Bowl_Hotdog Floor");
        Assert.Equal(4, Object.FindObjectsOfType<Draggable_Ingredient>().Length);
    }

    [Fact]
    public void HigherGrillLevelBakesFaster()
    {
        // At grill level 5 a burger is ready by 6 s, where level 1 still bakes at 8.5 s.
        PlayerPrefs.SetInt("Grilllevel", 5);
        AtCounter();
        Do("drag Bowl_Burger Grill");
        Assert.Contains("1:Burger ready", Do("wait 6"));
    }

    [Fact]
    public void ShortOfCoinsOpensTheCoinShop()
    {
        // With no coins both purchases fail and change nothing; the grill attempt opens the coin
        // shop, which is closed by hand, and the pack attempt opens it again.
        Start();
        Do("press GrillShop");
        Do("press Grill2");
        Do("press CloseCoinShop");
        Do("press CloseGrillShop");
        Do("press RecipeShop");
        Do("press UnlockPack1");
        Assert.Equal((0, 1, 0), (Cooking.Coins, Cooking.Grilllevel, PlayerPrefs.GetInt("RecipePacks_1_Unlocked")));
        Assert.True(UI.Menu_CoinShop.activeSelf);
    }

    [Fact]
    public void UnlockedPackIsNotChargedAgain()
    {
        // With pack 1 already unlocked, pressing unlock again leaves the 300 coins untouched.
        PlayerPrefs.SetInt("RecipePacks_1_Unlocked", 1);
        Start();
        Cooking.AddCoins(300);
        Do("press RecipeShop");
        Do("press UnlockPack1");
        Assert.Equal(300, Cooking.Coins);
    }

    [Fact]
    public void LockedPackBowlOpensTheRecipeShop()
    {
        AtCounter();
        // Dragging from the onion ring bowl opens the recipe shop and spawns no piece.
        Do("drag Bowl_OnionRing Tray");
        Assert.True(UI.Menu_RecipeShop.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<Draggable_Ingredient>());
    }

    [Fact]
    public void PackOneOrdersStayWithinTheRecipes()
    {
        PlayerPrefs.SetInt("RecipePacks_1_Unlocked", 1);
        Start();
        // Of 150 trays spawned at once, each has an order after one frame, and with pack 1
        // unlocked at least one gets SpareribChickenFiletCombo.
        Tray[] trays = Enumerable.Range(0, 150).Select(i => Object.Instantiate(Cooking.TrayGO, Vector3.zero, Quaternion.identity).GetComponent<Tray>()).ToArray();
        Host.Frame();
        Assert.All(trays, t => Assert.NotNull(t.WantedRecipe));
        Assert.Contains(trays, t => t.WantedRecipe.RecipeEnum == R.SpareribChickenFiletCombo);
    }

    [Fact]
    public void FinishedTrayCountsOneBakedRecipe()
    {
        // A stray drop after serving leaves BakedRecipes at 1.
        AtCounter(R.HotDog);
        Serve();
        Do("drag Bowl_Bread Floor");
        Assert.Equal(1, PlayerPrefs.GetInt("BakedRecipes"));
    }

    [Fact]
    public void AchievementButtonAppearsAtItsGoalAndOnlyOnce()
    {
        // Saved counts sit near the goals: 3 baked plus this serve is 4, below 5, and 10
        // overcooked passes the 1-piece goal but not 20. Raising it to 20 and serving again shows
        // both buttons. After claiming Bake5Recipes a third serve does not bring it back; three
        // HotDogs pay 30, so the claim paid 25.
        PlayerPrefs.SetInt("BakedRecipes", 3);
        PlayerPrefs.SetInt("OvercookedMeat", 10);
        AtCounter(R.HotDog);
        Serve();
        Assert.True(ChallengesHandler.Instance.Overcook1MeatButton.activeSelf);
        Assert.False(ChallengesHandler.Instance.Overcook20MeatButton.activeSelf);
        Assert.False(ChallengesHandler.Instance.Bake5RecipesButton.activeSelf);
        Do("press Achievements");
        Assert.Equal("10/20", ChallengesHandler.Instance.Overcook20MeatText.text);
        PlayerPrefs.SetInt("OvercookedMeat", 20);
        Do("wait 6");
        Serve();
        Assert.True(ChallengesHandler.Instance.Overcook20MeatButton.activeSelf);
        Assert.True(ChallengesHandler.Instance.Bake5RecipesButton.activeSelf);
        Do("press Achievements");
        Do("press ClaimBake5Recipes");
        Do("wait 6");
        Serve();
        Assert.False(ChallengesHandler.Instance.Bake5RecipesButton.activeSelf);
        Assert.Equal(55, Cooking.Coins);
    }

    [Fact]
    public void EveryThirdTrayShowsAnAdUnlessNoAdsAndEveryFourthAsksForARating()
    {
        // Counters set one serve short trigger the ad and the rating on this tray and both reset
        // to 0. The second round sets the ad counter to 2 again with NoAds unlocked, so the menu
        // opens but no second interstitial is printed.
        PlayerPrefs.SetInt("ShowAdsInt", 2);
        PlayerPrefs.SetInt("RateInt", 3);
        AtCounter(R.HotDog);
        Serve();
        Assert.True(UI.Menu_TraysFinished.activeSelf);
        Assert.Contains("Interstitial ad shown", Printed);
        Assert.Contains("Rate me prompt opened", Printed);
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("ShowAdsInt"), PlayerPrefs.GetInt("RateInt")));
        Do("press CloseTraysFinished");
        PlayerPrefs.SetInt("ShowAdsInt", 2);
        PlayerPrefs.SetInt("NoAdsUnlocked", 1);
        Do("wait 6");
        Serve();
        Assert.True(UI.Menu_TraysFinished.activeSelf);
        Assert.Single(Printed.Split('\n'), l => l.StartsWith("Interstitial ad shown"));
    }

    [Fact]
    public void UnpaidStoreGrantsNothing()
    {
        // With AnswersPaid left false, each purchase logs a failure with its product id and grants
        // neither coins nor the no-ads flag.
        Start();
        Do("press CoinShop");
        Do("press GoldPack3");
        Do("press NoAds");
        Assert.Equal((0, 0), (Cooking.Coins, PlayerPrefs.GetInt("NoAdsUnlocked")));
        Assert.Contains("Purchase failed: goldpack3", Printed);
    }

    [Fact]
    public void RemindersFollowTheSettingAndTheSpaceKey()
    {
        // With UseNotifications unset, Space schedules reminder 12; once it is 1, a pause and
        // Space leave the schedule empty.
        Start();
        Do("key Space");
        Assert.Contains(12, AndroidNotifications.Scheduled.Keys);
        PlayerPrefs.SetInt("UseNotifications", 1);
        Start();
        Do("pause");
        Do("key Space");
        Assert.Empty(AndroidNotifications.Scheduled);
    }

    [Fact]
    public void CoinParticlesFlyToTheLabelAndFade()
    {
        // The first coin particle from the video reward nears the coin label within one second,
        // and by 2.5 s every particle is inactive.
        Start();
        Do("press CoinShop");
        Do("press VideoGold");
        Particle p = UIParticleHandler.Instance.Particles[0];
        Vector3 label = UI.UI_Coins.transform.position;
        float before = Vector3.Distance(p.transform.position, label);
        Do("wait 1");
        Assert.True(Vector3.Distance(p.transform.position, label) < before);
        Do("wait 1.5");
        Assert.DoesNotContain(UIParticleHandler.Instance.Particles, q => q.gameObject.activeSelf);
    }
}
