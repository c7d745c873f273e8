/*
 * Ghost that steers toward the snake's current position, choosing a direction greedily on each
 * Chase call and never reversing; Start finds its target and ghost house in the scene and sets its
 * scatter corner, leaving the first two unset when no such object exists.
 */
using UnityEngine;

public class BlinkyController : GhostController
{
    private void Start()
    {
        // Each wall probe starts 0.3 units from the ghost's centre along the probed direction.
        raycastPadding = 0.3f;
        scatterTarget = new Vector3(27.5f, -0.5F, 0);
        var snakeController = FindObjectOfType<SnakeController>();
        if (snakeController)
        {
            target = snakeController.transform;
        }

        GhostHouseOutside ghostHouseOutside = FindObjectOfType<GhostHouseOutside>();
        if (ghostHouseOutside)
        {
            ghostHouse = ghostHouseOutside.transform;
        }
    }

    protected override void Chase()
    {
        float xDistance = target.position.x - transform.position.x;
        float yDistance = target.position.y - transform.position.y;

        // The larger offset picks the axis tried first, and ties go vertical; a move is taken only
        // if its probe finds a non-wall hit and it does not reverse the current direction.
        // Example: a target 3 units right and 5 below tries Down, then Right, then the fixed order
        // Right, Left, Down, Up.
        if (Mathf.Abs(yDistance) >= Mathf.Abs(xDistance))
        {
            // Each successful probe also stores the waypoint it hit as nextPosition, so the branch
            // that finally wins leaves nextPosition pointing its way.
            if (yDistance > 0 && CanGoUp() && direction != Direction.Down)
            {
                direction = Direction.Up;
            }
            else if (yDistance < 0 && CanGoDown() && direction != Direction.Up)
            {
                direction = Direction.Down;
            }
            else if (xDistance > 0 && CanGoRight() && direction != Direction.Left)
            {
                direction = Direction.Right;
            }
            else if (xDistance < 0 && CanGoLeft() && direction != Direction.Right)
            {
                direction = Direction.Left;
            }
            else if (CanGoRight() && direction != Direction.Left)
            {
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
            if (xDistance > 0 && CanGoRight() && direction != Direction.Left)
            {
                direction = Direction.Right;
            }
            else if (xDistance < 0 && CanGoLeft() && direction != Direction.Right)
            {
                direction = Direction.Left;
            }
            else if (yDistance > 0 && CanGoUp() && direction != Direction.Down)
            {
                direction = Direction.Up;
            }
            else if (yDistance < 0 && CanGoDown() && direction != Direction.Up)
            {
                direction = Direction.Down;
            }
            else if (CanGoDown() && direction != Direction.Up)
            {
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
