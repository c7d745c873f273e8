/*
 * Ghost behaviour that chases a point four units ahead of its target, in the direction the target
 * faces. Start fills in the base class fields used for targeting and respawn by finding the target
 * and the ghost house in the scene. Chase, overriding the base class, compares the horizontal and
 * vertical distance to that point and tries the direction along the larger one first. It then
 * falls back through other open ways, never choosing the reverse of its current direction.
 */
using UnityEngine;

public class PinkyController : GhostController
{
    // Start is called before the first frame update
    void Start()
    {
        raycastPadding = 0.3f;
        // scatterTarget is fixed here. target becomes the SnakeController's transform when one
        // exists, and is otherwise left as it was before Start.
        scatterTarget = new Vector3(0.5f, -0.5f, 0);
        
        SnakeController snakey = FindObjectOfType<SnakeController>();
        if(snakey)
        {
            target = snakey.gameObject.transform;
        }

        // ghostHouse comes from the GhostHouseOutside object, if one exists.
        GhostHouseOutside respawn = FindObjectOfType<GhostHouseOutside>();
        if (respawn)
        {
            ghostHouse = respawn.transform;
        }
    }

    protected override void Chase()
    {
        SnakeController snake = target.GetComponent<SnakeController>();
        // The facing comes from SnakeController when the target has one, and otherwise from
        // PacmanController.GetDirection, so a stopped Pacman still yields its last movement.
        Direction pacmansDirection = snake ? snake.GetDirection() : target.GetComponent<PacmanController>().GetDirection();

        float xDiff;
        float yDiff;

        if (pacmansDirection == Direction.Left)
        {
            xDiff = target.position.x - 4.0f - this.transform.position.x;
            yDiff = target.position.y - this.transform.position.y;
        }
        else if (pacmansDirection == Direction.Right)
        {
            xDiff = target.position.x + 4.0f - this.transform.position.x;
            yDiff = target.position.y - this.transform.position.y;
        }
        else if (pacmansDirection == Direction.Up)
        {
            xDiff = target.position.x - this.transform.position.x;
            yDiff = target.position.y + 4.0f - this.transform.position.y;
        }
        else
        {
            // Down and any other value, including None, aim four units below the target.
            xDiff = target.position.x - this.transform.position.x;
            yDiff = target.position.y - 4.0f - this.transform.position.y;
        }

        // The dominant axis is tried first, and ties go vertical. Each candidate excludes the
        // opposite of direction, so the ghost never turns back. Example: target at (10, 5) facing
        // Up and Pinky at (8, 2) give an aim of (10, 9), xDiff 2 and yDiff 7, so Pinky goes Up if
        // that way is open and it is not moving Down.
        if(Mathf.Abs(yDiff) >= Mathf.Abs(xDiff))
        {
            if (yDiff > 0 && CanGoUp() && direction != Direction.Down)
            {
                direction = Direction.Up;
            }
            else if (yDiff < 0 && CanGoDown() && direction != Direction.Up)
            {
                direction = Direction.Down;
            }
            else if (xDiff > 0 && CanGoRight() && direction != Direction.Left)
            {
                direction = Direction.Right;
            }
            else if (xDiff < 0 && CanGoLeft() && direction != Direction.Right)
            {
                direction = Direction.Left;
            }
            else if (CanGoRight() && direction != Direction.Left)
            {
                // When neither wanted direction is usable, any open non-reversing way is taken in
                // the order right, left, down, up; if none is open, direction stays unchanged.
                direction = Direction.Right;
            }
            else if (CanGoLeft() && direction != Direction.Right)
            {
                direction = Direction.Left;
            }
            else if (CanGoDown() && direction != Direction.Up)
            {
                direction = Direction.Down;
            }
            else if (CanGoUp() && direction != Direction.Down)
            {
                direction = Direction.Up;
            }
        }
        else
        {
            if (xDiff > 0 && CanGoRight() && direction != Direction.Left)
            {
                direction = Direction.Right;
            }
            else if (xDiff < 0 && CanGoLeft() && direction != Direction.Right)
            {
                direction = Direction.Left;
            }
            else if (yDiff > 0 && CanGoUp() && direction != Direction.Down)
            {
                direction = Direction.Up;
            }
            else if (yDiff < 0 && CanGoDown() && direction != Direction.Up)
            {
                direction = Direction.Down;
            }
            else if (CanGoDown() && direction != Direction.Up)
            {
                // Here the fallback order is down, up, right, left.
                direction = Direction.Down;
            }
            else if (CanGoUp() && direction != Direction.Down)
            {
                direction = Direction.Up;
            }
            else if (CanGoRight() && direction != Direction.Left)
            {
                direction = Direction.Right;
            }
            else if (CanGoLeft() && direction != Direction.Right)
            {
                direction = Direction.Left;
            }
        }

    }

}
