/*
 * Ghost that chases the snake only while at least 8 units away and otherwise heads for its scatter
 * corner, using the same greedy, non-reversing choice of direction as the other controllers. Start
 * finds the snake and the ghost house in the scene and leaves them unset if either is absent.
 */
using UnityEngine;

public class ClydeController : GhostController
{
    private void Start()
    {
        // Probes start 0.3 units from the centre, and the scatter corner set below is the point
        // Chase falls back to when close.
        raycastPadding = 0.3f;
        scatterTarget = new Vector3(0.5f, -30.5f, 0);
        var snakeController = FindObjectOfType<SnakeController>();
        if (snakeController)
        {
            target = snakeController.gameObject.transform;
        }

        GhostHouseOutside ghostHouseOutside = FindObjectOfType<GhostHouseOutside>();
        if (ghostHouseOutside)
        {
            ghostHouse = ghostHouseOutside.transform;
        }
    }

    protected override void Chase()
    {
        var xDistance = target.position.x - transform.position.x;
        var yDistance = target.position.y - transform.position.y;

        // Straight-line distance to the snake. Example: a ghost at (10,-10) and a snake at
        // (14,-13) are 5 apart, which is under 8, so the offsets are recomputed toward (0.5,-30.5)
        // as (-9.5,-20.5), making Down the first try.
        var distance = Mathf.Sqrt(Mathf.Pow(xDistance, 2) + Mathf.Pow(yDistance, 2));
        if(distance < 8f)
        {
            xDistance = scatterTarget.x - transform.position.x;
            yDistance = scatterTarget.y - transform.position.y;
        }

        // The dominant offset picks the axis tried first, with ties going vertical; a move needs
        // an open non-wall probe and must not reverse the current direction, and each successful
        // probe also rewrites nextPosition.
        if (Mathf.Abs(yDistance) >= Mathf.Abs(xDistance))
        {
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
