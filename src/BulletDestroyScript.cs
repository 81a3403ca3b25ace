/*
 * Returns a pooled bullet to the pool by deactivating it after destroyTime seconds or on its first
 * hit with a traffic or opponent car, which it reports to BulletCollisionManagement with the
 * pool's damage factor.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class BulletDestroyScript : MonoBehaviour
{
    Rigidbody currentRigidBody;
    public float destroyTime = 3;
    bool status = true;
    void Start()
    {
        currentRigidBody = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        status = true;
        // Restarted each time the pool reactivates the bullet; OnDisable cancels it, so a reused
        // bullet never inherits an old timer.
        Invoke("Destroy", destroyTime);
    }
    void Destroy()
    {
        currentRigidBody.velocity = Vector3.zero;
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        status = false;
        CancelInvoke();
    }

    public void OnCollisionEnter(Collision collision)
    {
        // status stops a second contact in the same enable cycle from dealing damage twice.
        if (status)
        {
            if (collision.gameObject.CompareTag("TrafficCars"))
            {
                status = false;
                Destroy();
                BulletCollisionManagement.Instance.collidedWithTrafficCar(collision.contacts[0].point, collision.gameObject, BulletsPooling.Instance.bulletDamageFactor);
                Debug.Log("collided with traffic  car " + gameObject.name);
            }
            else if (collision.gameObject.CompareTag("OpponentCar"))
            {
                status = false;
                Destroy();
                BulletCollisionManagement.Instance.collidedWithOpponentCar(collision.contacts[0].point, collision.gameObject, BulletsPooling.Instance.bulletDamageFactor);
                Debug.Log("collided with opponentCars  car " + gameObject.name);
            }
        }
    }
}
