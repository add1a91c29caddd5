/*
 * Builds the MainMenu scene in code. It wires a fade panel, a splash with a disclaimer, the main
 * menu items, a hinted loading panel, car and rival selection, the ranking, a rate popup and an
 * exit dialog to MainMenuController and the other menu components. Most panels start inactive, so
 * they appear only when those components activate them. The rival and car arrays here are indexed
 * the same way RaceScene reads them, which keeps menu choices and race content in step.
 */
using System.Collections.Generic;
using UnityEngine;
using static Ui;

/// <summary>Scene 0, MainMenu: the splash, the main menu, car and rival selection, the ranking.</summary>
static class MenuScene
{
    /// <summary>
    /// Rivals[k - 1] is the opponent of level k; RaceScene names its rival the same way.
    /// </summary>
    public static readonly string[] Rivals = { "Rookie Ray", "Dusty Dan", "Turbo Tess", "Nitro Nick", "Shifty Sam", "Redline Rita", "Blaze Bo", "Clutch Cole", "Viper Val", "King Kato" };
    /// <summary>
    /// Same order as RaceScene's player vehicles and CarPowers, so a selected index picks the
    /// matching car in the race.
    /// </summary>
    public static readonly string[] Cars = { "Street Coupe", "Muscle Car", "Super Car" };

    public static void Build()
    {
        var camera = Obj("Main Camera");
        camera.AddComponent<Camera>();
        var fade = Tween(Label("FadePanel", "(the screen is faded to black)"));
        fade.AddComponent<PlayUIAnim>();

        var menu = Obj("MainMenu");
        var mmc = menu.AddComponent<MainMenuController>();
        mmc.mainCamera = camera;
        mmc.FadePanel = fade;
        mmc.Store_Link = "https://example.com/more-games";
        mmc.Rate_Link = "com.example.dragracing";
        mmc.Privacy_Link = "https://example.com/privacy";

        var splash = Obj("Splash");
        Picture(splash, "splash logo");
        var loadingScreen = splash.AddComponent<loading>();
        loadingScreen.Mainmenu = menu;
        loadingScreen.fadePanel = fade;
        loadingScreen.disclaimer = Obj("Disclaimer", splash);
        Label("Text", "Disclaimer: all cars, drivers and places in this game are fictional.", loadingScreen.disclaimer);

        mmc.MMPanel = Obj("MainMenuPanel", menu, false);
        Label("Title", "DRAG RACING - main menu", mmc.MMPanel);
        var items = new List<GameObject>();
        // Each item starts inactive with a staggered PlayUIAnim delay. Count is read before the
        // item is added, so Play gets 0.1 s, More 0.2 s and so on up to Exit at 0.5 s.
        void Item(string name, UnityEngine.Events.UnityAction click)
        {
            var item = Tween(Button(name, mmc.MMPanel, click, false));
            item.AddComponent<PlayUIAnim>().delay = 0.1f * (items.Count + 1);
            items.Add(item);
        }
        Item("Play", mmc.MainMenu_To_CarSelection);
        Item("More", mmc.More);
        Item("Rate", mmc.Rate);
        Item("Privacy", mmc.PrivacyPolicy);
        Item("Exit", mmc.ExitFromMain);
        mmc.MMItems = items.ToArray();

        mmc.loading = Label("LoadingPanel", "Loading...", menu, false);
        var hints = mmc.loading.AddComponent<hintLoading>();
        hints.hints = new[] { "Hint: shift up while the needle is green.", "Hint: rev into the perfect window for a boosted launch.", "Hint: an early shift slows you down more than a late one." };
        hints.hint_text = Label("Hint", "", mmc.loading);
        var spinner = Obj("Spinner", mmc.loading);
        Picture(spinner, "spinner");
        spinner.AddComponent<RotateLoading>().speed = 300;

        // A root object (no parent) that starts hidden, separate from the menu hierarchy.
        mmc.CarsSelectionEnvironment = Obj("CarsEnvironment", null, false);
        // CarSelection re-selects GameManager.Car_Index in OnEnable, so the panel shows the last
        // choice each time it opens.
        var carSelection = (mmc.CarSelectPanel = Label("CarSelectPanel", "Choose your car", menu, false)).AddComponent<CarSelection>();
        carSelection.cars = new GameObject[Cars.Length];
        Button("Back", mmc.CarSelectPanel, mmc.CarSelectPanel_To_MainMenu);
        Button("Next", mmc.CarSelectPanel, mmc.CarSelectPanel_To_TrackSelection);
        for (int i = 0; i < Cars.Length; i++)
        {
            int index = i;
            // Only the first car starts visible, matching the default selection of index 0.
            carSelection.cars[i] = Label("Car " + (i + 1), "Car " + (i + 1) + ": " + Cars[i], mmc.CarsSelectionEnvironment, i == 0);
            // The index is copied for the closure. SelectCar ignores indexes not below the
            // unlocked count in the "Cars" pref, so tapping a locked car changes nothing.
            Button("Car" + (i + 1), mmc.CarSelectPanel, () => carSelection.SelectCar(index));
        }

        BuildRivals(mmc);

        mmc.RatePanel = Obj("RatePanel", menu, false);
        mmc.RatePopUp = Tween(Label("RatePopUp", "Enjoying the race? Rate us!", mmc.RatePanel, false));
        Button("RateNow", mmc.RatePopUp, mmc._RatePanelRate);
        Button("RateLater", mmc.RatePopUp, mmc.RatePanel_NotNow);
        Button("RateClose", mmc.RatePopUp, mmc.RatePanel_Close);

        var exitObject = Obj("Exit");
        var exit = exitObject.AddComponent<exit>();
        exit.ExitPanel = Tween(Label("ExitPanel", "Do you want to exit?", exitObject, false));
        Button("ExitYes", exit.ExitPanel, exit.Quit);
        Button("ExitNo", exit.ExitPanel, exit.exitclose);
    }

    /// <summary>
    /// Builds the rival panel: slider pages, one row per rival with pick and challenge buttons,
    /// lock and defeated labels, and the ranking table beneath.
    /// </summary>
    static void BuildRivals(MainMenuController mmc)
    {
        mmc.RivalsEnvironment = Obj("RivalsEnvironment", null, false);
        mmc.RivalSelection = Label("RivalSelection", "Choose your rival", mmc.gameObject, false);
        var rivals = mmc.leaderBoards = mmc.RivalSelection.AddComponent<New_LeaderBoard>();
        var checker = mmc.RivalSelection.AddComponent<LevelChecker>();
        rivals.opponentNames = Rivals;
        // cars[k] is the car that rival k races in Level k, as the race scene's Enemy_Cars; slot 0 is unused.
        rivals.cars = new GameObject[Rivals.Length + 1];
        // The loop fills all eleven slots, including the unused slot 0, so no entry is null.
        for (int k = 0; k < rivals.cars.Length; k++)
            rivals.cars[k] = Label("Rival car " + k, "Rival car " + k, mmc.RivalsEnvironment, false);
        rivals.defeatedText = new GameObject[Rivals.Length];
        // The controller and LevelChecker share one array, so filling allLevels below also fills
        // the checker's Levels.
        mmc.allLevels = checker.Levels = new GameObject[Rivals.Length];
        checker.Levels_Lock = new GameObject[Rivals.Length];
        mmc.Sm = Obj("RivalSlider", mmc.RivalSelection).AddComponent<SliderMenu>();
        mmc.Sm.pages = new GameObject[Rivals.Length];
        for (int i = 0; i < Rivals.Length; i++)
        {
            int index = i;
            // Only the first page starts active, as SliderMenu shows one page at a time.
            mmc.Sm.pages[i] = Label("Page" + (i + 1), "Rival " + (i + 1) + ": " + Rivals[i], mmc.Sm.gameObject, i == 0);
            var row = Label("Row" + (i + 1), (i + 1) + ". " + Rivals[i], mmc.RivalSelection);
            Button("Rival" + (i + 1), row, () => rivals.setCurrentReferences(index));
            // A challenge also picks its rival, so the race knows the opponent's name.
            var challenge = Button("Challenge" + (i + 1), row, () => { rivals.setCurrentReferences(index); mmc.TrackSelection_To_GamePlay(index + 1); });
            rivals.Challenge_Button.Add(challenge);
            mmc.allLevels[i] = challenge;
            // The lock label is a child of the challenge button, so hiding the button hides its
            // lock too.
            checker.Levels_Lock[i] = Label("Lock", "locked", challenge);
            // The defeated label starts hidden.
            rivals.defeatedText[i] = Label("Defeated", "defeated", row, false);
        }
        Button("WatchVideo", mmc.RivalSelection, mmc.ShowAd);
        Button("UnlockAll", mmc.RivalSelection, mmc.UnlockedAllLevels);
        Button("Back", mmc.RivalSelection, mmc.TrackSelection_To_CarSelectPanel);

        var ranking = Label("Ranking", "Ranking", mmc.RivalSelection).AddComponent<LeaderBoard>();
        ranking.Parent_Obj = Obj("Table", ranking.gameObject);
        // The inactive pool holds the player's row and the rank rows. Nothing in them is shown
        // until they are moved out of the pool.
        var pool = Obj("Pool", ranking.gameObject, false);
        ranking.Player = Label("PlayerRow", "You", pool);
        Picture(ranking.Player, "player badge");
        for (int i = 0; i < Rivals.Length; i++)
        {
            // Rows run in reverse: Rank1 (i = 0) holds Rivals[9], the rival of level 10.
            var rowObj = Label("Rank" + (i + 1), Rivals[Rivals.Length - 1 - i], pool);
            Picture(rowObj, "rank " + (i + 1));
            ranking.Positions.Add(rowObj);
            // Row i holds the rival of level 10 - i, and its button moves with it; Btn_Challenge
            // loads build index Index - 1.
            int level = Rivals.Length - i;
            // Worked through for i = 0: level is 10, the rival index picked is 9, and
            // Btn_Challenge(11) loads build index 10, the Level 10 scene.
            ranking.Challenge_Button.Add(Button("RankChallenge" + (i + 1), rowObj, () => { rivals.setCurrentReferences(level - 1); ranking.Btn_Challenge(level + 1); }));
        }
    }
}
