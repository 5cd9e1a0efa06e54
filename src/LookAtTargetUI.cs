using UnityEngine;

/// <summary>
/// Keeps this UI object at the target's world position, set in Start and again every frame.
/// Rotation and scale are untouched.
/// </summary>
public class LookAtTargetUI : MonoBehaviour
{
    public Transform target;

    // Use this for initialization
    void Start()
    {
        transform.position = target.position;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = target.position;
    }
}
