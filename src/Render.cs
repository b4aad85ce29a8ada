/*
 * Passes an integer "state" parameter to the Animator on this GameObject.
 */
using UnityEngine;

public class Render : MonoBehaviour
{
    private Animator Anim;

    public Render()
    {
    }

    private void Start()
    {
        // Anim is set only here, so defautanimationstate needs Start to have run first.
        this.Anim = GetComponent<Animator>();
    }

    public void defautanimationstate(int state)
    {
        this.Anim.SetInteger("state", state);
    }
}
