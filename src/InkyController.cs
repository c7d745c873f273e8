/*
 * Ghost whose chase target depends on both the snake and Blinky. Start finds its collaborators in
 * the scene: the snake as target, the house door as ghostHouse, and Blinky. Chase then aims at a
 * point computed from all three and steers greedily toward it, never reversing.
 */
using UnityEngine;

public class InkyController : GhostController
{

    public Transform blinky;
    /// <summary>
    /// Each lookup leaves its field unchanged if no such object exists. Chase reads target and
    /// blinky without null checks.
    /// </summary>
    void Start()
    {
        raycastPadding = 0.3f;
        scatterTarget = new Vector3(27.5f, -30.5f, 0.0f);

        SnakeController snakeController = FindObjectOfType<SnakeController>();
        if (snakeController)
        {
            target = snakeController.gameObject.transform;
        }

        GhostHouseOutside houseOutside = FindObjectOfType<GhostHouseOutside>();
        if (houseOutside)
        {
            ghostHouse = houseOutside.transform;
        }

        BlinkyController blinkyController = FindObjectOfType<BlinkyController>();
        if (blinkyController)
        {
            blinky = blinkyController.gameObject.transform;
        }
    }

    /// <summary>
    /// The aim point is the point two units ahead of the target, mirrored through Blinky: 2*ahead
    /// minus Blinky. posX and posY are its offset from this ghost. Example: target (10, 5) moving
    /// Right gives ahead (12, 5); with Blinky at (8, 3) the aim is (16, 7). From (0, 0) that is
    /// posX 16 and posY 7.
    /// </summary>
    protected override void Chase()
    {
        SnakeController snake = target.GetComponent<SnakeController>();
        // If the target has no SnakeController, its PacmanController is used for the heading.
        Direction snakeDirection = snake ? snake.GetDirection() : target.GetComponent<PacmanController>().GetDirection();
        float posX, posY;
        if (snakeDirection == Direction.Left)
        {
            posX = 2 * (target.position.x - 2) - blinky.position.x - transform.position.x;
            posY = 2 * target.position.y - blinky.position.y - transform.position.y;
        }
        else if (snakeDirection == Direction.Right)
        {
            posX = 2 * (target.position.x + 2) - blinky.position.x - transform.position.x;
            posY = 2 * target.position.y - blinky.position.y - transform.position.y;
        }
        else if (snakeDirection == Direction.Up)
        {
            posX = 2 * target.position.x - blinky.position.x - transform.position.x;
            posY = 2 * (target.position.y + 2) - blinky.position.y - transform.position.y;
        }
        else
        {
            // Any heading that is not Left, Right or Up is treated as Down here.
            posX = 2 * target.position.x - blinky.position.x - transform.position.x;
            posY = 2 * (target.position.y - 2) - blinky.position.y - transform.position.y;
        }

        // With the example values the horizontal gap is larger, so Right is tried first. The
        // fallback order matches the base class's Scatter.
        if (Mathf.Abs(posY) >= Mathf.Abs(posX))
        {
            if (posY > 0 && CanGoUp() && direction != Direction.Down)
            {
                direction = Direction.Up;
            }
            else if (posY < 0 && CanGoDown() && direction != Direction.Up)
            {
                direction = Direction.Down;
            }
            else if (posX > 0 && CanGoRight() && direction != Direction.Left)
            {
                direction = Direction.Right;
            }
            else if (posX < 0 && CanGoLeft() && direction != Direction.Right)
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
            if (posX > 0 && CanGoRight() && direction != Direction.Left)
            {
                direction = Direction.Right;
            }
            else if (posX < 0 && CanGoLeft() && direction != Direction.Right)
            {
                direction = Direction.Left;
            }
            else if (posY > 0 && CanGoUp() && direction != Direction.Down)
            {
                direction = Direction.Up;
            }
            else if (posY < 0 && CanGoDown() && direction != Direction.Up)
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
