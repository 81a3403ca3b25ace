using UnityEngine;

/// <summary>
/// The opponent car that the player shoots, punches and kicks until it is destroyed and replaced by
/// its wreck.
/// </summary>
public class OpponentCar : MonoBehaviour
{
    public float power = 10;
    public bool isDestroyed;
    public GameObject carDestoyedVersion;

    [Header("Lanes")]
    public float[] lanesXPositions = { -4, 0, 4 };
    int currentLane;

    // Moves the car sideways to the next lane, back to the first after the last.
    public void ChangeLane()
    {
        currentLane = (currentLane + 1) % lanesXPositions.Length;
        Vector3 position = transform.position;
        transform.position = new Vector3(lanesXPositions[currentLane], position.y, position.z);
    }
}
