using UnityEngine;

/// <summary>
/// Plays a panel's animations by trigger name. "Hide" ends with the panel inactive.
/// </summary>
public class AnimationTools : MonoBehaviour
{
    public void Trigger(string name)
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetTrigger(name);
        }

        if (name == "Hide")
        {
            gameObject.SetActive(false);
        }
    }
}
