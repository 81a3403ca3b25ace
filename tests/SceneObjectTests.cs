/*
 * Covers scene helpers. The camera switch toggles between chase and first-person views. The
 * helicopter follows an opponent car and speeds up once the player car enters a trigger. Trigger
 * and collision callbacks filter by tag and can rearm or remove themselves. The driver ragdoll
 * switches its bodies and colliders. Some helpers start differently when an HR_GamePlayHandler
 * exists, so tests add one or leave it out.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class SceneObjectTests : SceneTest
{
    GameObject driver, interior, innerCamera;
    GameObject[] exterior;
    Camera chaseCamera;

    /// <summary>
    /// The chase camera is taken from the object that HR_CarCamera is added to; the fields keep
    /// every part for AssertChaseView.
    /// </summary>
    ChangeCamera Cameras()
    {
        ChangeCamera cameras = Make("Camera Switch").AddComponent<ChangeCamera>();
        cameras.Driver = driver = Make("Driver");
        cameras.BikeExterior = exterior = new[] { Make("Body"), Make("Wheels") };
        cameras.BikeInterior = interior = Make("Interior");
        cameras.InnerCamera = innerCamera = Make("Inner Camera");
        chaseCamera = Make("Chase Camera").AddComponent<HR_CarCamera>().GetComponent<Camera>();
        return cameras;
    }

    /// <summary>
    /// Chase view shows the driver, exterior and chase camera and hides the interior and inner
    /// camera; first-person view is the exact opposite.
    /// </summary>
    void AssertChaseView(bool chase)
    {
        Assert.Equal(chase, driver.activeSelf);
        Assert.All(exterior, e => Assert.Equal(chase, e.activeSelf));
        Assert.Equal(!chase, interior.activeSelf);
        Assert.Equal(!chase, innerCamera.activeSelf);
        Assert.Equal(chase, chaseCamera.enabled);
    }

    [Fact]
    public void GameplayStartsInFirstPersonAndTheButtonToggles()
    {
        Make("Game Play Handler").AddComponent<HR_GamePlayHandler>();
        ChangeCamera cameras = Cameras();
        Run(0.1f);
        AssertChaseView(false);

        cameras.ChangeCamButton();
        AssertChaseView(true);
        cameras.ChangeCamButton();
        AssertChaseView(false);
    }

    [Fact]
    public void WithoutGameplayTheCameraStartsInChaseView()
    {
        Cameras();
        Run(0.1f);
        AssertChaseView(true);
    }

    [Fact]
    public void HelicopterClosesOnTheCarSlowlyUntilTheTriggerSpeedsItUp()
    {
        HeliCopterFollow helicopter = Make("Helicopter").AddComponent<HeliCopterFollow>();
        GameObject car = Make("Opponent Car");
        car.transform.position = new Vector3(10, 0, 100);
        helicopter.setOpponentCar(car);
        // The expected resting point is 8.5 above and 8 behind the car.
        Vector3 target = new Vector3(10, 8.5f, 92);
        Run(1);
        // The helicopter starts at the origin, so its first gap is target.magnitude; after one
        // slow second 48 to 51 percent of it must remain.
        float slowGap = (target - helicopter.transform.position).magnitude;
        Assert.InRange(slowGap, 0.48f * target.magnitude, 0.51f * target.magnitude);

        CollisionAndTriggerHandler trigger = Make("Near Car Trigger").AddComponent<CollisionAndTriggerHandler>();
        trigger.isTriggerToBeCalled = true;
        // The player car entering the near trigger must switch the helicopter to
        // reachedNearOpponentCarSpeed; one more second brings the gap under 1 percent of the slow
        // gap.
        trigger.gameObject.SendMessage("OnTriggerEnter", Make("Player Car", "PlayerCar").AddComponent<Collider>());
        Run(1);
        Assert.Equal(helicopter.reachedNearOpponentCarSpeed, helicopter.currentSpeed);
        Assert.InRange((target - helicopter.transform.position).magnitude, 0, 0.01f * slowGap);

        // Once the car is inactive the helicopter must not move, even though the car jumps to the
        // origin.
        car.SetActive(false);
        Vector3 stopped = helicopter.transform.position;
        car.transform.position = new Vector3(0, 0, 0);
        Run(1);
        Assert.Equal(stopped, helicopter.transform.position);
    }

    [Fact]
    public void TriggerCallsBackOnceForTheComparedTagAndRearmsAfterFourSeconds()
    {
        Make("Helicopter").AddComponent<HeliCopterFollow>();
        CollisionAndTriggerHandler handler = Make("Trigger").AddComponent<CollisionAndTriggerHandler>();
        handler.isTriggerToBeCalled = true;
        int calls = 0;
        handler.triggerCallBack.AddListener(() => calls++);
        Collider player = Make("Player Car", "PlayerCar").AddComponent<Collider>();

        // A TrafficCars collider is ignored; only the PlayerCar tag triggers the callback.
        handler.gameObject.SendMessage("OnTriggerEnter", Make("Traffic Car", "TrafficCars").AddComponent<Collider>());
        Assert.Equal(0, calls);
        handler.gameObject.SendMessage("OnTriggerEnter", player);
        // A second entry straight after the first must not call back; after 4.1 s the trigger is
        // armed again.
        handler.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.Equal(1, calls);
        Run(4.1f);
        handler.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.Equal(2, calls);

        // With self-destroy on, the next call removes the handler; the 0.1 s run lets the removal
        // take effect before GetComponent checks.
        handler.isDestroyAfterTrigger = true;
        Run(4.1f);
        handler.gameObject.SendMessage("OnTriggerEnter", player);
        Run(0.1f);
        Assert.Null(handler.gameObject.GetComponent<CollisionAndTriggerHandler>());
    }

    [Fact]
    public void CollisionCallsBackOnceForTheComparedTagOnly()
    {
        CollisionAndTriggerHandler handler = Make("Obstacle").AddComponent<CollisionAndTriggerHandler>();
        handler.isCollisionToBeCalled = handler.isDestroyAfterCollision = true;
        int calls = 0;
        handler.collisionCallBack.AddListener(() => calls++);

        // Collisions use the same tag filter; two PlayerCar contacts give one call and remove the
        // handler.
        handler.gameObject.SendMessage("OnCollisionEnter", new Collision(Make("Traffic Car", "TrafficCars"), Vector3.zero));
        Assert.Equal(0, calls);
        handler.gameObject.SendMessage("OnCollisionEnter", new Collision(Make("Player Car", "PlayerCar"), Vector3.zero));
        handler.gameObject.SendMessage("OnCollisionEnter", new Collision(Make("Player Car", "PlayerCar"), Vector3.zero));
        Assert.Equal(1, calls);
        Run(0.1f);
        Assert.Null(handler.gameObject.GetComponent<CollisionAndTriggerHandler>());
    }

    [Fact]
    public void DriverStartsStillAndTheRagdollFlipsBodiesAndColliders()
    {
        Make("Game Play Handler").AddComponent<HR_GamePlayHandler>();
        GameObject driver = Make("Driver");
        Rigidbody[] bodies = { Make("Spine", parent: driver).AddComponent<Rigidbody>(), Make("Head", parent: driver).AddComponent<Rigidbody>() };
        Collider head = bodies[1].gameObject.AddComponent<Collider>();
        DriverController ragdoll = driver.AddComponent<DriverController>();
        Run(0.1f);
        // With gameplay present, the driver starts with kinematic bodies and disabled colliders;
        // enabling the ragdoll flips both and disabling it reverts them.
        Assert.All(bodies, b => Assert.True(b.isKinematic));
        Assert.False(head.enabled);
        Assert.True(driver.activeSelf);

        ragdoll.EnableRagDoll();
        Assert.All(bodies, b => Assert.False(b.isKinematic));
        Assert.True(head.enabled);
        ragdoll.DisableRagDoll();
        Assert.All(bodies, b => Assert.True(b.isKinematic));
        Assert.False(head.enabled);
    }

    [Fact]
    public void DriverHidesWithoutGameplay()
    {
        GameObject driver = Make("Driver");
        driver.AddComponent<DriverController>();
        Run(0.1f);
        // Without an HR_GamePlayHandler the driver object is hidden at start.
        Assert.False(driver.activeSelf);
    }
}
