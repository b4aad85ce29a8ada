/*
 * Slides this object each frame toward GameManager.Instance.starwin, moving 6 units per second on
 * x and 8 on y. Once an axis is within 0.15 it snaps to the target on that axis. The Start
 * coroutine destroys the object after 2.24 seconds in total. The target's world position is
 * compared against this object's local position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarMove : MonoBehaviour
{
    float X = -1, Y = -1;

    public StarMove() {
    }

    private IEnumerator Start()
    {
        this.X = 0;
        this.Y = 0;
        // The two waits add up to 0.74 + 1.5 = 2.24 seconds before Destroy.
        yield return new WaitForSeconds(0.74f);
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }

    void Update ()
    {
        // X and Y are reloaded every frame, so the -1 that MoveToX or MoveToY sets lasts only
        // until the next frame.
        this.X = GameManager.Instance.starwin.transform.position.x;
        this.Y = GameManager.Instance.starwin.transform.position.y;
        // This skips the axis only when the target coordinate itself is exactly -1.
        if (this.X != -1f)
        {
            if (this.X != transform.localPosition.x)
            {
                this.MoveToX(this.X);
            }
        }
        if (this.Y != -1f)
        {
            if (this.Y != transform.localPosition.y)
            {
                this.MoveToY(this.Y);
            }
        }
    }

    private void MoveToX(float x)
    {
        // Farther than 0.15 it steps by smoothDeltaTime * 6; at 60 fps that is about 0.1 per
        // frame.
        if (Mathf.Abs(x - transform.localPosition.x) > 0.15)
        {
            if (transform.localPosition.x > x)
            {
                transform.localPosition -= new Vector3(Time.smoothDeltaTime * 6f, 0f, 0f);
            }
            else if (transform.localPosition.x < x)
            {
                transform.localPosition += new Vector3(Time.smoothDeltaTime * 6f, 0f, 0f);
            }
        }
        else
        {
            // Within 0.15 it snaps, so the step never overshoots back and forth.
            transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
            this.X = -1f;
        }
    }

    private void MoveToY(float y)
    {
        if (Mathf.Abs(y - transform.localPosition.y) > 0.15)
        {
            if (transform.localPosition.y > y)
            {
                transform.localPosition -= new Vector3(0f, Time.smoothDeltaTime * 8f, 0f);
            }
            else if (transform.localPosition.y < y)
            {
                transform.localPosition += new Vector3(0f, Time.smoothDeltaTime * 8f, 0f);
            }
        }
        else
        {
            transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
            this.Y = -1f;
        }
    }
}
