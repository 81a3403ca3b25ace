/*
 * Moves this object toward a point above and behind an assigned car each LateUpdate, easing its
 * rotation back to identity as it goes. Trigger handlers switch currentSpeed between a slow
 * searching rate and a faster near-car rate, reaching it through the static Instance. Nothing
 * moves until setOpponentCar supplies a target and that car is active.
 */
using UnityEngine;

public class HeliCopterFollow : MonoBehaviour
{
    public Transform opponentCar;
    Vector3 targetPosition = new Vector3(0, 0, 50);
    public float distance = 8;
    public float height= 8.5f;
    public float currentSpeed;
    public static HeliCopterFollow Instance;
    public float reachedNearOpponentCarSpeed=5f;
    public float findingOpponentCarSpeed = 0.7f;
    private void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        currentSpeed = findingOpponentCarSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Runs after all Update calls of the frame.
    /// </summary>
    private void LateUpdate()
    {
        if (opponentCar!=null && opponentCar.gameObject.activeSelf)
        {
            FollowOpponent();
        }
    }
    void FollowOpponent()
    {
        transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.identity,Time.deltaTime*2f);
        // The offset uses world axes: height above the car and distance toward negative z,
        // whatever way the car faces.
        targetPosition = new Vector3(opponentCar.transform.position.x ,
            opponentCar.transform.position.y + height, opponentCar.transform.position.z - distance);

        // Covers a fraction deltaTime*currentSpeed of the remaining gap each frame: at 60 fps a
        // speed of 0.7 gives about 1.2% and 5 gives about 8%.
        transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * currentSpeed);
    }

    public void setOpponentCar(GameObject opponentCar)
    {
        this.opponentCar = opponentCar.transform;
    }

    public void setCurrentSpeed(HELICOPTER_STATE helicopterState)
    {
        switch (helicopterState)
        {
            case HELICOPTER_STATE.FINDING_OPPONENT_CAR:
                // Any other state leaves currentSpeed unchanged.
                currentSpeed = findingOpponentCarSpeed;
                break;

            case HELICOPTER_STATE.REACHED_NEAR_CAR:
                currentSpeed = reachedNearOpponentCarSpeed;
                break;
        }
    }


}
