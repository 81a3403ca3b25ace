/*
 * Exercises the nitro button. Its gauge drains while held and refills after release, and the
 * button hides unless the NOS mod is purchased. Holding it must also raise the bike's torque and
 * top speed with particles shown, and release restores the stock values. Each test builds the bike
 * and button with Bike, then advances frames.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NosTests : SceneTest
{
    /// <summary>
    /// Rebuilt by Bike for every test.
    /// </summary>
    RMCRealisticMotorcycleController bike;
    HR_ModApplier purchases;
    NOS nos;
    Button button;
    Image gauge;

    // The bike, and the "Nos Gas Button" with its gauge as the first child and NOS on it.
    void Bike()
    {
        GameObject bikeObject = Make("Player Bike", "Player");
        bike = bikeObject.AddComponent<RMCRealisticMotorcycleController>();
        purchases = bikeObject.AddComponent<HR_ModApplier>();
        button = Make("Nos Gas Button").AddComponent<Button>();
        gauge = Make("Gauge", parent: button.gameObject).AddComponent<Image>();
        nos = button.gameObject.AddComponent<NOS>();
        nos.nitroBG = gauge;
    }

    [Fact]
    public void HeldGaugeEmptiesInFiveSecondsAndRefillsInTwenty()
    {
        Bike();
        purchases.isNOSPurchased = true;
        Run(0.1f);

        // The gauge at 0.5 after 2.5 s means it drains 0.2 a second, empty by 5 s. At 5.1 s it
        // must be at most 0.01 with the button disabled, then refill fully over 20 s after
        // release.
        nos.NOSBtnOnPointerDown();
        Run(2.5f);
        Assert.Equal(0.5f, gauge.fillAmount, 1);
        Run(2.6f);
        Assert.InRange(gauge.fillAmount, 0, 0.01f);
        Assert.False(button.interactable);

        nos.NOSBtnOnPointerUp();
        Run(20);
        Assert.Equal(1, gauge.fillAmount);
        Assert.True(button.interactable);
        Assert.True(button.gameObject.activeSelf);
    }

    [Fact]
    public void GaugeHidesWhileNotPurchased()
    {
        Bike();
        Run(0.1f);
        Assert.False(button.gameObject.activeSelf);
    }

    [Fact]
    public void HeldButtonBoostsTheBikeAndReleaseRestoresItsStockValues()
    {
        Make("Game Play Handler").AddComponent<HR_GamePlayHandler>();
        Bike();
        purchases.isNOSPurchased = true;
        RMCNosController boost = bike.gameObject.AddComponent<RMCNosController>();
        boost.NOSparticles = Make("NOS Particles");
        Run(0.1f);

        nos.NOSBtnOnPointerDown();
        Run(0.5f);
        Assert.True(boost.NOSparticles.activeSelf);
        Assert.Equal(boost.EngineTorqueForNOS, bike.EngineTorque);
        Assert.Equal(boost.NOSmaxSpeed, bike.maxSpeed);
        Assert.True(gauge.fillAmount < 1);

        nos.NOSBtnOnPointerUp();
        Run(0.1f);
        Assert.False(boost.NOSparticles.activeSelf);
        // 1500 torque and 220 top speed are the bike's stock values, restored on release.
        Assert.Equal(1500, bike.EngineTorque);
        Assert.Equal(220, bike.maxSpeed);

        // After a second press, one frame may take at most 0.01 from the level left at release, so
        // draining resumes from there.
        float released = gauge.fillAmount;
        nos.NOSBtnOnPointerDown();
        Run(1f / 60);
        Assert.InRange(gauge.fillAmount, released - 0.01f, released);

        // Losing control must disable the button; losing the purchase must hide it.
        bike.canControl = false;
        Run(0.1f);
        Assert.False(button.interactable);

        purchases.isNOSPurchased = false;
        Run(0.1f);
        Assert.False(button.gameObject.activeSelf);
    }
}
