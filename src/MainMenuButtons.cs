/*
 * Runs the main menu. On Start it finds the rate-us dialog if none is assigned, hides it, and
 * shows it again depending on MASHApplication.MainMenuDisplayCount, which it increments on every
 * Start. The store and product handlers save "MainMenu" in PlayerPrefs under a back-scene key
 * before calling MASHApplication.LoadLevel. The other public handlers forward to AdInitializer or
 * Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuButtons : MonoBehaviour
{

    public GameObject RateusDialogue;
    // Use this for initialization
    void Start()
    {
        if(RateusDialogue == null)
        {
            RateusDialogue  = GameObject.Find("RateUsDialogue");
        }
        // Hiding first keeps the dialog closed unless the count rule below reopens it, and
        // CloseRateUs does nothing if Find returned null.
        CloseRateUs();
		// For counts 0 to 6 the dialog shows at 1, 3 and 6, and a count of 0 never shows it.
		bool bShowDialog = false;
		//show dialog after 1st time
		if(MASHApplication.MainMenuDisplayCount>0)
        {
            //In next play show once
			if ( MASHApplication.MainMenuDisplayCount == 1)
            {
				bShowDialog = true;
			}
			//In next play show after every 3
			else if(MASHApplication.MainMenuDisplayCount%3 == 0)
            {
				bShowDialog = true;			
			}
		}
		if (bShowDialog)
        {
			if(RateusDialogue!=null)
            {
				RateusDialogue.SetActive(true);
			}
		}
		// The count rises after the check, so the first Start sees 0.
		MASHApplication.MainMenuDisplayCount ++;
    }

    public void ShowGameCompleteAd()
    {

        AdInitializer.ShowGameCompleteScreenAdd();
    }

    public void StoreButtonPressed()
    {

        // Records MainMenu as the scene to return to before leaving.
        PlayerPrefs.SetString("StoreBackScene", "MainMenu");
        MASHApplication.LoadLevel("Store");

    }

    public void ProductsPurchaseButtonPressed()
    {
        PlayerPrefs.SetString("ProductBackScene", "MainMenu");
        MASHApplication.LoadLevel("ProductPurchase");
    }

    public void StartButtonPressed()
    {

        // The ad call runs before the scene load.
        AdInitializer.ShowStartButtonPressAdd();
        MASHApplication.LoadLevel("LevelSelection");

    }
    
    public void CloseRateUs()
    {
 
        if(RateusDialogue == null)
        {
            return;
        }
        RateusDialogue.SetActive(false);   
    }

    public void MoreAppsButtonClick()
    {
        AdInitializer.MoreAppsButtonPress();
    }

    public void RateUsButtonClick()
    {
        AdInitializer.RateUsButtonPress();
    }

    public void MoreAppsCBButtonClick()
    {
        AdInitializer.ShowCBMoreApps();
    }
    public void FBButtonClick()
    {
        AdInitializer.FBButtonClick();
    }
    public void TwitterButtonClick()
    {
        AdInitializer.TwitterButtonClick();
    }
    public void GPlusButtonClick()
    {
        AdInitializer.GPlusButtonClick();
    }
    /// <summary>
    /// Passes str unchanged to Application.OpenURL.
    /// </summary>
    public void OpenThisLink(string str)
    {
        Application.OpenURL(str);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
