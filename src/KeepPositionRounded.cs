/*
 * Snaps its object to whole units in LateUpdate, after each Update has moved it. It writes the
 * transform only when x or y is off, and rounds z only in that case. Mathf.Round sends halves to
 * the even number, so 2.5 becomes 2 and 3.5 becomes 4.
 */
using UnityEngine;

public class KeepPositionRounded : MonoBehaviour
{
    // Update is called once per frame
    void LateUpdate()
    {
        float rX = Mathf.Round(transform.position.x);
        float rY = Mathf.Round(transform.position.y);

        if (transform.position.x != rX || transform.position.y != rY)
        {
            transform.position = new Vector3(rX, rY, Mathf.Round(transform.position.z));
        }
    }
}
