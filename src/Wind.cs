/*
 * Moves a shared wind x position from start toward stop at speed units per second, and jumps back
 * to start once it passes stop. This works in either direction.
 */
using UnityEngine;

public class Wind : MonoBehaviour
{
    public float speed;
    public Transform start, stop;

    private float xStart, xStop, direction;
    public static float xPosition
    {
        get;
        private set;
    }

    private void Awake()
    {
        xStart = start.position.x;
        xStop = stop.position.x;
        direction = Mathf.Sign(xStop - xStart);

        xPosition = xStart;
    }

    private void Update ()
    {
        xPosition += direction * speed * Time.deltaTime;

        // Multiplying by direction covers both directions. Moving left, direction is -1, so -x >
        // -xStop means x < xStop.
        if(direction * xPosition > direction * xStop)
        {
            xPosition = xStart;
        }
    }
}
