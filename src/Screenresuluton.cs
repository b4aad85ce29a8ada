/*
 * Shrinks or widens the cube's x scale by how far the screen's height-to-width ratio differs from
 * 1.7791667.
 */
using UnityEngine;

public class Screenresuluton : MonoBehaviour
{
    public GameObject cube = null;
    public Screenresuluton()
    {
    }

    void Start()
    {
        float fixratio =(float) Screen.height/(float) Screen.width;
        fixratio = fixratio - 1.7791667f;
        // Example: 2340x1080 gives 2.1667 - 1.7792 = 0.3875, which falls in the 0.1 band, so
        // 0.3875 * 0.95 ≈ 0.368 comes off the x scale.
        if (Mathf.Abs(fixratio) > 0.4f)
        {
            fixratio *= 1.08f;
        }
        else if (Mathf.Abs(fixratio) > 0.1f)
        {
            fixratio *= 0.95f;
        }

        cube.transform.localScale -= new Vector3(fixratio, 0, 0);
    }
}
