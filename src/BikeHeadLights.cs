using UnityEngine;

/// <summary>
/// Keeps a reference to the bike's gameplay handler for headlight control.
/// </summary>
public class BikeHeadLights : MonoBehaviour {
    public HR_GamePlayHandler Bike;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void TurnOnHeadLights()
    {
        
    }
}
