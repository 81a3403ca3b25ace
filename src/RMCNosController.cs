/*
 * Drives the nitrous boost of an RMCRealisticMotorcycleController: while the boost is held and its
 * button is enabled, engine torque and top speed switch to the NOS values and the button's fill
 * image drains; otherwise the stock values return and the fill refills. The fill gates the button,
 * which turns off when empty and back on only when full, and the button is shown only when the
 * bike's HR_ModApplier reports NOS purchased. Nothing runs in a scene without an
 * HR_GamePlayHandler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RMCNosController : MonoBehaviour {
    #region RMCBike
    float RMCTorque;
    float RMCmaxSpeed;
    #endregion
    #region NosValues
    private float value = 1;
    private float maxValue = 1;
    #endregion
    #region NOS
    public GameObject NOSparticles;
    public RMCRealisticMotorcycleController RMCBike;
    public GameObject NOSButton;
 
    public float EngineTorqueForNOS = 4500; // Torque force you get when NOS option is purchased
    public float NOSmaxSpeed = 600; // Max speed you get when NOS option is purchased
    private float CurrentValue;
    private bool TimeStarted;
    private float TimeValue;
    private Image nitroBG;
    #endregion
    // Use this for initialization
    void Start()
    {
        if (!FindObjectOfType<HR_GamePlayHandler>())
            return;

        RMCBike = GetComponent<RMCRealisticMotorcycleController>();
        // Stock torque and speed are cached once here and written back every frame the boost is
        // off.
        RMCTorque = RMCBike.EngineTorque;
        RMCmaxSpeed = RMCBike.maxSpeed;
        NOSButton = GameObject.Find("Nos Gas Button");
        // The button's first child holds the Image whose fillAmount is the tank level.
        nitroBG = NOSButton.transform.GetChild(0).gameObject.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!FindObjectOfType<HR_GamePlayHandler>())
            return;

        NOSCheck();

        if (RMCBike.NOSpressed == true && NOSButton.GetComponent<Button>().interactable == true)
        {
            NOSparticles.SetActive(true);
            RMCBike.EngineTorque = EngineTorqueForNOS;
            RMCBike.maxSpeed = NOSmaxSpeed;
            // Each pair calls one side with true and the other with false; the false call does
            // nothing.
            if (nitroBG.fillAmount <= 1 && nitroBG.fillAmount > 0)
            {
                DecrementNitrousDisplay(true);
                IncrementNitrousDisplay(false);
            }
        }
        else
        {
            NOSparticles.SetActive(false);
            RMCBike.EngineTorque = RMCTorque;
            RMCBike.maxSpeed = RMCmaxSpeed;
            if (nitroBG.fillAmount < 1)
            {
                IncrementNitrousDisplay(true);
                DecrementNitrousDisplay(false);
            }
        }
    }
    public void NOSCheck()
    {
        // Losing control disables the button; regaining it re-enables only with a full tank, so a
        // partial refill stays locked.
        if (RMCBike.canControl == false)
            NOSButton.GetComponent<Button>().interactable = false;
        else if (nitroBG.fillAmount >= 1 && RMCBike.canControl == true)
            NOSButton.GetComponent<Button>().interactable = true;
        if (RMCBike.GetComponent<HR_ModApplier>().isNOSPurchased)
            NOSButton.SetActive(true);
        else
            NOSButton.SetActive(false);
    }
    void DecrementNitrousDisplay(bool flag)
    {
        if (flag == true)
        {

            // Drain and refill share TimeValue, which restarts at each switch between them, so each
            // runs on from the level the other stopped at.
            if (!TimeStarted) TimeValue = 0;
            TimeStarted = true;
            TimeValue += Time.deltaTime;
            // Example: starting from value 1, the fill reads 0.5 after 2.5 s of boost and empties
            // at 5 s, when the lerp factor 0.2 times TimeValue reaches 1.
            CurrentValue = Mathf.Lerp(value, 0,0.2f *TimeValue );
            nitroBG.fillAmount = CurrentValue;
            if (CurrentValue <= 0)
            {
                Interactable(false);
                flag = false;
                TimeValue = 0;
            }
        }
    }
    void IncrementNitrousDisplay(bool flag)
    {
        if (flag == true)
        {
            if (TimeStarted) TimeValue = 0;
            TimeStarted = false;
            TimeValue += Time.deltaTime;
            // Refilling is four times slower: from empty the fill reaches maxValue after 20 s of
            // no boost.
            value = Mathf.Lerp(CurrentValue, maxValue,0.05f*TimeValue);
            nitroBG.fillAmount =value ;
            if (value >= maxValue)
            {
                Interactable(true);
                flag = false;
                TimeValue = 0;
            }
        }
    }
    public void Interactable(bool flag)
    {
        NOSButton.GetComponent<Button>().interactable = flag;
    }
}
