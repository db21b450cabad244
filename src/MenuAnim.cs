using UnityEngine;

/// <summary>
/// Switches between the IdleB and IdleC animator states once the first three seconds of play have
/// passed.
/// </summary>
public class MenuAnim : MonoBehaviour
{
    public Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        animator.SetBool("IdleC", true);
    }

    // Update is called once per frame
    void Update()
    {
        // Time.time counts from the start of the game, not from when this scene loaded.
        if (Time.time > 3f)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("IdleC"))
            {
                animator.SetBool("IdleB", true);
                return;
            }

        }
        if (Time.time > 3f)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("IdleB"))
            {
                animator.SetBool("IdleC", true);
                return;
            }


        }
    }
}
