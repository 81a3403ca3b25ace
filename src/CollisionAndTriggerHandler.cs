/*
 * Fires inspector-assigned UnityEvents when an object tagged comparingTag enters this object's
 * trigger or collides with it, each channel gated by its own enable flag. A trigger hit also
 * switches the helicopter follower to its near-car speed and disarms the trigger for four seconds,
 * while a collision hit disarms for good. Either kind of hit can then remove this component.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollisionAndTriggerHandler : MonoBehaviour
{
    [Header("Collision")]
    [Tooltip("Should be checked for working of collision")]
    public bool isCollisionToBeCalled = false;
    public bool isDestroyAfterCollision = false;
    public UnityEvent collisionCallBack;

    [Header("Trigger")]
    [Tooltip("Should be checked for working of trigger")]
    public bool isTriggerToBeCalled = false;
    public bool isDestroyAfterTrigger = false;
    public UnityEvent triggerCallBack;

    [Header("Settings")]
    public string comparingTag = "PlayerCar";

    private void OnTriggerEnter(Collider collider)
    {
        if (isTriggerToBeCalled && collider.gameObject.CompareTag(comparingTag))
        {
            isTriggerToBeCalled = false;
            // Re-arms the trigger after 4 seconds; the string must match the method name
            // resetTrigger.
            Invoke("resetTrigger", 4f);
            setHelicopterSpeed();
            triggerCallBack.Invoke();
            if (isDestroyAfterTrigger)
            {
                // Removes only this component, not the GameObject, so later enters and collisions
                // are ignored.
                Destroy(this);
            }
        }
    }

    void resetTrigger()
    {
        isTriggerToBeCalled = true;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (isCollisionToBeCalled)
        {
            if (collision.gameObject.CompareTag(comparingTag))
            {
                // Unlike the trigger flag, nothing in this class sets this flag back to true.
                isCollisionToBeCalled = false;
                collisionCallBack.Invoke();
                if (isDestroyAfterCollision)
                {
                    Destroy(this);
                }
            }
        }
    }

    void setHelicopterSpeed()
    {
        HeliCopterFollow.Instance.setCurrentSpeed(HELICOPTER_STATE.REACHED_NEAR_CAR);
    }
}
