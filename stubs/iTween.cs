// Stand-in for the iTween tweening library, which no registry serves: RotateTo only.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Quaternion from, to;
    float duration, elapsed;

    // Turns the object to the given angles over the given seconds, frame by frame.
    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.rotation;
        tween.to = Quaternion.Euler(rotation);
        tween.duration = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.rotation = Quaternion.Lerp(from, to, elapsed / duration);
        if (elapsed >= duration)
        {
            Destroy(this);
        }
    }
}
