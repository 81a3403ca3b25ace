using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in a new scene with no saved prefs and time at normal speed, builds the objects
/// its job needs as the scene would hold them, and drives them by frames at 60 a second.
/// </summary>
public abstract class SceneTest
{
    protected GameController gameController;
    protected BulletCollisionManagement bulletHits;
    protected PlayerHitCollisionManagement playerHits;

    protected SceneTest()
    {
        SceneManager.LoadScene("GamePlay");
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
    }

    protected static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.SetParent(parent ? parent.transform : null, false);
        return made;
    }

    protected static GameObject Prefab(string name)
    {
        GameObject prefab = Make(name);
        prefab.SetActive(false);
        return prefab;
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            StandInEngine.RunFrame(1f / 60);
        }
    }

    // The managers of a gameplay scene whose level asks for the given number of kills.
    protected void Level(int numberOfEnemies)
    {
        gameController = Make("Game Controller").AddComponent<GameController>();
        gameController.levelInfo = new[] { new LevelInfo { numberOfEnemies = numberOfEnemies } };
        Make("Sound Manager").AddComponent<SoundManager>();
        Make("Bullets Pooling").AddComponent<BulletsPooling>();
        Make("Game Play Handler").AddComponent<HR_GamePlayHandler>();
        Make("Game Over Panel").AddComponent<HR_GameOverPanel>();
        bulletHits = Make("Bullet Collision Management").AddComponent<BulletCollisionManagement>();
        bulletHits.collisionParticlesPrefab = Prefab("Collision Particles");
        bulletHits.destructionParticlesPrefab = Prefab("Destruction Particles");
        bulletHits.totalEnemiesText = Make("Total").AddComponent<Text>();
        bulletHits.enemiesKilledText = Make("Killed").AddComponent<Text>();
        playerHits = Make("Player Hit Collision Management").AddComponent<PlayerHitCollisionManagement>();
        playerHits.totalEnemiesText = Make("Total").AddComponent<Text>();
        playerHits.enemiesKilledText = Make("Killed").AddComponent<Text>();
        playerHits.leftPunchButton = Make("Punch").AddComponent<Button>();
        playerHits.rightKickButton = Make("Kick").AddComponent<Button>();
    }

    protected static OpponentCar Opponent(float power)
    {
        GameObject car = Make("Opponent Car", "OpponentCar");
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>();
        OpponentCar opponentCar = car.AddComponent<OpponentCar>();
        opponentCar.power = power;
        opponentCar.carDestoyedVersion = Prefab("Wreck");
        return opponentCar;
    }
}
