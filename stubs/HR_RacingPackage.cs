// Stand-in for the HR_ classes of the bought racing-game package, which can't be had here: only
// the members that src/ calls, doing plain work on the engine stand-in.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HR_GamePlayHandler : MonoBehaviour
{
    public static HR_GamePlayHandler Instance;

    void Awake()
    {
        Instance = this;
    }

    public void RestartGame()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}

public class HR_PlayerHandler : MonoBehaviour
{
    public static event Action<HR_PlayerHandler> OnPlayerSpawned;

    void Start()
    {
        OnPlayerSpawned?.Invoke(this);
    }
}

/// <summary>
/// The chase camera.
/// </summary>
[RequireComponent(typeof(Camera))]
public class HR_CarCamera : MonoBehaviour { }

public class HR_TrafficCar : MonoBehaviour
{
    public float power = 10;
    public bool isDestroyed;
    public GameObject carDestoyedVersion;
}

public class HR_GameOverPanel : MonoBehaviour
{
    public static HR_GameOverPanel Instance;

    void Awake()
    {
        Instance = this;
    }

    public IEnumerator DisplayResults(HR_PlayerHandler player, bool state)
    {
        Debug.Log("Results panel shown for " + (player ? player.gameObject.name : "no player"));
        yield break;
    }
}

/// <summary>
/// isNOSPurchased is a purchase: it stays false, unpaid, unless a test's own call sets it.
/// </summary>
public class HR_ModApplier : MonoBehaviour
{
    public bool isNOSPurchased;
}
