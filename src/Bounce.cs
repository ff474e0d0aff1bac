/*
 * Moves the object back and forth between PointA and PointB at a constant speed. It switches
 * target whenever it comes within 0.1 units of the current one.
 */
using UnityEngine;

public class Bounce : MonoBehaviour
{

    public Transform PointA;
    public Transform PointB;
    public float speed;

    Transform currentPoint;

    void Start()
    {
    }

    void Update()
    {

        // At speed 2 and 60 frames per second this is about 0.033 units per frame. MoveTowards
        // never overshoots, so the object reaches the target exactly.
        float step = speed * Time.deltaTime; // calculate distance to move

        // The target is set here rather than in Start, so the first leg always heads to PointA.
        if (currentPoint == null)
        {
            currentPoint = PointA;
        }

        float distance = Vector3.Distance(transform.position, currentPoint.position);
        if (distance < 0.1)
        {
            if (currentPoint == PointA)
            {
                currentPoint = PointB;
            }
            else
            {
                currentPoint = PointA;
            }
        }
        // Move our position a step closer to the target.
        transform.position = Vector3.MoveTowards(transform.position, currentPoint.position, step);
    }
}
