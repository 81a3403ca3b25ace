/*
 * Covers level progress and menu navigation through PlayerPrefs and scene loads. Completing a
 * level raises the unlocked count and slows time, and the next-level button moves the selection on
 * and reloads. The main menu shows its rate-us dialogue on some visits, and the menu buttons open
 * scenes while saving the way back. The shared constructor clears prefs, so each test sets the
 * keys it reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>
    /// The 0.1 s run lets the controller, handler and panel start before the test calls into them.
    /// </summary>
    void Controller()
    {
        gameController = Make("Game Controller").AddComponent<GameController>();
        Make("Game Play Handler").AddComponent<HR_GamePlayHandler>();
        Make("Game Over Panel").AddComponent<HR_GameOverPanel>();
        Run(0.1f);
    }

    /// <summary>
    /// Cases: selecting 2 with 3 unlocked is the highest unlocked level, so the count goes to 4.
    /// Selecting 0 leaves it at 3. Selecting 4 with all 5 of 5 unlocked stays at 5.
    /// </summary>
    [Theory]
    [InlineData(2, 3, 5, 4)]
    [InlineData(0, 3, 5, 3)]
    [InlineData(4, 5, 5, 5)]
    public void FinishingTheHighestUnlockedLevelUnlocksTheNextOne(int selected, int unlocked, int total, int unlockedAfter)
    {
        PlayerPrefs.SetInt("SelectedLevel", selected);
        PlayerPrefs.SetInt("UnlockedLevelsCount", unlocked);
        PlayerPrefs.SetInt("TotalLevels", total);
        Controller();

        gameController.LevelCompleted();

        Assert.Equal(unlockedAfter, PlayerPrefs.GetInt("UnlockedLevelsCount"));
        Assert.Equal(0.001f, Time.timeScale);
    }

    [Fact]
    public void NextLevelButtonMovesTheSelectionOnWithinTheLevelsAndRestarts()
    {
        PlayerPrefs.SetInt("SelectedLevel", 1);
        PlayerPrefs.SetInt("TotalLevels", 3);
        Controller();
        gameController.LevelCompleted();

        gameController.nextLevelButtonPressed();
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedLevel"));
        Assert.Equal(1, Time.timeScale);
        // Unity objects compare equal to null with == once destroyed, so this checks the reload
        // removed the controller.
        Assert.True(gameController == null);

        // A fresh controller, with selection 2 of 3 levels and no completion, leaves the selection
        // at 2 when next is pressed.
        Controller();
        gameController.nextLevelButtonPressed();
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedLevel"));
    }

    [Fact]
    public void RateUsDialogShowsOnVisitsTwoFourSevenAndTen()
    {
        // The display counter is a static member and outlives scene loads, so it is reset before
        // counting visits.
        MASHApplication.MainMenuDisplayCount = 0;
        List<int> shown = new List<int>();
        for (int visit = 1; visit <= 11; visit++)
        {
            // Each visit reloads the menu and builds a new dialogue, so activeSelf reflects only
            // that visit's choice; the shown visits are 2 apart, then 3, then 3.
            SceneManager.LoadScene("MainMenu");
            GameObject dialog = Make("RateUsDialogue");
            Make("Main Menu").AddComponent<MainMenuButtons>();
            Run(0.1f);
            if (dialog.activeSelf)
            {
                shown.Add(visit);
            }
        }
        Assert.Equal(new[] { 2, 4, 7, 10 }, shown);

        // A twelfth visit runs with no dialogue object and no assertion; it passes only if the
        // menu starts without one.
        SceneManager.LoadScene("MainMenu");
        Make("Main Menu").AddComponent<MainMenuButtons>();
        Run(0.1f);
    }

    [Fact]
    public void MenuButtonsLoadTheirScenesAndSaveTheWayBack()
    {
        MainMenuButtons menu = Make("Main Menu").AddComponent<MainMenuButtons>();
        menu.StartButtonPressed();
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
        menu.StoreButtonPressed();
        Assert.Equal("Store", SceneManager.GetActiveScene().name);
        // Both the store and the product screens must record "MainMenu" as the scene to return to.
        Assert.Equal("MainMenu", PlayerPrefs.GetString("StoreBackScene"));
        menu.ProductsPurchaseButtonPressed();
        Assert.Equal("ProductPurchase", SceneManager.GetActiveScene().name);
        Assert.Equal("MainMenu", PlayerPrefs.GetString("ProductBackScene"));
    }
}
