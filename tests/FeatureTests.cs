/*
 * Plays each game feature end to end: every test builds a Session, drives it with text commands
 * through Do, which fails the test on any state containing "error", and then checks engine
 * objects, PlayerPrefs and the captured console output. Start, AtCounter and Serve from Play carry
 * a test from loading to a tray at the counter and a finished order. Each test begins with emptied
 * PlayerPrefs and notification schedule, so values set before Start act as saved progress.
 * Store.AnswersPaid is switched on in one test and reset on dispose.
 */
using System.Linq;
using Area730.Notifications;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Ing = CookingHandler.Ingredients;
using R = CookingHandler.RecipeEnum;

/// <summary>One test a feature of the game, played as a player would.</summary>
public class FeatureTests : Play
{
    [Fact]
    public void LoadingScreenFillsTheBarAndOpensTheKitchen()
    {
        // Built directly instead of through Start, so the loading bar can be read before Start's
        // 1.5-second wait.
        Game = new Session(7);
        // At 0.07 s the bar reads 0.1 with the loading label, and by 0.37 s it is full and ready.
        Assert.StartsWith("loading 0.1 LOADING...", Do("wait 0.07"));
        string ready = Do("wait 0.3");
        Assert.StartsWith("loading 1.0 READY!!", ready);
        // The kitchen is not loaded yet; one more second brings in the CookingHandler, removes
        // MoveToGameScene and keeps FirebaseHandler.
        Assert.True(CookingHandler.Instance == null);
        Do("wait 1");
        Assert.NotNull(CookingHandler.Instance);
        Assert.Null(Object.FindObjectOfType<MoveToGameScene>());
        Assert.NotNull(Object.FindObjectOfType<FirebaseHandler>());
    }

    [Fact]
    public void GameStartShowsSavedProgressAndTheMainMenu()
    {
        // Saved values act as a returning player's progress: 120 coins, grill level 3 and recipe
        // pack 1 unlocked.
        PlayerPrefs.SetInt("Coins", 120);
        PlayerPrefs.SetInt("Grilllevel", 3);
        PlayerPrefs.SetInt("RecipePacks_1_Unlocked", 1);
        Start();
        Assert.Equal("120", UI.UI_Coins.text);
        // Level 3 lights GrillLevelObjects[2], and the shop marks levels 2 and 3, at indexes 0 and
        // 1, as purchased.
        Assert.True(Cooking.GrillLevelObjects[2].activeSelf);
        Assert.Equal(new[] { true, true, false, false }, Cooking.GrillLevelShop_Purchased.Select(g => g.activeSelf));
        Assert.True(Cooking.RecipePacks_Purchased[0].activeSelf);
        Assert.False(Game.Scenes.Fader.enabled);
        Assert.Contains("menus MainMenu |", Game.State());
        // A second start in the same test adds SpecialOffer to the open menus, where the first
        // showed only MainMenu.
        Start();
        Assert.Contains("menus MainMenu,SpecialOffer |", Game.State());
    }

    [Fact]
    public void CustomerOrdersIsServedAndTheTrayLeaves()
    {
        AtCounter();
        // Exactly one customer and one tray are active, and the order the game picked has a
        // RecipeEnum value below 11.
        Customer first = Cooking.Customers.Single(c => c.gameObject.activeSelf);
        Tray tray = Assert.Single(Cooking.Trays);
        Assert.True((int)tray.WantedRecipe.RecipeEnum < 11);
        Serve();
        // Two seconds after serving the tray is still there; by six seconds the served customer
        // has gone, another is active, the old tray compares equal to null after being destroyed,
        // and one new tray has arrived.
        Do("wait 2");
        Assert.Single(Cooking.Trays);
        Do("wait 4");
        Assert.False(first.gameObject.activeSelf);
        Assert.True(Cooking.Customers.Single(c => c.gameObject.activeSelf) != first);
        Assert.True(tray == null);
        Assert.Single(Cooking.Trays);
    }

    [Fact]
    public void TrayHintsPointAtTheBowlThenTheGrillPiece()
    {
        // HamBurger needs Bread first, which needs no grilling, so the ready hint and the bread
        // bowl's finger tap show; after the bread the grill hint and the burger bowl's tap take
        // over.
        AtCounter(R.HamBurger);
        Tray tray = NewestTray;
        Assert.Equal("Bread", tray.NextIngredient[0].sprite.name);
        Assert.True(tray.SpriteIngredientReady.activeSelf);
        Assert.True(GameObject.Find("Bowl_Bread").GetComponent<SpawnIngredient>().FingerTap.activeSelf);
        Do("drag Bowl_Bread Tray");
        Assert.True(tray.SpriteGrillPlusIngredient.activeSelf);
        Assert.True(GameObject.Find("Bowl_Burger").GetComponent<SpawnIngredient>().FingerTap.activeSelf);
        Do("drag Bowl_Burger Grill");
        // After 10 s of baking the tap leaves the bowl for the piece on grill spot 1, which is
        // DraggableIngredients[0].
        Do("wait 10");
        Assert.False(GameObject.Find("Bowl_Burger").GetComponent<SpawnIngredient>().FingerTap.activeSelf);
        Assert.True(DragHandler.Instance.DraggableIngredients[0].FingerTap.activeSelf);
    }

    [Fact]
    public void DragFromABowlBringsAPieceUnderTheFinger()
    {
        AtCounter();
        // Raw pointer steps instead of a drag command: press over the cheese bowl for one frame,
        // then move 300 pixels right for another, leaving the piece held mid-drag.
        Vector3 bowl = Camera.main.WorldToScreenPoint(GameObject.Find("Bowl_Cheese").transform.position);
        Host.Pointer(bowl);
        Host.PressPointer();
        Host.Frame();
        Host.Pointer(bowl + new Vector3(300, 0));
        Host.Frame();
        Draggable_Ingredient piece = DragHandler.Instance.CurrentDraggable;
        Assert.Equal(Ing.Cheese, piece.Ingredient);
        // The held piece's x follows the pointer ray's origin to three decimal places.
        Assert.Equal(Camera.main.ScreenPointToRay(bowl + new Vector3(300, 0)).origin.x, piece.transform.position.x, 3);
    }

    [Fact]
    public void RawPieceBakesOnTheGrillAndBurns()
    {
        AtCounter();
        // The raw burger dropped on the tray stays on spot 1. At the starting grill level it is
        // still baking at 8.5 s, ready at 9.1 s and burned at 16.2 s, and burning adds one to
        // OvercookedMeat.
        Assert.Contains("grill spots 1:Burger baking", Do("drag Bowl_Burger Grill"));
        Do("drag GrillSpot1 Tray");
        Assert.Contains("1:Burger baking", Do("wait 8.5"));
        Assert.Contains("1:Burger ready", Do("wait 0.6"));
        Assert.Contains("1:Burger burned", Do("wait 7.1"));
        Assert.Equal(1, PlayerPrefs.GetInt("OvercookedMeat"));
    }

    [Fact]
    public void ReadyPieceOnTheTrayIsAddedWithStars()
    {
        // The bread fills the recipe's first ingredient object, plays the stars and the correct
        // sound, and makes Burger the next need.
        AtCounter(R.HamBurger);
        Do("drag Bowl_Bread Tray");
        Assert.True(NewestTray.RecipeObjects[0].Ingredients[0].activeSelf);
        Assert.Contains(ParticleHandler.Instance.PS_Stars, p => p.isPlaying);
        Assert.Contains("Sound: CorrectIngredient", Printed);
        Assert.Equal(Ing.Burger, NewestTray.WantedRecipe.GetFirstNeededIngredient().Ingredient);
    }

    [Fact]
    public void ServedTrayPaysAndCounts()
    {
        // A HotDog pays 10 coins, shown on the label with coin particles, and the coins, customers
        // and baked-recipes counters rise from zero.
        AtCounter(R.HotDog);
        Serve();
        Assert.Equal(10, Cooking.Coins);
        Assert.Equal("10", UI.UI_Coins.text);
        Assert.Contains(UIParticleHandler.Instance.Particles, p => p.gameObject.activeSelf);
        Assert.Equal(new[] { 10, 1, 1 }, new[] { "CoinsCollected", "HelpedCustomers", "BakedRecipes" }.Select(k => PlayerPrefs.GetInt(k)));
    }

    [Fact]
    public void CameraPansToTheNextIngredientsPlace()
    {
        // The camera x goes from 1 to 0 once the burger has baked, then to -1 within half a second
        // of the burger reaching the tray.
        AtCounter(R.HamBurger);
        Assert.Equal(1f, Camera.main.transform.position.x);
        Do("drag Bowl_Bread Tray");
        Do("drag Bowl_Burger Grill");
        Do("wait 10");
        Assert.Equal(0f, Camera.main.transform.position.x);
        Do("drag GrillSpot1 Tray");
        Do("wait 0.5");
        Assert.Equal(-1f, Camera.main.transform.position.x, 3);
    }

    [Fact]
    public void GrillShopBuysTheNextLevel()
    {
        // 60 coins buy grill level 2 for 50, leaving 10; the level object and the first shop entry
        // turn on and analytics logs the upgrade.
        Start();
        Cooking.AddCoins(60);
        Do("press GrillShop");
        Do("press Grill2");
        Assert.Equal((10, 2), (Cooking.Coins, Cooking.Grilllevel));
        Assert.True(Cooking.GrillLevelObjects[1].activeSelf && Cooking.GrillLevelShop_Purchased[0].activeSelf);
        Assert.Contains("Analytics: Shop Coins=Grill upgrade level 2", Printed);
    }

    [Fact]
    public void RecipeShopUnlocksPackOne()
    {
        // Pack 1 costs exactly the 300 coins added, and once unlocked, the corndog bowl puts a
        // piece on the grill.
        AtCounter();
        Cooking.AddCoins(300);
        Do("press RecipeShop");
        Do("press UnlockPack1");
        Do("press CloseRecipeShop");
        Assert.Equal(0, Cooking.Coins);
        Assert.True(Cooking.RecipePacks_Purchased[0].activeSelf);
        Assert.Contains("1:Corndog baking", Do("drag Bowl_Corndog Grill"));
    }

    [Fact]
    public void AchievementIsClaimedOnce()
    {
        // 190 saved coins plus 10 from the HotDog reach the 200-coin goal, while one baked recipe
        // shows 1/5. The claim adds 50 to the 10 earned and hides the button, so a second claim
        // returns an error, read through Game.Do because Do would fail on it.
        PlayerPrefs.SetInt("CoinsCollected", 190);
        AtCounter(R.HotDog);
        Serve();
        Do("press Achievements");
        Assert.Equal("Completed", ChallengesHandler.Instance.Collect200CoinsText.text);
        Assert.Equal("1/5", ChallengesHandler.Instance.Bake5RecipesText.text);
        Do("press ClaimCollect200Coins");
        Assert.Equal(60, Cooking.Coins);
        Assert.False(ChallengesHandler.Instance.Collect200CoinsButton.activeSelf);
        Assert.StartsWith("error", Game.Do("press ClaimCollect200Coins"));
    }

    [Fact]
    public void PaidStoreProductsGrantTheirRewards()
    {
        // AnswersPaid is set after the shop opens, so each store button completes; the five
        // products together grant 2850 coins and the no-ads flag.
        Start();
        Do("press CoinShop");
        Store.AnswersPaid = true;
        foreach (string pack in new[] { "GoldPack1", "GoldPack2", "GoldPack3", "NoAds", "SpecialOffer" })
            Do("press " + pack);
        Assert.Equal(2850, Cooking.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("NoAdsUnlocked"));
        Assert.Contains("Sound: BuyIAP", Printed);
    }

    [Fact]
    public void RewardVideosPayAfterTheVideo()
    {
        // The two video rewards, the second pressed from the trays-finished menu opened by hand,
        // pay 25 coins together.
        Start();
        Do("press CoinShop");
        Do("press VideoGold");
        UI.ShowMenu(UI.Menu_TraysFinished);
        Do("press VideoExtraGold");
        Assert.Equal(25, Cooking.Coins);
        Assert.Contains("Rewarded video shown", Printed);
    }

    [Fact]
    public void MoreGamesAndRateMeOpenTheirPanels()
    {
        Start();
        Do("press MoreGames");
        Do("press RateMe");
        Assert.Contains("More games panel opened", Printed);
        Assert.Contains("Rate me prompt opened", Printed);
    }

    [Fact]
    public void TutorialIsShownOnlyUntilItsEnd()
    {
        Start();
        // The third NextPage closes the last tutorial page and leaves no menu open, and a later
        // start skips the tutorial, so finishing it carries across starts.
        Assert.Contains("menus TutorialPage1 |", Do("press Play"));
        Assert.Contains("menus TutorialPage2 |", Do("press NextPage"));
        Do("press NextPage");
        Assert.Contains("menus  |", Do("press NextPage"));
        Start();
        Assert.DoesNotContain("TutorialPage", Do("press Play"));
    }

    [Fact]
    public void BackgroundSchedulesTheDailyReminderAgainAndAgain()
    {
        Start();
        // Pausing schedules reminder 12 about a day ahead, resuming clears the schedule, and
        // pausing again schedules it once more.
        Do("pause");
        Assert.True(AndroidNotifications.Scheduled[12].Delay.TotalHours > 23.9);
        Do("resume");
        Assert.Empty(AndroidNotifications.Scheduled);
        Do("pause");
        Assert.Contains(12, AndroidNotifications.Scheduled.Keys);
    }

    [Fact]
    public void FirebaseFetchesConfigAndLogsPushData()
    {
        Start();
        // Remote config activation is awaited on the real clock, up to 100 tries of 10 ms, since
        // the simulated frames are not what advance it.
        Do("push gift 50");
        Assert.Contains("RemoteConfig: defaults set (installedwithlink)", Printed);
        Assert.Contains("Received Registration Token: ", Printed);
        Assert.Contains("Analytics: notification_gifts key_value=gift 50", Printed);
        for (int i = 0; i < 100 && !Printed.Contains("RemoteConfig: activated"); i++)
            System.Threading.Thread.Sleep(10);
        Assert.Contains("RemoteConfig: activated", Printed);
    }

    [Fact]
    public void TouchesAreIgnoredWhileAMenuIsOpen()
    {
        Start();
        // While the main menu is open the bread drag changes nothing, the same holds inside the
        // grill shop, and only after that shop closes does the bread go in, making Burger the next
        // need.
        Do("wait 5");
        Assert.Contains("trays HamBurger>Bread |", Do("drag Bowl_Bread Tray"));
        Do("press Play");
        Do("press GrillShop");
        Assert.Contains("trays HamBurger>Bread |", Do("drag Bowl_Bread Tray"));
        Do("press CloseGrillShop");
        Assert.Contains("trays HamBurger>Burger |", Do("drag Bowl_Bread Tray"));
    }

    [Fact]
    public void EffectsPulseSwapAndPickOne()
    {
        Start();
        UIScaler scaler = Object.FindObjectOfType<UIScaler>();
        // The UIScaler pulses from the start; Pulse5 finishes within 6 s, leaving it disabled at
        // scale 1, and SinglePulse runs for under a second.
        Do("wait 0.1");
        Assert.NotEqual(1f, scaler.transform.localScale.x);
        Do("press Pulse5");
        Do("wait 6");
        Assert.False(scaler.enabled);
        Assert.Equal(1f, scaler.transform.localScale.x);
        Do("press SinglePulse");
        Assert.True(scaler.enabled);
        Do("wait 1");
        Assert.False(scaler.enabled);
        Assert.NotNull(GameObject.Find("Banner").GetComponent<UnityEngine.UI.Image>().sprite);
        // Exactly one of the three decor objects is in the scene.
        Assert.Single(new[] { "Plant", "Clock", "Poster" }, n => GameObject.Find(n) != null);
    }

    [Fact]
    public void EachEventPlaysItsClip()
    {
        // The expected sounds cover the bacon going onto the grill, baking, burning at 17.1 s, and
        // the cheese dropped on the floor.
        AtCounter();
        Do("drag Bowl_Bacon Grill");
        Do("wait 17.1");
        Do("drag Bowl_Cheese Floor");
        string sounds = string.Join(" ", Printed.Split('\n').Where(l => l.StartsWith("Sound: ")).Select(l => l.Substring(7).Trim()));
        Assert.Equal("Click SmallGrill Grill ItemBaked BurnedItem Click WrongIngredient", sounds);
    }
}
