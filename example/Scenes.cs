/*
 * Builds both scenes in code and hands the two builders to Host under scene indices 0 and 1, so
 * Register must run before Host.LoadScene. Each builder first clears Buttons and then refills it.
 * Buttons maps each button name to its objects and press actions, which Session uses for its press
 * command. LoadingBar, LoadingText, Fader, AchievementsPanel and TutorialPages are kept as fields
 * because Session.State reads them. BuildKitchen places the world objects, makes one prefab and
 * one bowl per ingredient, and parses RecipeData into recipes and tray groups. It then builds the
 * menus with BuildUI and connects their buttons to the handlers with WireUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The two scenes as the editor would have saved them: scene 0 is the loading screen, scene 1 the
/// kitchen. The kitchen lies in world units (the camera sees 19.2 x 10.8 of them); the UI lies in
/// screen pixels.
/// </summary>
public class Scenes
{
    /// <summary>Each recipe: its ingredients in order; "!" RequiredBeforeContinue, "+" AllPreviousAreRequired.</summary>
    public static readonly string[] RecipeData =
    {
        "HamBurger: Bread! Burger Lettuce Tomato Bread+",
        "HotDog: Bread! Hotdog Ketchup Mustard",
        "FishBurger: Bread! FishBurger Lettuce Mayonaise Bread+",
        "ChiefBurger: Bread! Burger Cheese Bacon Onion Pickle Bread+",
        "ChickenBurger: Bread! ChickenBurger Lettuce Mayonaise Bread+",
        "HamBagel: Bagel! Ham Cheese Bagel+",
        "EggBagel: Bagel! Egg Bacon Bagel+",
        "EggBurger: Bread! Burger Egg Ketchup Bread+",
        "BurgerBagel: Bagel! Burger Cheese Bagel+",
        "BigChickenBurger: Bread! ChickenBurger ChickenBurger Cheese Lettuce Bread+",
        "DoubleEggBurger: Bread! Burger Egg Egg Bread+",
        "CorndogMenu: Corndog Ketchup",
        "SpareribMenu: Sparerib Onion",
        "ChickenFiletMenu: ChickenFilet Mayonaise",
        "OnionRingsMenu: OnionRing Ketchup",
        "SpareribCorndogCombo: Sparerib Corndog",
        "ChickenFiletOnionRingsCombo: ChickenFilet OnionRing",
        "OnionRingsCorndogCombo: OnionRing Corndog",
        "SpareribChickenFiletCombo: Sparerib ChickenFilet",
    };

    /// <summary>
    /// Ingredients that start raw. Their prefab gets IngredientReady false, the Center camera
    /// position, baked and burned materials, two smoke systems and a clock. Their bowl goes in a
    /// row below the grill instead of in the grid on the left.
    /// </summary>
    static readonly CookingHandler.Ingredients[] Meats =
    {
        CookingHandler.Ingredients.Burger, CookingHandler.Ingredients.Bacon, CookingHandler.Ingredients.Hotdog,
        CookingHandler.Ingredients.FishBurger, CookingHandler.Ingredients.ChickenBurger, CookingHandler.Ingredients.Corndog,
        CookingHandler.Ingredients.Sparerib, CookingHandler.Ingredients.ChickenFilet,
    };

    /// <summary>
    /// A bowl whose ingredient is listed here gets RecipePack_1; every other bowl gets Standard.
    /// </summary>
    static readonly CookingHandler.Ingredients[] Pack1Ingredients =
    {
        CookingHandler.Ingredients.Corndog, CookingHandler.Ingredients.Sparerib,
        CookingHandler.Ingredients.ChickenFilet, CookingHandler.Ingredients.OnionRing,
    };

    /// <summary>Achievement, the bar's maximum, the reward when claimed.</summary>
    static readonly (string Name, int Goal, int Reward)[] Claims =
    {
        ("Collect200Coins", 200, 50), ("Collect2500Coins", 2500, 500), ("Bake5Recipes", 5, 25), ("Bake50Recipes", 50, 100),
        ("Bake500Recipes", 500, 1000), ("Help10Customers", 10, 50), ("Help100Customers", 100, 250), ("Overcook1Meat", 1, 10),
        ("Overcook20Meat", 20, 50),
    };

    /// <summary>
    /// A name maps to a list because one name can be registered several times: "NextPage" is added
    /// once per tutorial page. Session presses the first entry whose object is active in the
    /// hierarchy. The IAP loop replaces a whole list, and the claim loop overwrites entry 0 once
    /// its action exists.
    /// </summary>
    public readonly Dictionary<string, List<(GameObject Button, Action Press)>> Buttons = new Dictionary<string, List<(GameObject, Action)>>();
    /// <summary>
    /// Set in the loading screen and set to null in the kitchen. Session.State prints the loading
    /// line while this is not null.
    /// </summary>
    public Slider LoadingBar;
    public Text LoadingText;
    /// <summary>
    /// Each scene build calls MakeFader, so this always refers to the fader of the scene built
    /// last.
    /// </summary>
    public Image Fader;
    public GameObject AchievementsPanel;
    /// <summary>
    /// Filled by WireUI and read by Session.State, which lists each page whose own active flag is
    /// set.
    /// </summary>
    public GameObject[] TutorialPages;

    public void Register()
    {
        Host.RegisterScene(0, BuildLoadingScreen);
        Host.RegisterScene(1, BuildKitchen);
    }

    void BuildLoadingScreen()
    {
        // Clearing first keeps entries that point at the previous scene's objects out of Session's
        // press lookup.
        Buttons.Clear();
        LoadingBar = Make("LoadingBar", null, new Vector3(960, 300), typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        LoadingText = Make("LoadingText", null, new Vector3(960, 400), typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        MakeFader();
        MoveToGameScene mover = Make("SceneLoader", null, Vector3.zero).AddComponent<MoveToGameScene>();
        // SetPrivate writes the non-public fields of MoveToGameScene by name. A name with no
        // matching field makes GetField return null, and SetValue then throws.
        SetPrivate(mover, "loadingProgbar", LoadingBar);
        SetPrivate(mover, "loadingText", LoadingText);
        Make("Firebase", null, Vector3.zero).AddComponent<FirebaseHandler>();
    }

    void BuildKitchen()
    {
        Buttons.Clear();
        // With this null, Session.State switches to the kitchen line once CookingHandler.Instance
        // exists.
        LoadingBar = null;
        GameObject cam = Make("Main Camera", null, new Vector3(0, 0, -3), typeof(Camera));
        // Camera.main finds the camera by this tag. CameraHandler.Awake, Session.Drag and
        // Session.State all go through Camera.main.
        cam.tag = "MainCamera";
        CameraHandler camera = Make("CameraHandler", null, Vector3.zero).AddComponent<CameraHandler>();
        // The order must follow CameraPositions (Left, Center, Right), because MoveCamera indexes
        // this array with (int)Position. All three points share the camera's z of -3.
        camera.Positions = new[] { Make("CameraLeft", null, new Vector3(-1, 0, -3)).transform, Make("CameraCenter", null, new Vector3(0, 0, -3)).transform, Make("CameraRight", null, new Vector3(1, 0, -3)).transform };

        AudioHandler audio = Make("AudioHandler", null, Vector3.zero, typeof(AudioSource)).AddComponent<AudioHandler>();
        audio.Source = audio.GetComponent<AudioSource>();
        // Fills every public AudioClip field of AudioHandler, named after the field minus its
        // prefix: Audio_Click gets a clip named "Click". A new clip field is therefore filled
        // without any change here.
        foreach (var f in typeof(AudioHandler).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(audio, new AudioClip(f.Name.Replace("Audio_", "")));

        MakeFader();
        Canvas canvas = BuildUI();
        CookingHandler cooking = Make("CookingHandler", null, Vector3.zero).AddComponent<CookingHandler>();
        DragHandler drag = Make("DragHandler", null, Vector3.zero).AddComponent<DragHandler>();
        // The masks select layers by bit: 1 << 8 is 256, which is layer 8, and only the drag plane
        // below is given that layer. 1 << 0 is layer 0, the layer every other object keeps.
        drag.DraggingLayer = 1 << 8;
        drag.RaycastLayer = 1 << 0;
        // A 100 x 100 collider at z 1, behind everything else, which is large enough to cover the
        // whole 19.2 x 10.8 view.
        Box(Make("DragPlane", null, new Vector3(0, 0, 1)), "Untagged", 100, 100).gameObject.layer = 8;
        Make("Floor", null, new Vector3(3.5f, 4f));

        // The grill: five level models, four spots, the finger hint.
        GameObject grill = Make("Grill", null, new Vector3(0, 0.5f));
        Box(grill, "Grill", 5, 3);
        // Five empty children, GrillLevel1 to GrillLevel5; array index 0 holds level 1.
        cooking.GrillLevelObjects = Enumerable.Range(1, 5).Select(i => Make("GrillLevel" + i, grill.transform, Vector3.zero)).ToArray();
        cooking.GrillFingerTap = Make("GrillFingerTap", grill.transform, new Vector3(0, 1.7f));
        Vector3[] spots = { new Vector3(-1.5f, 0.7f), new Vector3(1.5f, 0.7f), new Vector3(-1.5f, -0.7f), new Vector3(1.5f, -0.7f) };
        // Spots lie 1.5 left or right and 0.7 up or down from the grill centre, in the order
        // top-left, top-right, bottom-left, bottom-right. Each sits 0.2 nearer the camera, which
        // is at z -3.
        drag.GrillSpots = spots.Select((p, i) => Make("GrillSpot" + (i + 1), grill.transform, p + new Vector3(0, 0, -0.2f)).transform).ToList();

        TrashCan trash = Make("Trash", null, new Vector3(-3.2f, -6.2f)).AddComponent<TrashCan>();
        Box(trash.gameObject, "Trash", 1, 1);
        // The trash starts at its hide position, 1.6 units lower than the position where it is
        // shown.
        trash.ShowPosition = new Vector3(-3.2f, -4.6f);
        trash.HidePosition = new Vector3(-3.2f, -6.2f);

        // One draggable prefab and one bowl per ingredient: ready ones on the left, meats below the grill.
        var sprites = new Dictionary<CookingHandler.Ingredients, Sprite>();
        var draggables = new List<Draggable_Ingredient>();
        int ready = 0, meat = 0;
        // Runs once per value of the Ingredients enum, so an added value gets a sprite, a prefab
        // and a bowl with no change here.
        foreach (CookingHandler.Ingredients ing in Enum.GetValues(typeof(CookingHandler.Ingredients)))
        {
            bool raw = Meats.Contains(ing);
            sprites[ing] = new Sprite(ing.ToString());
            GameObject prefab = Make(ing.ToString(), null, Vector3.zero);
            Box(prefab, "Draggable_Ingredient", 1, 1);
            Draggable_Ingredient d = prefab.AddComponent<Draggable_Ingredient>();
            d.Ingredient = ing;
            d.IngredientReady = !raw;
            d.CameraPosition = raw ? CameraHandler.CameraPositions.Center : CameraHandler.CameraPositions.Left;
            d.FingerTap = Make("FingerTap", prefab.transform, new Vector3(0, 0.8f));
            // A raw Burger gets the material "Burger_Raw" here, then "Burger_Baked" and
            // "Burger_Burned" below. A ready Lettuce just gets "Lettuce".
            Make("Model", prefab.transform, Vector3.zero, typeof(MeshRenderer)).GetComponent<MeshRenderer>().material = new Material(ing + (raw ? "_Raw" : ""));
            if (raw)
            {
                d.BakedMaterial = new Material(ing + "_Baked");
                d.BurnedMaterial = new Material(ing + "_Burned");
                d.PS = Particles("Smoke", prefab.transform, true);
                d.PS_Burned = Particles("BurnedSmoke", prefab.transform, true);
                d.ClockAnimation = Make("Clock", prefab.transform, new Vector3(0, -0.8f));
            }
            Host.KeepAsPrefab(prefab);
            draggables.Add(d);

            // Both parts of a ready bowl's position read the same index, because the x term is
            // evaluated before ready++ increments it. For example, the fifth ready ingredient
            // (index 4) goes to column 4 % 3 = 1 and row 4 / 3 = 1, which is (-6.8, 2.3). Meats go
            // in a row one unit apart from x -3.5, so eight meats span -3.5 to 3.5.
            Vector3 at = raw ? new Vector3(-3.5f + meat++, -3.5f) : new Vector3(-8f + ready % 3 * 1.2f, 3.5f - ready++ / 3 * 1.2f);
            GameObject bowl = Make("Bowl_" + ing, null, at);
            Box(bowl, "SpawnIngredient", 1, 1);
            SpawnIngredient si = bowl.AddComponent<SpawnIngredient>();
            si.Ingredient = ing;
            si.RecipePack = Pack1Ingredients.Contains(ing) ? CookingHandler.RecipePacks.RecipePack_1 : CookingHandler.RecipePacks.Standard;
            si.FingerTap = Make("FingerTap", bowl.transform, new Vector3(0, 0.8f));
        }
        cooking.DraggableIngredients = draggables.ToArray();
        cooking.IngredientBowls = new SpawnIngredient[0];

        // The RecipeEnum value is the line's index, so RecipeData must keep the enum's order. The
        // first eleven lines (up to DoubleEggBurger) are Standard and the rest are RecipePack_1.
        // For example, "HamBurger: Bread! Burger ... Bread+" becomes the name HamBurger plus five
        // ingredients: the first Bread has RequiredBeforeContinue and the last has
        // AllPreviousAreRequired. Enum.Parse is case-sensitive and throws on a word that names no
        // ingredient.
        cooking.Recipes = RecipeData.Select((line, r) => new Recipe
        {
            RecipeName = line.Split(':')[0],
            RecipeEnum = (CookingHandler.RecipeEnum)r,
            RecipePack = r < 11 ? CookingHandler.RecipePacks.Standard : CookingHandler.RecipePacks.RecipePack_1,
            Ingredients = line.Split(':')[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)
                .Select(w => (Word: w, Ingredient: Enum.Parse<CookingHandler.Ingredients>(w.TrimEnd('!', '+'))))
                .Select(p => new NeededIngredient
                {
                    Ingredient = p.Ingredient,
                    RequiredBeforeContinue = p.Word.EndsWith("!"),
                    AllPreviousAreRequired = p.Word.EndsWith("+"),
                    IngredientSprite = sprites[p.Ingredient],
                }).ToArray(),
        }).ToArray();

        // The tray prefab holds the ingredient objects of every recipe.
        GameObject tray = Make("Tray", null, Vector3.zero);
        Box(tray, "Tray", 2, 1.5f);
        Tray t = tray.AddComponent<Tray>();
        t.SpriteBg = Make("SpriteBg", tray.transform, Vector3.zero);
        t.SpriteIngredientReady = Make("SpriteIngredientReady", tray.transform, new Vector3(0, 1));
        t.SpriteGrillPlusIngredient = Make("SpriteGrillPlusIngredient", tray.transform, new Vector3(0, 1));
        t.NextIngredient = new[] { Make("NextIngredient", tray.transform, new Vector3(0.5f, 1), typeof(SpriteRenderer)).GetComponent<SpriteRenderer>() };
        t.FingerTap = Make("FingerTap", tray.transform, new Vector3(0, 0.8f));
        // Each recipe gets an inactive group under the tray, with one child per ingredient stacked
        // 0.1 higher each time. The index prefix keeps repeated ingredients apart: HamBurger's
        // children run from "0_Bread" to "4_Bread".
        t.RecipeObjects = cooking.Recipes.Select(r =>
        {
            GameObject group = Make(r.RecipeName, tray.transform, Vector3.zero);
            group.SetActive(false);
            return new RecipeGos { RecipeEnum = r.RecipeEnum, Ingredients = r.Ingredients.Select((n, i) => Make(i + "_" + n.Ingredient, group.transform, new Vector3(0, i * 0.1f))).ToArray() };
        }).ToArray();
        Host.KeepAsPrefab(tray);
        cooking.TrayGO = tray;
        // A tray path that enters at x 9, moves left to x 6 and then drops to y -6.5.
        cooking.TrayWaypoints = new[] { new Vector3(9, -1.5f), new Vector3(7.5f, -1.5f), new Vector3(6, -1.5f), new Vector3(6, -6.5f) }
            .Select((p, i) => Make("TrayWaypoint" + i, null, p).transform).ToArray();

        cooking.Customers = Enumerable.Range(1, 3).Select(i =>
        {
            Customer c = Make("Customer" + i, null, Vector3.zero, typeof(Animator)).AddComponent<Customer>();
            // Every customer gets its own four waypoints. The first three face -90 degrees about
            // y, and the last, up at (10, 4.5), faces 90.
            c.Waypoints = new[] { new Vector3(10, 2.5f), new Vector3(8.5f, 2.5f), new Vector3(7, 2.5f), new Vector3(10, 4.5f) }
                .Select((p, w) => new CustomerWaypoint { Position = p, Rotation = new Vector3(0, w == 3 ? 90 : -90, 0) }).ToArray();
            return c;
        }).ToArray();

        GameObject decor = Make("Decor", null, new Vector3(-4, 4));
        decor.AddComponent<RandomGO>().Gos = new[] { "Plant", "Clock", "Poster" }.Select(n => Make(n, decor.transform, Vector3.zero)).ToArray();

        ParticleHandler ph = Make("ParticleHandler", null, Vector3.zero).AddComponent<ParticleHandler>();
        // Pool gives each effect three non-looping systems, for example Stars1 to Stars3.
        ph.PS_Stars = Pool("Stars", ph.transform);
        ph.PS_ItemOnGrill = Pool("ItemOnGrill", ph.transform);
        ph.PS_ItemInTrash = Pool("ItemInTrash", ph.transform);
        ph.PS_ItemGrabbed = Pool("ItemGrabbed", ph.transform);

        Make("AdsHandler", null, Vector3.zero).AddComponent<AdsHandler>().AdUnitId = "interstitial";
        Make("VideoAdHandler", null, Vector3.zero).AddComponent<VideoAdHandler>().AdUnitId = "rewarded";
        NotificationsHandler nh = Make("NotificationsHandler", null, Vector3.zero).AddComponent<NotificationsHandler>();
        // Thirteen entries whose title, body and group are empty strings.
        nh.Notifications = Enumerable.Range(0, 13).Select(i => new NotificationClass { Title = "", Body = "", Group = "" }).ToArray();

        // Runs last because the buttons it makes call into cooking and into the canvas menus built
        // above.
        WireUI(canvas, cooking);
    }

    /// <summary>The UI objects of the kitchen, wired to their handlers by WireUI.</summary>
    class Canvas
    {
        public GameObject Root, Hud;
        public UIHandler UI;
    }

    /// <summary>
    /// Each menu starts inactive and is stored in the UIHandler public field named "Menu_" plus the
    /// menu name. A menu name without such a field makes GetField return null, and SetValue then
    /// throws.
    /// </summary>
    Canvas BuildUI()
    {
        var c = new Canvas { Root = Make("Canvas", null, Vector3.zero, typeof(RectTransform)) };
        c.Hud = UI("HUD", c.Root, 0, 0);
        c.UI = Make("UIHandler", null, Vector3.zero).AddComponent<UIHandler>();
        c.UI.UI_Coins = UI("Coins", c.Hud, 150, 1030, typeof(Text)).GetComponent<Text>();
        foreach (string menu in new[] { "MainMenu", "CoinShop", "TraysFinished", "SpecialOffer", "RecipeShop", "GrillShop" })
        {
            GameObject m = UI("Menu_" + menu, c.Root, 960, 540);
            m.SetActive(false);
            typeof(UIHandler).GetField("Menu_" + menu).SetValue(c.UI, m);
        }
        return c;
    }

    void WireUI(Canvas c, CookingHandler cooking)
    {
        UIHandler ui = c.UI;
        Button("CoinShop", c.Hud, ui.ShowCoinShop);
        Button("GrillShop", c.Hud, () => ui.ShowMenu(ui.Menu_GrillShop));
        Button("RecipeShop", c.Hud, () => ui.ShowMenu(ui.Menu_RecipeShop));
        // Close buttons are named after the menu without its prefix, for example "CloseCoinShop".
        // Since C# 5, each iteration gets its own menu variable, so each button hides its own
        // menu.
        foreach (GameObject menu in new[] { ui.Menu_CoinShop, ui.Menu_TraysFinished, ui.Menu_SpecialOffer, ui.Menu_RecipeShop, ui.Menu_GrillShop })
            Button("Close" + menu.name.Replace("Menu_", ""), menu, () => ui.HideMenu(menu));

        TutorialHandler tutorial = Make("TutorialHandler", null, Vector3.zero).AddComponent<TutorialHandler>();
        TutorialPages = tutorial.TutorialPages = Enumerable.Range(1, 3).Select(i => UI("TutorialPage" + i, c.Root, 960, 540)).ToArray();
        // Gives each page its own "NextPage" button, so that name holds three entries and a press
        // reaches the first one that is visible.
        foreach (GameObject page in tutorial.TutorialPages)
            Button("NextPage", page, tutorial.NextPage);
        Button("Play", ui.Menu_MainMenu, () => { ui.HideMenu(ui.Menu_MainMenu); tutorial.CheckTutorial(); });
        Button("MoreGames", ui.Menu_MainMenu, cooking.MoreGames);
        Button("RateMe", ui.Menu_MainMenu, cooking.RateMe);

        // Range(2, 4) yields levels 2 to 5, so the buttons are Grill2 to Grill5. The bought
        // markers sit at x 900, 1100, 1300 and 1500, with array index 0 holding level 2.
        cooking.GrillLevelShop_Purchased = Enumerable.Range(2, 4).Select(level =>
        {
            Button("Grill" + level, ui.Menu_GrillShop, () => cooking.UpgradeGrill(level));
            return UI("Grill" + level + "Bought", ui.Menu_GrillShop, 500 + level * 200, 400);
        }).ToArray();
        Button("UnlockPack1", ui.Menu_RecipeShop, () => cooking.UnlockRecipes(1));
        cooking.RecipePacks_Purchased = new[] { UI("Pack1Bought", ui.Menu_RecipeShop, 960, 400) };

        ShopHandler shop = Make("ShopHandler", null, Vector3.zero).AddComponent<ShopHandler>();
        Button("VideoGold", ui.Menu_CoinShop, shop.WatchVideoForGold);
        Button("VideoExtraGold", ui.Menu_TraysFinished, shop.WatchVideoForExtraGold);
        var products = new (string Name, GameObject Menu, Action Bought)[]
        {
            ("SpecialOffer", ui.Menu_SpecialOffer, shop.BoughtSpecialOffer_1), ("GoldPack1", ui.Menu_CoinShop, shop.BoughtGoldPack_1),
            ("GoldPack2", ui.Menu_CoinShop, shop.BoughtGoldPack_2), ("GoldPack3", ui.Menu_CoinShop, shop.BoughtGoldPack_3),
            ("NoAds", ui.Menu_CoinShop, shop.BoughtNoAds),
        };
        // The product id is the name in lower case, for example "goldpack1". The button's press
        // calls Purchase, and the shop action runs only through onPurchaseComplete. The assignment
        // replaces any list under that name with this single entry.
        foreach (var p in products)
        {
            IAPButton iap = UI(p.Name, p.Menu, 960, 540).AddComponent<IAPButton>();
            iap.productId = p.Name.ToLowerInvariant();
            iap.onPurchaseComplete = p.Bought;
            Buttons[p.Name] = new List<(GameObject, Action)> { (iap.gameObject, iap.Purchase) };
        }

        // Achievements: a bar, a text and a claim button each.
        ChallengesHandler challenges = Make("ChallengesHandler", null, Vector3.zero).AddComponent<ChallengesHandler>();
        AchievementsPanel = UI("AchievementsPanel", c.Root, 960, 540);
        AchievementsPanel.SetActive(false);
        Button("Achievements", c.Hud, () => { challenges.ShowProgress(); AchievementsPanel.SetActive(true); });
        Button("CloseAchievements", AchievementsPanel, () => AchievementsPanel.SetActive(false));
        // For each achievement, for example Collect200Coins, this makes a slider with maximum 200
        // and stores it, its text and its claim button in the ChallengesHandler fields named
        // Collect200Coins, Collect200CoinsText and Collect200CoinsButton. Pressing claim gives the
        // reward of 50.
        foreach (var claim in Claims)
        {
            Slider bar = UI(claim.Name, AchievementsPanel, 960, 540, typeof(Slider)).GetComponent<Slider>();
            bar.maxValue = claim.Goal;
            typeof(ChallengesHandler).GetField(claim.Name).SetValue(challenges, bar);
            typeof(ChallengesHandler).GetField(claim.Name + "Text").SetValue(challenges, UI(claim.Name + "Text", AchievementsPanel, 960, 540, typeof(Text)).GetComponent<Text>());
            // Registered first with no action and inactive, so until it is activated Session
            // reports it as not on the screen. The name is unique, so entry 0 is its only entry,
            // and it is replaced once the action can capture the button.
            GameObject button = Button("Claim" + claim.Name, AchievementsPanel, null);
            button.SetActive(false);
            Buttons["Claim" + claim.Name][0] = (button, () => { challenges.GiveReward(claim.Reward); challenges.Particles(); button.SetActive(false); });
            typeof(ChallengesHandler).GetField(claim.Name + "Button").SetValue(challenges, button);
        }

        // Effects on the HUD: a pulsing coin icon, a banner that swaps sprites, the UI particle pool.
        UIScaler scaler = UI("CoinIcon", c.Hud, 60, 1030, typeof(Image)).AddComponent<UIScaler>();
        scaler.Endless = true;
        scaler.Size = 1.2f;
        Button("Pulse5", c.Hud, scaler.Pulse5);
        Button("SinglePulse", c.Hud, scaler.SinglePulse);
        SpriteSwap swap = UI("Banner", c.Hud, 960, 1000, typeof(Image)).AddComponent<SpriteSwap>();
        swap.sprites = new[] { new Sprite("Banner1"), new Sprite("Banner2"), new Sprite("Banner3") };
        UIParticleHandler uph = Make("UIParticleHandler", null, Vector3.zero).AddComponent<UIParticleHandler>();
        uph.Coin = new Sprite("Coin");
        // Fifteen inactive UI images, each with a Particle component, kept under the canvas root.
        uph.Particles = Enumerable.Range(1, 15).Select(i =>
        {
            GameObject p = UI("UIParticle" + i, c.Root, 0, 0, typeof(Image));
            p.SetActive(false);
            return p.AddComponent<Particle>();
        }).ToArray();
    }

    void MakeFader()
    {
        Fader = Make("Fader", null, new Vector3(960, 540), typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        Fader.color = Color.black;
        Fader.gameObject.AddComponent<ScreenFader>().Fader = Fader;
    }

    /// <summary>
    /// Every button is placed at (960, 540) inside its parent. A repeated name appends to the
    /// existing list in creation order instead of replacing it.
    /// </summary>
    GameObject Button(string name, GameObject parent, Action press)
    {
        GameObject b = UI(name, parent, 960, 540);
        if (!Buttons.ContainsKey(name))
            Buttons[name] = new List<(GameObject, Action)>();
        Buttons[name].Add((b, press));
        return b;
    }

    /// <summary>
    /// RectTransform always comes first in the component list, ahead of any types the caller
    /// passes.
    /// </summary>
    static GameObject UI(string name, GameObject parent, float x, float y, params Type[] types) =>
        Make(name, parent.transform, new Vector3(x, y), types.Prepend(typeof(RectTransform)).ToArray());

    /// <summary>
    /// The position is set after parenting, so it is relative to the parent. With a null parent the
    /// object sits at the root and the value is its world position.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] types)
    {
        GameObject g = new GameObject(name, types);
        g.transform.parent = parent;
        g.transform.localPosition = localPosition;
        return g;
    }

    static Collider Box(GameObject g, string tag, float width, float height)
    {
        g.tag = tag;
        Collider c = g.AddComponent<Collider>();
        // The collider is always 0.2 deep; only width and height vary.
        c.size = new Vector3(width, height, 0.2f);
        return c;
    }

    static ParticleSystem Particles(string name, Transform parent, bool loop)
    {
        ParticleSystem ps = Make(name, parent, Vector3.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        ps.loop = loop;
        return ps;
    }

    static ParticleSystem[] Pool(string name, Transform parent) =>
        Enumerable.Range(1, 3).Select(i => Particles(name + i, parent, false)).ToArray();

    static void SetPrivate(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
}
