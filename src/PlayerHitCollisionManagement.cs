/*
 * Resolves the player's punches and kicks against traffic and opponent cars and tracks kills
 * toward level completion. Once the player spawns, the punch and kick buttons are wired to every
 * PlayerHitColliders in the scene, opening a short hit window on that collider and firing a rider
 * animation; the colliders then report contacts back through the static Instance. Each contact
 * lowers the car's power, and at zero the car is marked destroyed, a sound plays and a coroutine
 * swaps it for a tilted destroyed copy after a delay. Opponent kills raise the on-screen counter,
 * which checkForGameComplete compares with the level's enemy total.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHitCollisionManagement : MonoBehaviour
{

	//instance of this class
	public static PlayerHitCollisionManagement Instance;


	[Header("Game Elements")]
	//store number of enemies killed
	private int numberOfEnemiesKilled = 0;
	public Text totalEnemiesText;
	public Text enemiesKilledText;
    public bool isOpponentCarChangeLaneAfterHit;

 


    [Header("Collision Particles")]
	//collision particles
	public GameObject collisionParticlesPrefab;

	[Header("Destruction Particles")]
	//destruction particles
	public GameObject destructionParticlesPrefab;

	[Header("Buttons")]
	//buttons
	public Button leftPunchButton;
	public Button rightKickButton;

	//player hit colliders
	PlayerHitColliders[] playerHitColliders;
	GameObject playerBikeRider;
	Animator playerBikeRiderAC;


	[Header("Settings")]
	//delay times
	public float particlesDisappearingTime = 2f;
	public float destroyedVersionAppearingTime = 3f;
	public float DestroyedVersionDisapperingTime = 7f;



	private void Awake()
	{
		// Only the first instance is kept; a later one logs an error but leaves Instance pointing
		// at the first, so colliders report to that one.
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

		//show the number of enemies
		int currentLevel = PlayerPrefs.GetInt("SelectedLevel", 0);
		// The level index comes from PlayerPrefs and defaults to 0 when none is saved.
		int totalEnemies = GameController.Instance.levelInfo[currentLevel].numberOfEnemies;

		totalEnemiesText.text = "/" + totalEnemies.ToString() ;

		// set up the hit buttons once our player has spawned
		HR_PlayerHandler.OnPlayerSpawned += setHitButtonListeners;
	}

	/// <summary>
	/// Unsubscribes from the static spawn event so it stops calling into this destroyed component.
	/// </summary>
	private void OnDestroy()
	{
		HR_PlayerHandler.OnPlayerSpawned -= setHitButtonListeners;
	}

    //setting up the button listeners for punching and kick from here
    void setHitButtonListeners(HR_PlayerHandler player)
    {
        //getting animator of player bike rider
        playerBikeRider = GameObject.FindGameObjectWithTag("BikeRider");
        // The animator stays unset when no object carries the BikeRider tag.
        if (playerBikeRider)
        {
            playerBikeRiderAC = playerBikeRider.GetComponent<Animator>();
        }


        //scanning all the hit colliders of our player
        playerHitColliders = FindObjectsOfType<PlayerHitColliders>();
        for (int i = 0; i < playerHitColliders.Length; i++)
        {
            // Copied into a local each iteration so each listener keeps its own collider; the
            // lambdas could not use i, which the for loop shares and leaves at Length.
            PlayerHitColliders hitCollider = playerHitColliders[i];
            //show and do punching action after pressing left punch buttons

            if (playerHitColliders[i].colliderPosition == COLLIDER_POSITION.LEFT)
            {
                //kick/hit the opponent vehicle/cars after 0.2 seconds
                leftPunchButton.onClick.AddListener(() =>
                {
                    // After 0.2 s the collider's isHitting turns on for its resetTime seconds, so
                    // only contacts inside that window count.
                    hitCollider.setHitBoolAfterTimed(0.2f);

                    playerBikeRiderAC.SetTrigger("isPunch");
                    Debug.Log("left button pressed ");
                });
                
                
            }

            //for right collider
            else if (playerHitColliders[i].colliderPosition == COLLIDER_POSITION.RIGHT)
			{
				// Every collider marked RIGHT adds its own listener, so one kick press opens the
				// window on all of them at once.
				rightKickButton.onClick.AddListener(() =>
				{


					playerBikeRiderAC.SetTrigger("isKick");
				


					hitCollider.setHitBoolAfterTimed(0.2f);
					Debug.Log("right button pressed ");


				});
			}
		}
	}


	// method to reduce power of traffic cars
	public void collidedWithTrafficCar(GameObject trafficCar, float bulletPower = 1f)
	{
		// Traffic cars take damage but never raise the kill count, so no completion check follows
		// their destruction.
		HR_TrafficCar trafficCarInfo = trafficCar.GetComponent<HR_TrafficCar>();
		if (trafficCarInfo)
		{
			trafficCarInfo.power -= bulletPower;
			// The isDestroyed test makes destruction fire once; later hits still lower power but
			// skip this block.
			if (!trafficCarInfo.isDestroyed && trafficCarInfo.power <= 0)
			{
				trafficCarInfo.power = 0;
				trafficCarInfo.isDestroyed = true;
				SoundManager.Instance.manageDestructionSound(true);
				// Example: power 2 and bulletPower 1 leave 1 after the first hit; the second
				// reaches 0 and starts the swap, which runs after destroyedVersionAppearingTime
				// seconds.
				StartCoroutine(showCarDestroyedVersion(trafficCar.transform.position, trafficCar, trafficCarInfo, destroyedVersionAppearingTime));
			}
		}
		else
		{
			Debug.LogError("no traffic car properties found");
		}
	}

	//method to reduce power of enemies and manage destroy version
	public void collidedWithOpponentCar(GameObject opponentCar, COLLIDER_POSITION colliderPosition
		, float bulletPower = 1f)
	{
		Debug.Log("collided with opponent Car");
		OpponentCar opponentCarInfo = opponentCar.GetComponent<OpponentCar>();
		if (opponentCarInfo)
		{
            opponentCarInfo.power -= bulletPower;
			// Once isDestroyed is set, later hits fall to the else branch and still push the car,
			// but its kill cannot be counted again.
			if (!opponentCarInfo.isDestroyed && opponentCarInfo.power <= 0)
			{
                numberOfEnemiesKilled++;
                enemiesKilledText.text = numberOfEnemiesKilled.ToString();

                opponentCarInfo.power = 0;
				opponentCarInfo.isDestroyed = true;
                Debug.Log("ColliderPosition: " + colliderPosition);
                SoundManager.Instance.manageDestructionSound(true);
                StartCoroutine(showCarDestroyedVersion(opponentCar.transform.position, opponentCar, opponentCarInfo, destroyedVersionAppearingTime));
			}
			else
			{
				//if not destroyed then push the car to left/right

				float pushForce = 300f;
				// Left colliders push along negative x and right ones along positive x; any other
				// position keeps the +300 default.
				if (colliderPosition == COLLIDER_POSITION.LEFT)
				{
					Debug.LogError("Push Left");
					pushForce = pushForce * -1;
				}
				else if (colliderPosition == COLLIDER_POSITION.RIGHT)
				{
					Debug.LogError("Push Right");
				}


                //applying force if played hits with opponent vehicle
                //this will help player to push opponent vehicle far from him/her
                opponentCarInfo.GetComponent<Rigidbody>().AddForce(new Vector3(pushForce, 0, 0), ForceMode.Acceleration);
                // Example: power 15 drops to 14 from this hit, then to 4 here; the next hit takes
                // it to 3 and then below 0, so decreaseOpponentPower records the kill and hides
                // the car at once.
                decreaseOpponentPower(opponentCarInfo, 10);
                // Runs 2 s after every hit that reaches this branch, whether or not the extra
                // damage killed the car.
                Invoke("checkForGameComplete", 2f);


                //shift the opponent car lane after hit
                if(isOpponentCarChangeLaneAfterHit){

                    Debug.Log("changing line ");
                    opponentCarInfo.ChangeLane();
                }
            }
        }
		else
		{
			Debug.LogError("no traffic car properties found");
		}
	}


	//method to show destroyed version
	IEnumerator showCarDestroyedVersion(Vector3 pointPosition, GameObject originalCar
		, OpponentCar opponentCarComponent, float delayTime)
	{


        // The car stays visible and in play for delayTime seconds before being hidden and
        // replaced.
        yield return new WaitForSeconds(delayTime);


		originalCar.SetActive(false);
		
		// Without a destroyed prefab the car is only hidden.
		if (opponentCarComponent.carDestoyedVersion)
		{
			showDestroyedVersion(originalCar, opponentCarComponent.carDestoyedVersion);
		}

        // Checked here so a kill counted before the delay can finish the level.
        checkForGameComplete();
    }

	//method to show destroyed version
	IEnumerator showCarDestroyedVersion(Vector3 pointPosition, GameObject originalCar
		, HR_TrafficCar hr_trafficCar, float delayTime)
	{


		yield return new WaitForSeconds(delayTime);


		// Unlike the opponent overload, this one hides the car only through showDestroyedVersion,
		// so a car without a destroyed prefab stays active.
		if (hr_trafficCar.carDestoyedVersion)
		{

			showDestroyedVersion(originalCar, hr_trafficCar.carDestoyedVersion);
		}
	}

	void showDestroyedVersion(GameObject originalCar, GameObject carDestoyedVersion)
	{
		originalCar.SetActive(false);
		// The copy takes the original's position and rotation, iTween tilts it to -70 degrees on z
		// over 0.5 s, and Destroy removes it after DestroyedVersionDisapperingTime seconds.
		GameObject destroyedVersion = Instantiate(carDestoyedVersion, originalCar.transform.position, originalCar.transform.rotation);
		iTween.RotateTo(destroyedVersion, new Vector3(0, 0, -70), 0.5f);

		destroyedVersion.SetActive(true);
		Destroy(destroyedVersion, DestroyedVersionDisapperingTime);
	}

	void instantiateGameObjects(GameObject objectsToInstantiate, Vector3 pos, Quaternion rot, Transform newParent, float destroyTime = -1)
	{
		GameObject instantiatedObject = Instantiate(objectsToInstantiate,
			pos, rot, newParent);
		instantiatedObject.SetActive(true);
		// A destroyTime of -1, the default, keeps the object; any other value destroys it after
		// that many seconds.
		if (destroyTime != -1)
		{
			Destroy(instantiatedObject, destroyTime);
		}
	}

    void checkForGameComplete(){

        int currentLevel = GameController.Instance.currentLevel;
        // Uses >= so a count that overshoots the level's numberOfEnemies still completes it.
        if (numberOfEnemiesKilled >= GameController.Instance.levelInfo[currentLevel].numberOfEnemies)
        {

            //congratulations you have completed level
            GameController.Instance.LevelCompleted();

        }


        Debug.LogError("number of enemies killed " + numberOfEnemiesKilled);
    }

    void decreaseOpponentPower(OpponentCar opponentCarInfo, float bulletPower)
    {
        // Same kill logic as collidedWithOpponentCar, but the car is hidden immediately; the
        // coroutine then spawns the destroyed copy after the delay.
        opponentCarInfo.power -= bulletPower;
        if (!opponentCarInfo.isDestroyed && opponentCarInfo.power <= 0)
        {

            numberOfEnemiesKilled++;
            enemiesKilledText.text = numberOfEnemiesKilled.ToString();

            opponentCarInfo.power = 0;
            opponentCarInfo.isDestroyed = true;
            opponentCarInfo.gameObject.SetActive(false);
            Debug.LogError("in collision with enemy: ");
            SoundManager.Instance.manageDestructionSound(true);
            StartCoroutine(showCarDestroyedVersion(opponentCarInfo.gameObject.transform.position
            , opponentCarInfo.gameObject, opponentCarInfo, destroyedVersionAppearingTime));
        }
    }



    IEnumerator manageVisibilityOfGameObjects(GameObject objects, bool visibility, float delayTime)
    {

        yield return new WaitForSeconds(delayTime);

        // The object may have been destroyed during the wait, so the null check guards SetActive.
        if (objects != null)
        {
            objects.SetActive(visibility);
        }
    }

    



}
