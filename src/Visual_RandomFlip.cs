/*
 * At Start, gives each enabled axis of the SpriteRenderer a 50 percent chance to flip and
 * otherwise sets it to false. Any flip already set on those axes is replaced. FlipX is on and
 * FlipY off by default. Without a SpriteRenderer, only a log message is written.
 */
using UnityEngine;

public class Visual_RandomFlip : MonoBehaviour {

    public bool FlipY = false;
    public bool FlipX = true;

    void Start()
    {
        FlipRandomly();
    }

    void FlipRandomly()
    {
        if (GetComponent<SpriteRenderer>())
        {
            if (FlipX)
            {
                if (Random.value < 0.5)
                {
                    GetComponent<SpriteRenderer>().flipX = true;
                }
                else
                {
                    GetComponent<SpriteRenderer>().flipX = false;
                }
            }
            if (FlipY)
            {
                if (Random.value < 0.5)
                {
                    GetComponent<SpriteRenderer>().flipY = true;
                }
                else
                {
                    GetComponent<SpriteRenderer>().flipY = false;
                }
            }
        }
        else
        { Debug.Log("You have a useless script, this gameObject has no SpriteRenderer Component."); }


    }
}
