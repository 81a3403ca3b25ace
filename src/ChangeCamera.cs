/*
 * Switches a bike between an inner view, with the inner camera and interior model shown, and an
 * outer view, with the driver, exterior parts and the HR_CarCamera's camera shown. Start picks the
 * inner view when an HR_GamePlayHandler exists in the scene and the outer view otherwise;
 * ChangeCamButton toggles between them.
 */
using UnityEngine;

public class ChangeCamera : MonoBehaviour {

    public GameObject Driver;
    public GameObject[] BikeExterior;
    public GameObject BikeInterior;
    public GameObject InnerCamera;

    public HR_CarCamera OuterCamera;
    // Use this for initialization
    void Start () {
        if(FindObjectOfType<HR_GamePlayHandler>() == false)
        {
            OuterCam();
        }
        else
        {
            InnerCam();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangeCamButton()
    {
        // The inner camera's active state decides which view is current.
        if(InnerCamera.activeInHierarchy == true)
        {
            OuterCam();
        }
        else
        {
            InnerCam();
        }
    }

    public void InnerCam()
    {
        Driver.SetActive(false);
        for (int i = 0; i < BikeExterior.Length; i++)
        {
            BikeExterior[i].SetActive(false);
        }
        BikeInterior.SetActive(true);
        InnerCamera.SetActive(true);
        // The outer camera is looked up again on every switch and skipped when none exists, so the
        // view still changes without it.
        if (FindObjectOfType<HR_CarCamera>())
        {
            OuterCamera = FindObjectOfType<HR_CarCamera>();
            OuterCamera.GetComponent<Camera>().enabled = false;
        }
    }

    public void OuterCam()
    {
        Driver.SetActive(true);
        for (int i = 0; i < BikeExterior.Length; i++)
        {
            BikeExterior[i].SetActive(true);
        }
        BikeInterior.SetActive(false);
        InnerCamera.SetActive(false);
        if (FindObjectOfType<HR_CarCamera>())
        {
            OuterCamera = FindObjectOfType<HR_CarCamera>();
            OuterCamera.GetComponent<Camera>().enabled = true;
        }
    }
}
