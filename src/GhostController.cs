/*
 * Drives a ghost on a grid maze by extending CharacterController, whose members are used here but
 * not shown: nextPosition, direction, movementPerFrame, layerMask, raycastPadding and the CanGo/Go
 * methods. FixedUpdate moves one step in the current direction each physics tick and plays the
 * matching animation. Trigger callbacks call ChooseDirection when the ghost stands exactly on a
 * crossing or tunnel exit, and ChooseDirection dispatches on state to a steering routine. SetState
 * changes the speed and animation, and forces a reversal on entering Chasing or Frightened.
 * Collisions with the snake decide whether the ghost dies or the game ends.
 */
using UnityEngine;

public class GhostController : CharacterController
{
    /// <summary>
    /// Point a subclass's Chase override steers toward; InkyController assigns it in Start, and
    /// nothing in the methods here reads it.
    /// </summary>
    public Transform target;
    /// <summary>
    /// Point ReturnToHome steers toward while the ghost is Dead.
    /// </summary>
    public Transform ghostHouse;
    /// <summary>
    /// Copied into movementPerFrame by SetState and Resurrect; the three speeds are only applied
    /// when the state changes.
    /// </summary>
    public float normalSpeed;
    public float frightenedSpeed;
    public float deadSpeed;
    /// <summary>
    /// Public field, so assigning it directly skips SetState's speed, reversal and animator work.
    /// </summary>
    public State state;

    /// <summary>
    /// Point Scatter steers toward; it stays the zero vector unless a subclass sets it, as
    /// InkyController does in Start.
    /// </summary>
    protected Vector3 scatterTarget;

    public enum State
    {
        Chasing,
        Scattering,
        Frightened,
        Dead,
        Standby
    };

    /// <summary>
    /// With no pending nextPosition and not in Standby, the ghost takes the first open direction in
    /// the order Left, Right, Down, Up, so it is never left without a heading. Then it moves one
    /// step that way.
    /// </summary>
    private void FixedUpdate()
    {
        if (nextPosition == null && state != State.Standby)
        {
            if (CanGoLeft())
            {
                direction = Direction.Left;
            }
            else if (CanGoRight())
            {
                direction = Direction.Right;
            }
            else if (CanGoDown())
            {
                direction = Direction.Down;
            }
            else if (CanGoUp())
            {
                direction = Direction.Up;
            }
        }
        // The animator trigger is set on every physics tick, not only when the direction changes;
        // a dead ghost always shows "dead", whichever way it moves.
        switch (direction)
        {
            case CharacterController.Direction.Left:
                GoLeft();
                if (state != State.Dead)
                {
                    GetComponent<Animator>().SetTrigger("goLeft");
                }
                else
                {
                    GetComponent<Animator>().SetTrigger("dead");
                }
                break;
            case CharacterController.Direction.Right:
                GoRight();
                if (state != State.Dead)
                {
                    GetComponent<Animator>().SetTrigger("goRight");
                }
                else
                {
                    GetComponent<Animator>().SetTrigger("dead");
                }
                break;
            case CharacterController.Direction.Up:
                GoUp();
                if (state != State.Dead)
                {
                    GetComponent<Animator>().SetTrigger("goUp");
                }
                else
                {
                    GetComponent<Animator>().SetTrigger("dead");
                }
                break;
            case CharacterController.Direction.Down:
                GoDown();
                if (state != State.Dead)
                {
                    GetComponent<Animator>().SetTrigger("goDown");
                }
                else
                {
                    GetComponent<Animator>().SetTrigger("dead");
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Plays the end-of-fright animation only in Frightened or Standby; it changes neither state
    /// nor speed.
    /// </summary>
    public void TriggerAnimEndFrightened()
    {
        if (state == State.Frightened || state == State.Standby)
        {
            GetComponent<Animator>().SetTrigger("endFrightened");
        }
    }

    public State GetState()
    {
        return state;
    }
    /// <summary>
    /// Once the state is Dead, every call is ignored; only Resurrect leaves Dead. For example,
    /// SetState(Frightened) on a dead ghost keeps it dead at deadSpeed.
    /// </summary>
    public void SetState(State newState)
    {
        if (state != State.Dead)
        {
            state = newState;
            // Entering Chasing clears nextPosition and turns the ghost around if the opposite way
            // is open. If that way is blocked, the current direction is kept.
            if (newState == State.Chasing)
            {
                movementPerFrame = normalSpeed;
                nextPosition = null;
                if (direction == Direction.Left && CanGoRight())
                {
                    direction = Direction.Right;
                    GetComponent<Animator>().SetTrigger("goRight");
                }
                else if (direction == Direction.Right && CanGoLeft())
                {
                    direction = Direction.Left;
                    GetComponent<Animator>().SetTrigger("goLeft");
                }
                else if (direction == Direction.Up && CanGoDown())
                {
                    direction = Direction.Down;
                    GetComponent<Animator>().SetTrigger("goDown");
                }
                else if (direction == Direction.Down && CanGoUp())
                {
                    direction = Direction.Up;
                    GetComponent<Animator>().SetTrigger("goUp");
                }
            }

            else if (newState == State.Frightened)
            {
                // Same reversal as Chasing, but at frightenedSpeed; re-entering Frightened while
                // already Frightened reverses again.
                movementPerFrame = frightenedSpeed;
                nextPosition = null;
                if (direction == Direction.Left && CanGoRight())
                {
                    direction = Direction.Right;
                    GetComponent<Animator>().SetTrigger("goRight");
                }
                else if (direction == Direction.Right && CanGoLeft())
                {
                    direction = Direction.Left;
                    GetComponent<Animator>().SetTrigger("goLeft");
                }
                else if (direction == Direction.Up && CanGoDown())
                {
                    direction = Direction.Down;
                    GetComponent<Animator>().SetTrigger("goDown");
                }
                else if (direction == Direction.Down && CanGoUp())
                {
                    direction = Direction.Up;
                    GetComponent<Animator>().SetTrigger("goUp");
                }
            }

            else if (newState == State.Dead)
            {
                // Adds the GhostPath layer to layerMask, which the raycasts in OnTrigger2D also
                // use; reaching GhostHouseOutside while alive removes it again.
                layerMask = layerMask | LayerMask.GetMask("GhostPath");
                GetComponent<Animator>().SetTrigger("dead");
                movementPerFrame = deadSpeed;
            }

            else
            {
                // Scattering and Standby land here. Neither clears nextPosition nor reverses, so a
                // ghost switched to Scattering keeps its current heading until the next crossing.
                GetComponent<Animator>().SetTrigger("idle");
                movementPerFrame = normalSpeed;
            }
        }
    }

    /// <summary>
    /// Does nothing unless Dead. It returns the ghost to Chasing at normalSpeed and drops any
    /// pending nextPosition, then picks a direction at once instead of waiting for a crossing.
    /// </summary>
    public void Resurrect()
    {
        if (state == State.Dead)
        {
            state = State.Chasing;
            GetComponent<Animator>().SetTrigger("idle");
            movementPerFrame = normalSpeed;
            nextPosition = null;
            ChooseDirection();
        }
    }
    /// <summary>
    /// Called at crossings, tunnel exits and the house exit. Standby, and Chasing in a subclass
    /// without a Chase override, leave direction unchanged.
    /// </summary>
    public void ChooseDirection()
    {
        switch (state)
        {
            case (State.Chasing):
                Chase();
                break;
            case (State.Scattering):
                Scatter();
                break;
            case (State.Frightened):
                Frighten();
                break;
            case (State.Dead):
                ReturnToHome();
                break;
            case (State.Standby):
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Empty in the base class, so a ghost that does not override it keeps going straight through
    /// crossings while Chasing.
    /// </summary>
    protected virtual void Chase()
    {

    }

    /// <summary>
    /// Greedy steering toward scatterTarget that never turns back. Example: target (27.5, -30.5)
    /// from (10, -5) gives posX 17.5 and posY -25.5. The vertical gap is larger, so the order tried
    /// is Down, then Right, then any open way in the order Right, Left, Down, Up. If every open way
    /// is the reverse, direction stays as it is.
    /// </summary>
    protected void Scatter()
    {
        float posX = scatterTarget.x - transform.position.x;
        float posY = scatterTarget.y - transform.position.y;
        // Ties go to the vertical axis, because the test uses >=.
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

    /// <summary>
    /// Picks a random heading and uses it if that way is open and is not a reversal. Otherwise it
    /// falls back to the first open non-reversing way in the order Down, Up, Right, Left.
    /// </summary>
    private void Frighten()
    {
        // Random.Range with int arguments excludes the upper bound, so one of the first four
        // Direction values is drawn.
        Direction randomDirection = (Direction)Random.Range(0, 4);
        if (randomDirection == Direction.Right && CanGoRight() && direction != Direction.Left)
        {
            direction = Direction.Right;
        }
        else if (randomDirection == Direction.Left && CanGoLeft() && direction != Direction.Right)
        {
            direction = Direction.Left;
        }
        else if (randomDirection == Direction.Up && CanGoUp() && direction != Direction.Down)
        {
            direction = Direction.Up;
        }
        else if (randomDirection == Direction.Down && CanGoDown() && direction != Direction.Up)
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

    /// <summary>
    /// Same greedy axis-first steering as Scatter, aimed at ghostHouse; it is used only while Dead.
    /// </summary>
    private void ReturnToHome()
    {
        float posX = ghostHouse.position.x - transform.position.x;
        float posY = ghostHouse.position.y - transform.position.y;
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
    private void OnTriggerEnter2D(Collider2D col)
    {
        OnTrigger2D(col);
    }
    /// <summary>
    /// Decisions need the ghost to be exactly on the marker's position, so Stay repeats the check
    /// on each step while the ghost overlaps a marker it entered slightly off-centre.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col)
    {
        OnTrigger2D(col);
    }
    /// <summary>
    /// Dispatches on the tag of the touched collider. Unity's Vector3 == treats positions within a
    /// tiny tolerance as equal, which is what the exact-centre checks depend on.
    /// </summary>
    private void OnTrigger2D(Collider2D col)
    {
        if (col.tag == "Crossing" || col.tag == "TunnelExit")
        {
            if (transform.position == col.transform.position)
            {
                ChooseDirection();
            }
        }
        else if (col.tag == "TunnelEnter")
        {
            if (transform.position == col.transform.position)
            {
                // Jumps to the position the tunnel's TunnelScript returns, then keeps moving the
                // same way; the return value of each CanGo call here is not used.
                transform.position = col.GetComponent<TunnelScript>().GetNewPosition();
                if (direction == Direction.Left)
                {
                    CanGoLeft();
                    GoLeft();
                }
                else if (direction == Direction.Right)
                {
                    CanGoRight();
                    GoRight();
                }
                else if (direction == Direction.Down)
                {
                    CanGoDown();
                    GoDown();
                }
                else if (direction == Direction.Up)
                {
                    CanGoUp();
                    GoUp();
                }
            }
        }
        else if (col.tag == "Snake")
        {
            // A dead ghost passes through the snake with no effect.
            if (state != State.Dead)
            {

                SnakeController snakeController = col.GetComponent<SnakeController>();
                // A Snake-tagged collider without a SnakeController skips the duel and ends the
                // game straight away.
                if (snakeController != null)
                {
                    // When both move along the same axis, whether head-on or one behind the other,
                    // the ghost dies.
                    if ((direction == Direction.Up || direction == Direction.Down) && (snakeController.direction == Direction.Up || snakeController.direction == Direction.Down))
                    {
                        SetState(State.Dead);
                    }
                    else if ((direction == Direction.Left || direction == Direction.Right) && (snakeController.direction == Direction.Left || snakeController.direction == Direction.Right))
                    {
                        SetState(State.Dead);
                    }
                    else if (direction == Direction.Up)
                    {
                        // On a perpendicular meeting, a ray is cast ahead of the ghost from just
                        // past its edge to find the next non-wall object along its path. If the
                        // ray hits nothing, or hits a Wall, nothing happens.
                        Vector2 topPosition = new Vector2(transform.position.x, transform.position.y + raycastPadding);
                        Vector2 upRayDirection = Vector2.up;
                        RaycastHit2D topHit = Physics2D.Raycast(topPosition, upRayDirection, Mathf.Infinity, layerMask);
                        if (topHit.collider != null && topHit.transform.tag != "Wall")
                        {
                            Debug.Log("Snake : " + snakeController.transform.position + " Ghost : " + transform.position + "Crossing : " + topHit.transform.position);
                            // The ghost dies if the snake is at least as far from the hit object
                            // as the ghost is. Example: crossing at (5, 0), ghost at (5, -1)
                            // moving up, snake at (3, 0): 2 >= 1, so the ghost dies. Had the snake
                            // been at (4.5, 0), 0.5 < 1 and the game ends.
                            if (Vector3.Distance(topHit.transform.position, snakeController.transform.position) >= Vector3.Distance(topHit.transform.position, transform.position))
                            {
                                SetState(State.Dead);
                            }
                            else
                            {
                                // The game is ended only if a MainFirstGameMode exists in the
                                // scene.
                                MainFirstGameMode gameMode = FindObjectOfType<MainFirstGameMode>();
                                if (gameMode)
                                {
                                    gameMode.TriggerDeath();
                                }
                            }
                        }
                    }
                    else if (direction == Direction.Down)
                    {
                        Vector2 bottomPosition = new Vector2(transform.position.x, transform.position.y - raycastPadding);
                        Vector2 downRayDirection = Vector2.down;
                        RaycastHit2D bottomHit = Physics2D.Raycast(bottomPosition, downRayDirection, Mathf.Infinity, layerMask);
                        if (bottomHit.collider != null && bottomHit.transform.tag != "Wall")
                        {
                            Debug.Log("Snake : " + snakeController.transform.position + " Ghost : " + transform.position + "Crossing : " + bottomHit.transform.position);
                            if (Vector3.Distance(bottomHit.transform.position, snakeController.transform.position) >= Vector3.Distance(bottomHit.transform.position, transform.position))
                            {
                                SetState(State.Dead);
                            }
                            else
                            {
                                MainFirstGameMode gameMode = FindObjectOfType<MainFirstGameMode>();
                                if (gameMode)
                                {
                                    gameMode.TriggerDeath();
                                }
                            }
                        }
                    }
                    else if (direction == Direction.Left)
                    {
                        Vector2 leftPosition = new Vector2(transform.position.x - raycastPadding, transform.position.y);
                        Vector2 leftRayDirection = Vector2.left;
                        RaycastHit2D leftHit = Physics2D.Raycast(leftPosition, leftRayDirection, Mathf.Infinity, layerMask);
                        if (leftHit.collider != null && leftHit.transform.tag != "Wall")
                        {
                            Debug.Log("Snake : " + snakeController.transform.position + " Ghost : " + transform.position + "Crossing : " + leftHit.transform.position);
                            if (Vector3.Distance(leftHit.transform.position, snakeController.transform.position) >= Vector3.Distance(leftHit.transform.position, transform.position))
                            {
                                SetState(State.Dead);
                            }
                            else
                            {
                                MainFirstGameMode gameMode = FindObjectOfType<MainFirstGameMode>();
                                if (gameMode)
                                {
                                    gameMode.TriggerDeath();
                                }
                            }
                        }
                    }
                    else if (direction == Direction.Right)
                    {
                        Vector2 rightPosition = new Vector2(transform.position.x + raycastPadding, transform.position.y);
                        Vector2 rightRayDirection = Vector2.right;
                        RaycastHit2D rightHit = Physics2D.Raycast(rightPosition, rightRayDirection, Mathf.Infinity, layerMask);
                        if (rightHit.collider != null && rightHit.transform.tag != "Wall")
                        {
                            Debug.Log("Snake : " + snakeController.transform.position + " Ghost : " + transform.position + "Crossing : " + rightHit.transform.position);
                            if (Vector3.Distance(rightHit.transform.position, snakeController.transform.position) >= Vector3.Distance(rightHit.transform.position, transform.position))
                            {
                                SetState(State.Dead);
                            }
                            else
                            {
                                MainFirstGameMode gameMode = FindObjectOfType<MainFirstGameMode>();
                                if (gameMode)
                                {
                                    gameMode.TriggerDeath();
                                }
                            }
                        }
                    }
                }
                else
                {
                    MainFirstGameMode gameMode = FindObjectOfType<MainFirstGameMode>();
                    if (gameMode)
                    {
                        gameMode.TriggerDeath();
                    }
                }
            }
        }
        else if (col.tag == "GhostHouseOutside")
        {
            if (state != State.Dead)
            {
                // Leaving the house area drops GhostPath from the mask, so a living ghost treats
                // those paths as it treats other blocked layers; a dead one keeps them.
                layerMask = layerMask & ~LayerMask.GetMask("GhostPath");
            }
        }
    }
}
