/*
 * Copies ClipNum into the Animator's AnimeNum integer every LateUpdate, after Update-time scripts
 * such as SObjController have set it.
 */
using UnityEngine;

public class  SinglePlayer : MonoBehaviour
{
    public Animator animator;
    public int ClipNum;

  private void Start()
    {
        if(!animator)
        {
            animator = GetComponent<Animator>();
        }
    }
    private void LateUpdate()
    {
        animator.SetInteger("AnimeNum", ClipNum);
        
    }
}
