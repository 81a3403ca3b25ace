/*
 * Tracks bullet hits on traffic and opponent cars, lowering each car's power and, once it reaches
 * zero, marking it destroyed, playing destruction particles and sound, and after a delay swapping
 * the car for its destroyed model. Bullets report hits through the public collided methods via the
 * static Instance, so Awake must set it before any bullet lands. Opponent kills are counted on
 * screen and checked against the level's enemy target to finish the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BulletCollisionManagement : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to wake; later instances only log an error and leave it pointing
    /// at the first.
    /// </summary>
    public static BulletCollisionManagement Instance;

    [Header("Collision Particles")]
    public GameObject collisionParticlesPrefab;

    [Header("Destruction Particles")]
    public GameObject destructionParticlesPrefab;

    [Header("Settings")]
    public float particlesDisappearingTime = 2;
    public float destroyedVersionAppearingTime = 3f;
    public float DestroyedVersionDisapperingTime = 7f;

    [Header("Game Elements")]
    int numberOfEnemiesKilled;
    public Text totalEnemiesText;
    public Text enemiesKilledText;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogError("Instance already created!");
        }
    }

    // Use this for initialization
    void Start()
    {
        // The enemy total shown here comes from the saved selected level, defaulting to index 0
        // when nothing was saved.
        int levelNumberIndex = PlayerPrefs.GetInt("SelectedLevel", 0);
        int numberOfEnemiesToKill = GameController.Instance.levelInfo[levelNumberIndex].numberOfEnemies;
        totalEnemiesText.text = "/" + numberOfEnemiesToKill.ToString();
    }

    /// <summary>
    /// Power drops by bulletPower on every hit; the isDestroyed check limits the destruction
    /// effects to the first hit that takes power to zero or below, and later hits fall to the plain
    /// collision particles.
    /// </summary>
    public void collidedWithTrafficCar(Vector3 pointPosition, GameObject trafficCar, float bulletPower = 1)
    {
        HR_TrafficCar hr_trafficCar = trafficCar.GetComponent<HR_TrafficCar>();
        if (hr_trafficCar)
        {
            hr_trafficCar.power -= bulletPower;
            if (!hr_trafficCar.isDestroyed && hr_trafficCar.power <= 0)
            {
                hr_trafficCar.power = 0;
                hr_trafficCar.isDestroyed = true;

                GameObject destructionParticles = Instantiate(destructionParticlesPrefab, pointPosition, Quaternion.identity, trafficCar.transform);
                Destroy(destructionParticles, particlesDisappearingTime);
                SoundManager.Instance.manageDestructionSound(true);

                // Traffic cars are not counted as kills, and their delayed swap does not check for
                // level completion.
                StartCoroutine(showCarDestroyedVersion(pointPosition, trafficCar, hr_trafficCar, destroyedVersionAppearingTime));
            }
            else
            {
                instantiateGameObjects(collisionParticlesPrefab, pointPosition, Quaternion.identity, trafficCar.transform, particlesDisappearingTime);
            }
        }
        else
        {
            Debug.LogError("no traffic car properties found");
        }
    }

    /// <summary>
    /// Same flow as the traffic car handler, plus the kill count and optional lane change. A car
    /// with power 3 hit by bullets of power 1 shows collision particles on the first two hits and
    /// is destroyed on the third.
    /// </summary>
    public void collidedWithOpponentCar(Vector3 pointPosition, GameObject opponentCar, float bulletPower = 1)
    {
        OpponentCar opponentCarComponent = opponentCar.GetComponent<OpponentCar>();
        if (opponentCarComponent)
        {
            opponentCarComponent.power -= bulletPower;
            if (!opponentCarComponent.isDestroyed && opponentCarComponent.power <= 0)
            {
                numberOfEnemiesKilled++;
                enemiesKilledText.text = numberOfEnemiesKilled.ToString();
                opponentCarComponent.power = 0;
                opponentCarComponent.isDestroyed = true;

                GameObject destructionParticles = Instantiate(destructionParticlesPrefab, pointPosition, Quaternion.identity, opponentCar.transform);
                Destroy(destructionParticles, particlesDisappearingTime);
                SoundManager.Instance.manageDestructionSound(true);

                StartCoroutine(showCarDestroyedVersion(pointPosition, opponentCar, opponentCarComponent, destroyedVersionAppearingTime));
            }
            else
            {
                instantiateGameObjects(collisionParticlesPrefab, pointPosition, Quaternion.identity, opponentCar.transform, particlesDisappearingTime);
                // Only hits the car survives can trigger a lane change; a destroyed car never
                // does.
                if (isOpponentCarChangeLaneAfterHit)
                {
                    Debug.Log("changing line ");
                    opponentCarComponent.ChangeLane();
                }
            }
        }
        else
        {
            Debug.LogError("no traffic car properties found");
        }
    }

    /// <summary>
    /// Waits delayTime seconds so the destruction particles play on the original car before it is
    /// hidden and replaced.
    /// </summary>
    IEnumerator showCarDestroyedVersion(Vector3 pointPosition, GameObject originalCar, OpponentCar opponentCarComponent, float delayTime)
    {

        
        yield return new WaitForSeconds(delayTime);
        originalCar.SetActive(false);
        if (opponentCarComponent.carDestoyedVersion)
        {
            showDestroyedVersion(originalCar, opponentCarComponent.carDestoyedVersion);
        }
        // Runs only after the delay, so the level completes a few seconds after the final kill
        // rather than at the hit itself.
        checkForGameComplete();


    }

    IEnumerator showCarDestroyedVersion(Vector3 pointPosition, GameObject originalCar, HR_TrafficCar hr_trafficCar, float delayTime)
    {

        yield return new WaitForSeconds(delayTime);
        if (hr_trafficCar.carDestoyedVersion)
        {
            showDestroyedVersion(originalCar, hr_trafficCar.carDestoyedVersion);
        }
    }

    void showDestroyedVersion(GameObject originalCar, GameObject carDestoyedVersion)
    {
        originalCar.SetActive(false);
        GameObject updatedCarVersion = Instantiate(carDestoyedVersion, originalCar.transform.position, Quaternion.identity);
        // Instantiated without a parent and given a fixed yaw of 30 degrees, whatever the original
        // car's rotation was.
        updatedCarVersion.transform.eulerAngles = new Vector3(0, 30, 0);
        updatedCarVersion.SetActive(true);
        Destroy(updatedCarVersion, DestroyedVersionDisapperingTime);
    }

    /// <summary>
    /// A destroyTime of -1 means the instance is kept; any other value schedules its removal after
    /// that many seconds.
    /// </summary>
    void instantiateGameObjects(GameObject objectsToInstantiate, Vector3 pos, Quaternion rot, Transform newParent, float destroyTime = -1)
    {
        GameObject instantiatedGameObject = Instantiate(objectsToInstantiate, pos, rot, newParent);
        instantiatedGameObject.SetActive(true);
        if (destroyTime != -1)
        {
            Destroy(instantiatedGameObject, destroyTime);
        }
    }

    void checkForGameComplete()
    {
        // Uses GameController's currentLevel; with numberOfEnemies 5 the fifth opponent kill
        // completes the level, and each further kill calls LevelCompleted again.
        if (numberOfEnemiesKilled >= GameController.Instance.levelInfo[GameController.Instance.currentLevel].numberOfEnemies)
        {
            GameController.Instance.LevelCompleted();
        }
        Debug.LogError("number of enemies killed "+numberOfEnemiesKilled);

    }

    public bool isOpponentCarChangeLaneAfterHit;
}
