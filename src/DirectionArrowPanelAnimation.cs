/*
 * Scrolls this object's material texture sideways each physics step while StartAnimation is set;
 * ToLeft reverses the direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class DirectionArrowPanelAnimation : MonoBehaviour
{
    public bool StartAnimation = false;

    public float offset;

    public float AnimationSpeed = 1;

    public bool ToLeft = false;

    void FixedUpdate()
    {
        if(StartAnimation == true)
        {
            // Offset comes from total elapsed time, not a running sum, so the scroll position
            // depends only on the clock.
            offset = Time.time * AnimationSpeed;
            if(ToLeft == true)
            {
                offset *= -1f;
            }
            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offset, GetComponent<Renderer>().material.mainTextureOffset.y);
            if (offset >= 10 || offset <= -10)
            {
                offset = 0f;
            }
        }
    }
}
