/*
 * Base for characters that travel between waypoint objects found by 2D raycasts. The CanGo*
 * methods probe one direction and record the first non-wall hit as nextPosition. SetNextPosition
 * picks a direction toward a given point using those probes, and the Go* methods step toward
 * nextPosition. Because probing writes nextPosition, Go* always moves toward whichever waypoint
 * the latest successful probe found.
 */
using UnityEngine;

public class CharacterController : MonoBehaviour
{
    /// <summary>
    /// Only colliders on these layers are seen by the probes, so waypoints and walls must be on
    /// them.
    /// </summary>
    public LayerMask layerMask;
    /// <summary>
    /// Step length applied as is on every Go* call; this code does not scale it by frame time.
    /// </summary>
    public float movementPerFrame;
    public enum Direction
    {
        Left,
        Right,
        Up,
        Down,
        None
    };

    protected MainFirstGameMode Main;
    /// <summary>
    /// Waypoint the Go* methods move toward; every successful probe rewrites it.
    /// </summary>
    protected Transform nextPosition;
    
    public Direction direction;
    protected float raycastPadding;
    /// <summary>
    /// Positive length of the last step in the direction of travel, including a shortened final
    /// step.
    /// </summary>
    protected float translation;

    public void SetDirection(Direction newDirection)
    {
        direction = newDirection;
    }

    /// <summary>
    /// The argument only supplies the offsets below; the probes then overwrite nextPosition with
    /// whatever waypoint lies in the chosen direction.
    /// </summary>
    public void SetNextPosition(Transform newNextPosition)
    {
        nextPosition = newNextPosition;

        float xDistance = nextPosition.position.x - transform.position.x;
        float yDistance = nextPosition.position.y - transform.position.y;

        // Same order as BlinkyController.Chase: the larger offset's axis is tried first, ties go
        // vertical, and a move is taken only if it is open and not a reversal. Example: offsets
        // (-4, 1) try Left, then Up, then the fixed order Down, Up, Right, Left.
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

    protected void GoRight()
    {
        var distanceToNextPosition = nextPosition.position.x - transform.position.x;

        // Moves a full step while the waypoint is farther than one step, otherwise lands exactly
        // on its x so the character never overshoots; for example, a step of 0.2 with 0.15
        // remaining moves 0.15.
        if(movementPerFrame < Mathf.Abs(distanceToNextPosition))
        {
            translation = movementPerFrame;
            transform.Translate(translation, 0f, 0f);
        }
        else
        {
            translation = distanceToNextPosition;
            transform.Translate(distanceToNextPosition, 0f, 0f);
        }
    }

    protected void GoLeft()
    {
        var distanceToNextPosition = nextPosition.position.x - transform.position.x;

        if (movementPerFrame < Mathf.Abs(distanceToNextPosition))
        {
            translation = movementPerFrame;
            transform.Translate(-translation, 0f, 0f);
        }
        else
        {
            // distanceToNextPosition is negative when the waypoint lies to the left, so negating
            // it keeps translation positive while the move itself uses the signed value.
            translation = -distanceToNextPosition;
            transform.Translate(distanceToNextPosition, 0f, 0f);
        }
    }

    protected void GoUp()
    {
        var distanceToNextPosition = nextPosition.position.y - transform.position.y;

        if (movementPerFrame < Mathf.Abs(distanceToNextPosition))
        {
            translation = movementPerFrame;
            transform.Translate(0f, translation, 0f);
        }
        else
        {
            translation = distanceToNextPosition;
            transform.Translate(0f, distanceToNextPosition, 0f);
        }
    }

    protected void GoDown()
    {
        var distanceToNextPosition = nextPosition.position.y - transform.position.y;

        if (movementPerFrame < Mathf.Abs(distanceToNextPosition))
        {
            translation = movementPerFrame;
            transform.Translate(0f, -translation, 0f);
        }
        else
        {
            translation = -distanceToNextPosition;
            transform.Translate(0f, distanceToNextPosition, 0f);
        }
    }

    /// <summary>
    /// Casts a ray starting raycastPadding ahead of the centre, and the first collider on layerMask
    /// decides: a tag other than Wall becomes nextPosition and allows the move, while a Wall or no
    /// hit forbids it.
    /// </summary>
    protected bool CanGoRight()
    {
        var origin = new Vector2(transform.position.x + raycastPadding, transform.position.y);
        // This local hides the direction field, which the probe leaves untouched.
        var direction = Vector2.right;

        var raycastHit = Physics2D.Raycast(origin, direction, Mathf.Infinity, layerMask);
        if (raycastHit.collider != null)
        {
            if (raycastHit.transform.tag != "Wall")
            {
                nextPosition = raycastHit.transform;
                return true;
            }

            return false;
        }

        return false;
    }

    protected bool CanGoLeft()
    {
        var origin = new Vector2(transform.position.x - raycastPadding, transform.position.y);
        var direction = Vector2.left;

        var raycastHit = Physics2D.Raycast(origin, direction, Mathf.Infinity, layerMask);
        if (raycastHit.collider != null)
        {
            if (raycastHit.transform.tag != "Wall")
            {
                nextPosition = raycastHit.transform;
                return true;
            }

            return false;
        }

        return false;
    }

    protected bool CanGoUp()
    {
        var origin = new Vector2(transform.position.x, transform.position.y + raycastPadding);
        var direction = Vector2.up;

        var raycastHit = Physics2D.Raycast(origin, direction, Mathf.Infinity, layerMask);
        if (raycastHit.collider != null)
        {
            if (raycastHit.transform.tag != "Wall")
            {
                nextPosition = raycastHit.transform;
                return true;
            }

            return false;
        }

        return false;
    }

    protected bool CanGoDown()
    {
        var origin = new Vector2(transform.position.x, transform.position.y - raycastPadding);
        var direction = Vector2.down;

        var raycastHit = Physics2D.Raycast(origin, direction, Mathf.Infinity, layerMask);
        if (raycastHit.collider != null)
        {
            if (raycastHit.transform.tag != "Wall")
            {
                nextPosition = raycastHit.transform;
                return true;
            }

            return false;
        }

        return false;
    }
}
