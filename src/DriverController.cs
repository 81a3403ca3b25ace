/*
 * Holds a character's ragdoll physics dormant until asked. Every Rigidbody and Collider on this
 * object and its children is gathered once in Awake, and the two public methods switch them all
 * together between kinematic and disabled, or simulated and enabled. In a scene without an
 * HR_GamePlayHandler the object turns itself off.
 */
using UnityEngine;

public class DriverController : MonoBehaviour
{
    public Rigidbody[] rigidBodies;
    public Collider[] col;
    private void Awake()
    {
        rigidBodies = this.GetComponentsInChildren<Rigidbody>();
        col = this.GetComponentsInChildren<Collider>();
        DisableRagDoll();
    }
    // Start is called before the first frame update
    void Start()
    {
        if (!FindObjectOfType<HR_GamePlayHandler>())
        {
            gameObject.SetActive(false);
            return;
        }



    }

    // Update is called once per frame
    void Update()
    {

    }
    public void DisableRagDoll()
    {
        foreach (var rb in rigidBodies)
        {
            // Kinematic bodies ignore forces and stay where their transforms place them.
            rb.isKinematic = true;
        }
        foreach(var collider in col)
        {
            collider.enabled = false;
        }
    }
    public void EnableRagDoll()
    {
        foreach (var rb in rigidBodies)
        {
            rb.isKinematic = false;
        }
        foreach (var collider in col)
        {
            collider.enabled = true;
        }
    }
}
