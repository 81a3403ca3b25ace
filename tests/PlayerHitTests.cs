/*
 * Checks the rider's punch and kick. Each button sets its animator flag and, after a short delay,
 * opens a hit window on its side's collider. A trigger inside that window damages the car once per
 * reset time and pushes it aside. A kill is counted, the car is hidden and its wreck shown after
 * destroyedVersionAppearingTime, and a one-kill level completes.
 */
using UnityEngine;
using Xunit;

public class PlayerHitTests : SceneTest
{
    /// <summary>
    /// Set by Bike for each test.
    /// </summary>
    PlayerHitColliders left, right;
    Animator rider;

    // The managers, then the player's bike with its rider and its left and right hit colliders.
    void Bike()
    {
        Level(1);
        GameObject bike = Make("Player Bike", "Player");
        bike.AddComponent<HR_PlayerHandler>();
        rider = Make("Bike Rider", "BikeRider", bike).AddComponent<Animator>();
        left = Make("Left", parent: bike).AddComponent<PlayerHitColliders>();
        right = Make("Right", parent: bike).AddComponent<PlayerHitColliders>();
        right.colliderPosition = COLLIDER_POSITION.RIGHT;
        // Both windows start closed, so the asserts see only windows opened by the buttons.
        left.isHitting = right.isHitting = false;
        Run(0.1f);
    }

    [Fact]
    public void PunchOpensTheLeftWindowAndKickTheRightOneAfterADelayForResetTime()
    {
        Bike();

        // The window is still closed at 0.1 s, open at 0.3 s on the left side only, and closed
        // again 2 s later.
        playerHits.leftPunchButton.onClick.Invoke();
        Assert.True(rider.GetBool("isPunch"));
        Run(0.1f);
        Assert.False(left.isHitting);
        Run(0.2f);
        Assert.True(left.isHitting);
        Assert.False(right.isHitting);
        Run(2);
        Assert.False(left.isHitting);

        playerHits.rightKickButton.onClick.Invoke();
        Run(0.3f);
        Assert.True(rider.GetBool("isKick"));
        Assert.True(right.isHitting);
        Assert.False(left.isHitting);
    }

    [Fact]
    public void TriggerInTheWindowHitsOncePerResetTimeAndTheKillCompletesTheLevel()
    {
        Bike();
        playerHits.destroyedVersionAppearingTime = 1;
        OpponentCar opponent = Opponent(22);
        Collider car = opponent.GetComponent<Collider>();

        // Outside a window the trigger does no damage: power stays 22.
        left.gameObject.SendMessage("OnTriggerStay", car);
        Assert.Equal(22, opponent.power);
        playerHits.leftPunchButton.onClick.Invoke();
        Run(0.3f);
        // Two triggers in one window count once, 22 to 11, and push the car toward negative x
        // without destroying it.
        left.gameObject.SendMessage("OnTriggerStay", car);
        left.gameObject.SendMessage("OnTriggerStay", car);
        Assert.Equal(11, opponent.power);
        Assert.True(opponent.GetComponent<Rigidbody>().velocity.x < 0);
        Assert.True(opponent.gameObject.activeSelf);

        // After 2.5 s a new punch window opens, and one more hit takes the remaining 11 to 0,
        // hiding the car at once. The wreck and the slowed time are checked 1.6 s later.
        Run(2.5f);
        playerHits.leftPunchButton.onClick.Invoke();
        Run(0.3f);
        left.gameObject.SendMessage("OnTriggerStay", car);
        Assert.True(opponent.isDestroyed);
        Assert.False(opponent.gameObject.activeSelf);
        Assert.Equal("1", playerHits.enemiesKilledText.text);

        Run(1.6f);
        Assert.NotNull(GameObject.Find("Wreck(Clone)"));
        Assert.Equal(0.001f, Time.timeScale);
    }

    [Fact]
    public void LethalFirstHitsHideTheCarsAndShowTheirWrecks()
    {
        Bike();
        playerHits.destroyedVersionAppearingTime = 1;
        OpponentCar opponent = Opponent(1);
        HR_TrafficCar traffic = Make("Traffic Car", "TrafficCars").AddComponent<HR_TrafficCar>();
        traffic.power = 1;
        traffic.carDestoyedVersion = Prefab("Traffic Wreck");

        // Both buttons in one frame open both windows. Power 1 makes each first hit lethal, but
        // only one kill is counted, matching traffic kills not counting toward the level.
        playerHits.rightKickButton.onClick.Invoke();
        playerHits.leftPunchButton.onClick.Invoke();
        Run(0.3f);
        right.gameObject.SendMessage("OnTriggerStay", traffic.gameObject.AddComponent<Collider>());
        left.gameObject.SendMessage("OnTriggerStay", opponent.GetComponent<Collider>());
        Assert.Equal("1", playerHits.enemiesKilledText.text);

        Run(1.1f);
        Assert.False(traffic.gameObject.activeSelf);
        Assert.False(opponent.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("Traffic Wreck(Clone)"));
        Assert.NotNull(GameObject.Find("Wreck(Clone)"));
        Assert.Equal(0.001f, Time.timeScale);
    }
}
