using System;
using System.IO;
using System.Linq;
using Area730.Notifications;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A test plays the example's scenes with the example's commands, on its own PlayerPrefs file.</summary>
public abstract class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected Session Game;

    protected Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "cooking-tests-playerprefs.txt"));
        PlayerPrefs.DeleteAll();
        AndroidNotifications.Scheduled.Clear();
        Console.SetOut(TextWriter.Synchronized(output));
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Store.AnswersPaid = false;
    }

    protected string Printed => output.ToString();
    protected static CookingHandler Cooking => CookingHandler.Instance;
    protected static UIHandler UI => UIHandler.Instance;
    protected static Tray NewestTray => Cooking.Trays.Last();

    protected string Do(string command)
    {
        string state = Game.Do(command);
        Assert.DoesNotContain("error", state);
        return state;
    }

    /// <summary>Starts the game and waits until the kitchen is open.</summary>
    protected void Start()
    {
        Game = new Session(7);
        Do("wait 1.5");
    }

    /// <summary>Starts, waits for the first tray at the counter and closes the main menu; optionally sets its order.</summary>
    protected void AtCounter(CookingHandler.RecipeEnum? order = null)
    {
        Start();
        Do("wait 5");
        Do("press Play");
        if (order != null)
        {
            NewestTray.WantedRecipe = Cooking.CopyRecipe(Cooking.Recipes[(int)order]);
            NewestTray.CurrentRecipeObjects = (int)order;
            NewestTray.CheckSprites();
        }
    }

    protected int SpotOf(CookingHandler.Ingredients ingredient) =>
        DragHandler.Instance.DraggableIngredients.FindIndex(d => d != null && d.Ingredient == ingredient) + 1;

    /// <summary>Drags each needed ingredient to the newest tray, grilling the raw ones first.</summary>
    protected void Serve()
    {
        Tray tray = NewestTray;
        for (NeededIngredient next; (next = tray.WantedRecipe.GetFirstNeededIngredient()) != null;)
        {
            if (Cooking.GetDraggableIngredient(next.Ingredient).IngredientReady)
            {
                Do("drag Bowl_" + next.Ingredient + " Tray");
                continue;
            }
            Do("drag Bowl_" + next.Ingredient + " Grill");
            Do("wait 10");
            Do("drag GrillSpot" + SpotOf(next.Ingredient) + " Tray");
        }
    }
}
