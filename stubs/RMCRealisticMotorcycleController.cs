// Stand-in for the bought motorcycle controller, which can't be had here: the values that src/
// reads and writes, and no riding.
using UnityEngine;

public class RMCRealisticMotorcycleController : MonoBehaviour
{
    public bool NOSpressed;
    public float EngineTorque = 1500;
    public float maxSpeed = 220;
    // True while the rider controls the bike.
    public bool canControl = true;
}
