using UnityEngine;

/// <summary>
/// Sits on one side of the rider and turns trigger overlaps with traffic or opponent cars into
/// hits, only while the isHitting window is open.
/// </summary>
public class PlayerHitColliders : MonoBehaviour
{
	public COLLIDER_POSITION colliderPosition;

	//trigger the traffic cars or opponent cars once and stop sending 
	//command to hit once again until resetTime completed.
	private bool status = true;


	//if want to hit or punch or kick the opponent car then should activate to true
	//by function setHitBoolAfterTimed and it will get off after resetTime
	public bool isHitting = true;
	public int resetTime = 2;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


	public void setHitBoolAfterTimed(float time)
	{
		// Invoke calls by method name, so renaming setHitBool silently stops the hit window from
		// opening.
		Invoke("setHitBool", time);
	}

	private void OnTriggerStay(Collider collision)
	{

		//hitting traffic cars
		if (status && isHitting && collision.gameObject.CompareTag("TrafficCars"))
		{
			// OnTriggerStay fires every physics step while overlapping, so status blocks further
			// hits until resetStatus runs resetTime seconds later.
			status = false;
			Invoke("resetStatus", resetTime);
		

			PlayerHitCollisionManagement.Instance.collidedWithTrafficCar(collision.gameObject, BulletsPooling.Instance.bulletDamageFactor);
		}


		//hitting opponent cars
		else if (status && isHitting && collision.gameObject.CompareTag("OpponentCar"))
		{
			status = false;
			Invoke("resetStatus", resetTime);
		

			PlayerHitCollisionManagement.Instance.collidedWithOpponentCar(collision.gameObject, colliderPosition);
			Debug.Log("collided with opponentCars  car " + this.gameObject.name);
		}
	}

	private void resetStatus()
	{

		status = true;
	}

	//set true after the delay given to setHitBoolAfterTimed
	private void setHitBool()
	{
		isHitting = true;
		// The window stays open for resetTime seconds after the delay: with 0.2 and 2, hits land
		// from 0.2 s to 2.2 s.
		Invoke("falseHitBool", resetTime);
	}

	private void falseHitBool()
	{
		isHitting = false;
	}
}
