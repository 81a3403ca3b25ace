/*
 * Drives a nitrous button and its fill gauge for the motorcycle controller found in the scene.
 * Pointer handlers set the bike's NOSpressed flag. Update drains the gauge while that flag is set
 * and the button is interactable, and refills it otherwise. Emptying the gauge disables the
 * button, which forces refilling, and the button is enabled again only once the gauge is full.
 */
using UnityEngine;
using UnityEngine.UI;

public class NOS : MonoBehaviour
{
    [HideInInspector]
    public RMCRealisticMotorcycleController RMCBike;
    public Image nitroBG;
    /// <summary>
    /// value is the level a drain starts from and CurrentValue the level a refill starts from; each
    /// phase writes the other's starting point.
    /// </summary>
    float value = 1, maxValue = 1;
    float  CurrentValue;
    bool TimeStarted = false;
    float TimeValue;
    void Start()
    {
        
    }
   
   
        void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // On the frame the bike is first found, NOSCheck is skipped and runs from the next frame.
        if (!RMCBike)
        {
            RMCBike = FindObjectOfType<RMCRealisticMotorcycleController>();
            if (!RMCBike)
            {
                return;
            }
        }
        else
        {
            NOSCheck();
        }
        if(RMCBike.NOSpressed && GetComponent<Button>().interactable)
        {
            RMCBike.NOSpressed = true;
            // Drains only while the gauge is above empty and at most full.
            if(nitroBG.fillAmount <= 1 && nitroBG.fillAmount > 0)
            {
                DecrementNitrousDisplay(true);
                IncrementNitrousDisplay(false);
            }
        }
        else
        {
            RMCBike.NOSpressed = false;
            // when NOS isnt Pressde
            if (nitroBG.fillAmount < 1)
            {
                IncrementNitrousDisplay(true);
                DecrementNitrousDisplay(false);
            }
        }
    }

    public void NOSCheck()
    {
        // While this object is active, its visibility follows the purchase flag on the bike's
        // HR_ModApplier.
        if (RMCBike.GetComponent<HR_ModApplier>().isNOSPurchased)
        {
            gameObject.SetActive(true);
        }
        else
            gameObject.SetActive(false);
    }

    public void NOSBtnOnPointerDown()
    {
        RMCBike.NOSpressed = true;
    }

    public void NOSBtnOnPointerUp()
    {
        RMCBike.NOSpressed = false;
        if (TimeStarted) TimeValue = 0;
        TimeStarted = false;
    }

    private void DecrementNitrousDisplay(bool flag)
    {
        if (flag)
        {
            // TimeValue is shared by drain and refill and is zeroed at each switch between them
            // and when the gauge hits empty or full.
            if (!TimeStarted) TimeValue = 0;
            TimeStarted = true;
            TimeValue += Time.deltaTime;
            Debug.Log("what is valeu ... " + value);
            // Lerp clamps its factor, so a drain from full takes 5 seconds: value 1 after 2.5 s
            // gives 0.5.
            CurrentValue = Mathf.Lerp(value, 0f, 0.2f * TimeValue);
            nitroBG.fillAmount = CurrentValue;
            if (CurrentValue <= 0f)
            {
                // A disabled button sends Update to the refill branch until the gauge is full
                // again.
                Interactable(false);
                flag = false;
                TimeValue = 0;
            }
        }
    }
    private void IncrementNitrousDisplay(bool flag)
    {
        if (flag)
        {
            if (TimeStarted) TimeValue = 0;
            TimeStarted = false;
            TimeValue += Time.deltaTime;
            // A refill spans 20 seconds whatever its start: from CurrentValue 0.5, 10 s gives
            // 0.75.
            value = Mathf.Lerp(CurrentValue, maxValue, 0.05f * TimeValue);
            nitroBG.fillAmount = value;
            Debug.Log("what is valeu in incremetn display... " + value);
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
        GetComponent<Button>().interactable = flag;
    }
}
