/*
 * Pre-creates a ring of bullets for the objects tagged BulletSpawnPoint and, while firing,
 * activates one bullet per spawn point at most once every spawnRate seconds. Bullets start at
 * their spawn point with a forward speed of the player car's speed plus a minimum value, and their
 * own script deactivates them again, which lets the ring reuse them. Spawn points and the player
 * are looked up once in Start, so they must exist when the scene starts.
 */
using UnityEngine;

public class BulletsPooling : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each instance in Awake, so the last one to wake is the one bullets read the
    /// damage factor from.
    /// </summary>
    public static BulletsPooling Instance;

    public GameObject bulletPrefab;

    public Transform bulletParent;

    public int bulletPoolSize = 5;

    /// <summary>
    /// Minimum seconds between volleys.
    /// </summary>
    public float spawnRate = 3;

    int numberOfSpawnPoints;

    Transform[] bulletSpawnPoints;

    public GameObject bulletShellParticlesPrefab;
    GameObject[] bulletShellObjects;

    bool isFireButtonPressed;

    public float bulletDamageFactor = 1;

    public float bulletSpeedMinimumValue = 30;


    GameObject[] bullets;
    Rigidbody[] bulletsRigidBody;


    GameObject playerCar;
    Rigidbody playerCarRigidBody;
    int currentbullet;
    float timeSinceLastSpawned;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        timeSinceLastSpawned = 0;
        playerCar = GameObject.FindGameObjectWithTag("Player");
        if (playerCar)
        {
            playerCarRigidBody = playerCar.GetComponent<Rigidbody>();
        }
        GameObject[] bulletSpawnpointObjects = GameObject.FindGameObjectsWithTag("BulletSpawnPoint");
        numberOfSpawnPoints = bulletSpawnpointObjects.Length;
        bulletSpawnPoints = new Transform[numberOfSpawnPoints];
        bulletShellObjects = new GameObject[numberOfSpawnPoints];
        for (int i = 0; i < bulletSpawnpointObjects.Length; i++)
        {
            bulletSpawnPoints[i] = bulletSpawnpointObjects[i].transform;
            bulletShellObjects[i] = Instantiate(bulletShellParticlesPrefab, Vector3.zero, Quaternion.identity, bulletSpawnPoints[i]);
            bulletShellObjects[i].transform.localPosition = Vector3.zero;
            bulletShellObjects[i].SetActive(false);
        }

        // One pool slice per spawn point, e.g. bulletPoolSize 5 with 2 spawn points gives 10
        // bullets.
        bullets = new GameObject[bulletPoolSize * numberOfSpawnPoints];
        bulletsRigidBody = new Rigidbody[bulletPoolSize * numberOfSpawnPoints];
        for (int counter = 0; counter < bulletPoolSize * numberOfSpawnPoints; counter++)
        {
            bullets[counter] = Instantiate(bulletPrefab, Vector3.zero, Quaternion.identity, bulletParent);
            bulletsRigidBody[counter] = bullets[counter].GetComponent<Rigidbody>();
            bullets[counter].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        timeSinceLastSpawned += Time.deltaTime;

        if (isFireButtonPressed)
        {
            Fire();
        }
    }

    public void Fire()
    {
        if (timeSinceLastSpawned >= spawnRate)
        {
            timeSinceLastSpawned = 0;
            for (int i = 0; i < numberOfSpawnPoints; i++)
            {
                // Bullets are taken in ring order; with 10 bullets, index 9 is followed by 0,
                // reusing a bullet even if it is still active.
                bullets[currentbullet].transform.position = bulletSpawnPoints[i].position;

                SoundManager.Instance.manageBulletSound(true);
                bullets[currentbullet].transform.eulerAngles = new Vector3(90, 90, 90);
                bullets[currentbullet].SetActive(true);

                // Applies to every active bullet, not only the new one, along world forward; with
                // the player at 20 and the minimum at 30 each gets speed 50.
                manageSpeed(Vector3.forward * (playerCarRigidBody.velocity.magnitude + bulletSpeedMinimumValue));

                currentbullet++;
                if (currentbullet >= (bulletPoolSize * numberOfSpawnPoints))
                {
                    currentbullet = 0;
                }
            }
        }
    }

    void hideBulletShellObjects()
    {
        for (int i = 0; i < numberOfSpawnPoints; i++)
        {
            bulletShellObjects[i].SetActive(false);
        }
    }

    /// <summary>
    /// isFireButtonPressed makes Update call Fire every frame; Fire itself enforces the spawnRate
    /// gap.
    /// </summary>
    void fireButtonPressed()
    {
        isFireButtonPressed = true;
    }

    void fireButtonReleased()
    {
        isFireButtonPressed = false;
    }

    public void manageSpeed(Vector3 velocity)
    {
        for (int i = 0; i < bulletsRigidBody.Length; i++)
        {
            if (bullets[i].activeSelf)
            {
                bulletsRigidBody[i].velocity = velocity;
            }
        }
    }
}
