/*
 * Drives the player character on the maze grid in fixed physics steps, turning keyboard or swipe
 * input into a direction and moving and animating it through the base class Go methods. Each step,
 * FixedUpdate picks a direction when nextPosition is null, lets CheckTurnOver apply a requested
 * reversal, and then moves. Perpendicular turns and stops happen only when a trigger callback
 * finds the character on a crossing's position and calls ChooseDirection. The same callbacks carry
 * it through tunnels and report dots, energizers and ghost contacts to MainScript. The input flags
 * and direction are shared state, written by both the physics step and the trigger callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class PacmanController : CharacterController


{

    /// <summary>
    /// Selects which input reader CheckTurnOver and ChooseDirection call: Keyboard reads the Left,
    /// Right, Up and Down buttons, and any other value reads the first touch.
    /// </summary>
    public enum Controller
    {
        Keyboard,
        TouchScreen
    }

    /// <summary>
    /// The controller
    /// </summary>
    public Controller controller;

    /// <summary>
    /// Indicates moving left if enabled
    /// </summary>
    public Text leftIndication;

    /// <summary>
    /// Indicates moving right if enabled
    /// </summary>
    public Text rightIndication;

    /// <summary>
    /// Indicates moving up if enabled
    /// </summary>
    public Text upIndication;

    /// <summary>
    /// Indicates moving down if enabled
    /// </summary>
    public Text downIndication;

    /// <summary>
    /// Direction held just before ChooseDirection stopped the character at a wall; GetDirection
    /// reports it while direction is None. It starts as None.
    /// </summary>
    private Direction lastDirection;
    /// <summary>
    /// Requested directions from the last input read. Opposite keys held together clear both flags;
    /// under touch, the flags keep the last swipe until the next moved touch.
    /// </summary>
    private bool inputLeft;
    private bool inputRight;
    private bool inputUp;
    private bool inputDown;

    // Start is called before the first frame update
    void Start()
    {
        // Starts heading left with no remembered direction; raycastPadding is a base class field
        // set to 0.3 here.
        direction = Direction.Left;
        lastDirection = Direction.None;
        raycastPadding = 0.3f;

        inputRight = false;
        inputLeft = false;
        inputUp = false;
        inputDown = false;
    }

    void FixedUpdate()
    {
        // Runs once per physics step and logs the position each time, so the console grows by one
        // line per step.
        Debug.Log(this.name + " " + gameObject.transform.position);

        

        // If we arent in transition in grid
        if(nextPosition == null)
        {
            // Decide direction of movement
            if(CanGoLeft())
            {
                // Whenever nextPosition is null, the first open way in the order left, right,
                // down, up replaces direction before any input is considered.
                direction = Direction.Left;
            }
            else if(CanGoRight())
            {
                direction = Direction.Right;
            }
            else if(CanGoDown())
            {
                direction = Direction.Down;
            }
            else if(CanGoUp())
            {
                direction = Direction.Up;
            }
        }

        // Input is read after the automatic choice, so a held opposite key can still reverse it in
        // the same step.
        CheckTurnOver();

        // Each moving case calls the matching Go method and fires its animator trigger at normal
        // speed; None sets the animator speed to 0, which freezes the sprite on its current frame.
        switch (direction)
        {
            case Direction.Left:
                GoLeft();
                this.GetComponent<Animator>().speed = 1;
                this.GetComponent<Animator>().SetTrigger("goLeft");
                break;
            case Direction.Right:
                GoRight();
                this.GetComponent<Animator>().speed = 1;
                this.GetComponent<Animator>().SetTrigger("goRight");
                break;
            case Direction.Up:
                GoUp();
                this.GetComponent<Animator>().speed = 1;
                this.GetComponent<Animator>().SetTrigger("goUp");
                break;
            case Direction.Down:
                GoDown();
                this.GetComponent<Animator>().speed = 1;
                this.GetComponent<Animator>().SetTrigger("goDown");
                break;
            case Direction.None:
                this.GetComponent<Animator>().speed = 0;
                break;
        }

    }

    /// <summary>
    /// Gives chasing ghosts such as Pinky a facing even while the character is stopped: returns
    /// direction, or lastDirection when direction is None. Before the first stop, that fallback is
    /// still None.
    /// </summary>
    public Direction GetDirection()
    {
        if(direction != Direction.None)
        {
            return direction;
        }
        return lastDirection;
    }

    private void CheckKeyboardInput()
    {
        inputLeft = Input.GetButton("Left");
        inputRight = Input.GetButton("Right");
        inputUp = Input.GetButton("Up");
        inputDown = Input.GetButton("Down");

        // Opposite buttons held together cancel each other; for example, Left, Right and Up
        // together leave only Up set.
        if (inputLeft && inputRight)
        {
            inputRight = false;
            inputLeft = false;
        }

        if (inputUp && inputDown)
        {
            inputUp = false;
            inputDown = false;
        }
    }

    private void CheckTouchScreenInput()
    {
        // Only the first touch counts, and the flags change only on a frame where that touch is in
        // the Moved phase; other frames keep the previous swipe's request.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Moved)
                {
                    float x = touch.deltaPosition.x;
                    float y = touch.deltaPosition.y;
                    

                // All four flags and on-screen indicators are cleared first, so at most one shows
                // the new swipe.
                inputLeft = false;
                inputRight = false;
                inputUp = false;
                inputDown = false;

                leftIndication.enabled = false;
                rightIndication.enabled = false;
                upIndication.enabled = false;
                downIndication.enabled = false;

                // The axis with the larger delta wins, and ties go vertical: a delta of (3, -5)
                // gives Down, and (0, 0) leaves every flag and indicator off.
                if (Mathf.Abs(y) >= Mathf.Abs(x))
                    {
                        if (y > 0)
                        {
                            inputUp = true;
                        upIndication.enabled = true;
                    }
                        else if (y < 0)
                        {
                            inputDown = true;
                        downIndication.enabled = true;
                    }
                    }
                    else
                    {
                        if (x > 0)
                        {
                            inputRight = true;
                        rightIndication.enabled = true;
                    }
                        else if (x < 0)
                        {
                            inputLeft = true;
                        leftIndication.enabled = true;
                    }
                }
                }
            }
    }

    private void CheckTurnOver()
    {
        Debug.Log(this.name + " CheckTurnOver");

        // Any controller value other than Keyboard uses touch input.
        if(controller == Controller.Keyboard)
        {
            CheckKeyboardInput();
        }
        else
        {
            CheckTouchScreenInput();
        }
            // Turning back is allowed between crossings
            if (inputLeft && CanGoLeft() && direction == Direction.Right)
            {
                // Only reversals are handled here. For example, a character moving Right with Left
                // requested and CanGoLeft true becomes Left. Perpendicular turns wait for
                // ChooseDirection at a crossing.
                direction = Direction.Left;
            }
            else if (inputRight && CanGoRight() && direction == Direction.Left)
            {
                direction = Direction.Right;
            }
            else if (inputUp && CanGoUp() && direction == Direction.Down)
            {
                direction = Direction.Up;
            }
            else if (inputDown && CanGoDown() && direction == Direction.Up)
            {
                direction = Direction.Down;
            }
        
    }

    /// <summary>
    /// Called at crossings by the trigger callbacks. Requested turns are tried in the order left,
    /// right, up, down, skipping any that is blocked or already current. With no usable request, a
    /// blocked current direction is saved in lastDirection and replaced by None, which halts both
    /// movement and animation in FixedUpdate.
    /// </summary>
    private void ChooseDirection()
    {
        Debug.Log(this.name + " ChooseDirection");

        if(controller == Controller.Keyboard)
        {
            CheckKeyboardInput();
        }
        else
        {
            CheckTouchScreenInput();
        }

        if (inputLeft && CanGoLeft() && direction != Direction.Left)
        {
            direction = Direction.Left;
        }
        else if (inputRight && CanGoRight() && direction != Direction.Right)
        {
            direction = Direction.Right;
        }
        else if (inputUp && CanGoUp() && direction != Direction.Up)
        {
            direction = Direction.Up;
        }
        else if (inputDown && CanGoDown() && direction != Direction.Down)
        {
            direction = Direction.Down;
        }
        else if (direction == Direction.Left && !CanGoLeft())
        {
            lastDirection = direction;
            direction = Direction.None;
        }
        else if (direction == Direction.Right && !CanGoRight())
        {
            lastDirection = direction;
            direction = Direction.None;
        }
        else if (direction == Direction.Up && !CanGoUp())
        {
            lastDirection = direction;
            direction = Direction.None;
        }
        else if (direction == Direction.Down && !CanGoDown())
        {
            lastDirection = direction; 
            direction = Direction.None;
        }
    }

    /// <summary>
    /// Called when collision with any tagged object accures
    /// Called when eat dot, energizer, encounter ghosts or enter the tunnel.
    /// </summary>
    /// <param name="col">Collider that causes the collision</param>
    private void OnTriggerEnter2D(Collider2D col)
    {
        // Crossing and tunnel handling runs only when the character's position matches the
        // collider's under Unity's Vector3 equality, which tolerates tiny float differences, so it
        // acts at the tile centre rather than on first contact.
        if(col.tag == "Crossing")
        {
            if (this.transform.position == col.transform.position)
            {
                Debug.Log(this.name + " OnCrossing " + col.name);
                ChooseDirection();
            }
        }
        else if(col.tag == "Tunnel")
        {
            if(this.transform.position == col.transform.position)
            {
                Debug.Log(this.name + " OnCrossing " + col.name);
                // TunnelScript supplies the exit position, and the current direction is then
                // continued from there. Each branch calls its CanGo method, whose result is not
                // used, before its Go method.
                this.transform.position = col.GetComponent<TunnelScript>().GetNewPosition();

                if(direction == Direction.Left)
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
        else if(col.tag == "Dot" || col.tag == "Energizer")
        {
            // MainScript is located with FindObjectOfType on every hit and is passed the tag, so
            // it is told about the dot or energizer before the pickup object is destroyed.
            FindObjectOfType<MainScript>().RemoveDot(col.tag);
            Destroy(col.gameObject);
        }
        else if (col.tag == "Blinky")
        {
            // Each of the four ghost tags is forwarded unchanged to HitGhost; any other tag is
            // ignored.
            FindObjectOfType<MainScript>().HitGhost(col.tag);
        }
        else if (col.tag == "Pinky")
        {
            FindObjectOfType<MainScript>().HitGhost(col.tag);
        }
        else if (col.tag == "Inky")
        {
            FindObjectOfType<MainScript>().HitGhost(col.tag);
        }
        else if (col.tag == "Clyde")
        {
            FindObjectOfType<MainScript>().HitGhost(col.tag);
        }
    }

    /// <summary>
    /// Repeats OnTriggerEnter2D's handling for every physics step the overlap lasts, so a crossing
    /// or tunnel touched before the character reached its exact position still acts once it gets
    /// there.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "Crossing")
        {
            if (this.transform.position == col.transform.position)
            {
                Debug.Log(this.name + " OnCrossing " + col.name);
                ChooseDirection();
            }
        }
        else if (col.tag == "Tunnel")
        {
            if (this.transform.position == col.transform.position)
            {
                Debug.Log(this.name + " OnCrossing " + col.name);
                this.transform.position = col.GetComponent<TunnelScript>().GetNewPosition();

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
        else if (col.tag == "Dot" || col.tag == "Energizer")
        {
            FindObjectOfType<MainScript>().RemoveDot(col.tag);
            Destroy(col.gameObject);
        }
        else if (col.tag == "Blinky")
        {
            FindObjectOfType<MainScript>().HitGhost(col.tag);
        }
        else if (col.tag == "Pinky")
        {
            FindObjectOfType<MainScript>().HitGhost(col.tag);
        }
        else if (col.tag == "Inky")
        {
            FindObjectOfType<MainScript>().HitGhost(col.tag);
        }
        else if (col.tag == "Clyde")
        {
            FindObjectOfType<MainScript>().HitGhost(col.tag);
        }
    }

 


    private void OnTriggerExit2D(Collider2D col)
    {
        if(col.tag == "Crossing")
        {
            
        }
    }

   

    
}
