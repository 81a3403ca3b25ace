/*
 * Tracks level progress through PlayerPrefs keys and handles the end of a level. On completion it
 * may unlock the next level, nearly freezes time and starts the results panel with the car taken
 * from the player-spawned event. The next-level button advances SelectedLevel when another level
 * remains, then restarts gameplay.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController Instance;
    public int currentLevel;
    public LevelInfo[] levelInfo;
    public HR_PlayerHandler playerCar;
    private void Awake()
    {
        // The last instance to wake becomes the shared Instance.
        Instance = this;
    }
    // Start is called before the first frame update
    public void Start()
    {
        currentLevel=PlayerPrefs.GetInt("SelectedLevel", 0);
        Debug.LogError("currentLevel" + currentLevel);
        // Within this class, playerCar is assigned only through this event.
        HR_PlayerHandler.OnPlayerSpawned +=getPlayerCar;
    }
    private void OnDestroy()
    {
        HR_PlayerHandler.OnPlayerSpawned -= getPlayerCar;
    }
    public void LevelCompleted()
    {
        Debug.Log("Level Completed");
        int unlockedLevelsCount = PlayerPrefs.GetInt("UnlockedLevelsCount");
        int selectedLevel = PlayerPrefs.GetInt("SelectedLevel");
        int totalLevels = PlayerPrefs.GetInt("TotalLevels");

        // Unlocks only when the finished level is the newest unlocked one and another level
        // exists: selected 2, unlocked 3, total 5 gives unlocked 4, while replaying level 1
        // changes nothing.
        if (selectedLevel + 1 == unlockedLevelsCount && (selectedLevel + 1 < totalLevels))
        {
            PlayerPrefs.SetInt("UnlockedLevelsCount", unlockedLevelsCount + 1);
        }

        // Nearly freezes gameplay while the results are shown.
        Time.timeScale = 0.001f;
        StartCoroutine(HR_GameOverPanel.Instance.DisplayResults(playerCar, false));
        AdInitializer.ShowGameCompleteScreenAdd();
    }

    public void getPlayerCar(HR_PlayerHandler playerCar)
    {
        this.playerCar = playerCar;
        
    }
    public void nextLevelButtonPressed()
    {
        int selectedLevel = PlayerPrefs.GetInt("SelectedLevel");
        int totalLevels = PlayerPrefs.GetInt("TotalLevels");
        // With total 5, selected 4 is the last level, so the restart replays it.
        if (selectedLevel < totalLevels - 1)
        {
            currentLevel++;
            PlayerPrefs.SetInt("SelectedLevel", selectedLevel + 1);
        }
        HR_GamePlayHandler.Instance.RestartGame();
    }
}
[System.Serializable]
public class LevelInfo
{
    [SerializeField]
    public int numberOfEnemies;
}
