/*
 * Patrols between two points by setting horizontal velocity each frame. It moves at +speed while
 * heading to pointB and at -speed while heading to pointA, and switches target within 0.5 units.
 */
using UnityEngine;

public class ChampiMovement : MonoBehaviour
{
    public GameObject pointA;
    public GameObject pointB;

    private Rigidbody2D rb;
    private Transform currentPoint;

    public float speed;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        currentPoint = pointB.transform;
    }

    void Update()
    {
        if (currentPoint == pointB.transform)
        {
            // Direction comes from which point is the target, not from where the points are, so
            // pointB must sit to the right of pointA.
            rb.velocity = new Vector2(speed, 0);
        }
        else
        {
            rb.velocity = new Vector2(-speed, 0);
        }

        // The distance includes y, so the points must be within 0.5 units of the walking height
        // for the switch to fire.
        if (Vector2.Distance(transform.position, currentPoint.position) < 0.5f && currentPoint == pointB.transform)
        {
            currentPoint = pointA.transform;
        }
        if (Vector2.Distance(transform.position, currentPoint.position) < 0.5f && currentPoint == pointA.transform)
        {
            currentPoint = pointB.transform;
        }
    }
}
