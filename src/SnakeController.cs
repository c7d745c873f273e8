using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The head moves through the maze while the body is a list of stretched sprite blocks: the first
/// sits behind the head and the last is the tail. Each step the first block grows and the last one
/// shrinks by the head's step.
/// </summary>
public class SnakeController : CharacterController
{ // можно задать управление одним из двух типов
    public enum Controller { Keyboard, TouchScreen }

    public Controller controller;
    public GameObject snakeBodyPrefab; // по-факту это просто спрайт установленного размера normal тела
    public SnakePart firstSnakePart; // первый элемент тела змеи
    public float length; // суммарная длина всех блоков тела
    public float growthPerDot; // длина одного блока тела, на который увеличится змея, когда съест точку
    public float currentGrowth; // суммарная длина, на которую змея еще должна вырасти
    

    // creating a body
    private LinkedList<SnakePart> snakePartList;
    private bool inputLeft;
    private bool inputRight;
    private bool inputUp;
    private bool inputDown;

    private void Start()
    {
        // This overrides any controller set in the inspector, so keyboard control needs this line
        // changed.
        controller = Controller.TouchScreen;
        Main = FindObjectOfType<MainFirstGameMode>();
        direction = Direction.Left;
        // CreateNewSnakePart starts its backward ray this far behind the head.
        raycastPadding = 0.3f;
        inputRight = false;
        inputLeft = false;
        inputUp = false;
        inputDown = false;

        // задаем дефолтное направление
        if (nextPosition == null)
        {
            // This only runs without a next position. Preference is Left, Right, Down, Up, and if
            // none is open the Left set above stays.
            if (CanGoLeft()) { direction = Direction.Left; }
            else if (CanGoRight()) { direction = Direction.Right; }
            else if (CanGoDown()) { direction = Direction.Down; }
            else if (CanGoUp()) { direction = Direction.Up; }
        }

        // инициализация тела змеи
        snakePartList = new LinkedList<SnakePart>();
        // The scene-placed first part is both the head end and the tail until a turn adds another
        // block.
        snakePartList.AddLast(firstSnakePart);
        // Length is read from the x scale, so it is right only if the first part lies
        // horizontally.
        length = firstSnakePart.transform.localScale.x;

    }

    private void FixedUpdate()
    {
        // Input is only recorded here, and the direction changes only in ChooseDirection at a
        // crossing. Swipe flags stay set until the next swipe, but keyboard flags follow held
        // keys, so a key must still be held when the head reaches the crossing.
        if (controller == Controller.Keyboard) { CheckKeyboardInput(); }
        else { CheckTouchScreenInput(); }

        // двигает моего персонажа и задает ему анимацию
        switch (direction)
        {
            // Each moving step sets the speed back to 1 and fires the trigger again, while None
            // freezes the animation.
            case Direction.Left:
                GoLeft();
                GetComponent<Animator>().speed = 1;
                GetComponent<Animator>().SetTrigger("goLeft");
                break;
            case Direction.Right:
                GoRight();
                GetComponent<Animator>().speed = 1;
                GetComponent<Animator>().SetTrigger("goRight");
                break;
            case Direction.Up:
                GoUp();
                GetComponent<Animator>().speed = 1;
                GetComponent<Animator>().SetTrigger("goUp");
                break;
            case Direction.Down:
                GoDown();
                GetComponent<Animator>().speed = 1;
                GetComponent<Animator>().SetTrigger("goDown");
                break;
            case Direction.None:
                GetComponent<Animator>().speed = 0;
                break;
        }

        // если я доходжу до точки, то не анимируюсь, стою на месте
        if (transform.position == nextPosition.position) { GetComponent<Animator>().speed = 0; }

        // все что ниже отвечает за перемещение тела вслед за головой
        MoveTheBody(translation);
    }

    /// <summary>
    /// translation is used as a positive distance, and its sign comes from direction.
    /// </summary>
    private void MoveTheBody(float translation) // аргументом является вектор перемещения для головы змейки
    {
        // если голова не находится на одной линии с первым блоком тела ни по x, ни по y, значит был перегиб -
        // создаем новый блок тела и больше ничего не делаем
        if ((transform.position.x - snakePartList.First.Value.transform.position.x) != 0 && (transform.position.y - snakePartList.First.Value.transform.position.y != 0))
        {
            // After a turn the head is off both axes of the first block. CreateNewSnakePart
            // shrinks the tail itself, so returning here keeps the tail from shrinking twice.
            CreateNewSnakePart();
            return;
        }

        // The first block's centre moves half the step while its length grows by the whole step,
        // so its head end advances and its far end stays put. Example: a block of length 2 centred
        // at x 0 spans -1..1, and a left step of 0.1 gives centre -0.05, length 2.1, span -1.1..1.
        switch (direction)
        {
                   
            case Direction.Left:
                // все что в этом куске отвечает за визуальное отображение движения
                // каждого элемента тела змеи: сдвигаем первый элемент тела
                // вслед за движением головы

                snakePartList.First.Value.transform.Translate((-translation) / 2, 0, 0);
                // перемещаем первый элемент тела на половину передвижениЯ
                snakePartList.First.Value.transform.localScale += new Vector3(Mathf.Abs(translation), 0, 0);
                // и его длину тоже увеличиваем вслед за движушейся головой

                // последний элемент тела укорачивается вслед за передвижением змейки
                this.MoveLastBodyElement(translation);



                break;
            case Direction.Right:
                snakePartList.First.Value.transform.Translate(translation / 2, 0, 0);
                snakePartList.First.Value.transform.localScale += new Vector3(Mathf.Abs(translation), 0, 0);
                this.MoveLastBodyElement(translation);
                break;
            case Direction.Up:
                snakePartList.First.Value.transform.Translate(0, translation / 2, 0);
                snakePartList.First.Value.transform.localScale += new Vector3(0, Mathf.Abs(translation), 0);

                this.MoveLastBodyElement(translation);

                break;
            case Direction.Down:
                snakePartList.First.Value.transform.Translate(0, (-translation) / 2, 0);
                snakePartList.First.Value.transform.localScale += new Vector3(0, Mathf.Abs(translation), 0);

                this.MoveLastBodyElement(translation);
                break;
        }             

    }

    /// <summary>
    /// Growth still owed is spent before the tail moves. length changes only by the growth spent,
    /// since the head's gain and the tail's loss cancel.
    /// </summary>
    private void MoveLastBodyElement(float translation) // укорачивает последний элемент тела (хвост) на величину перемещения
    {
        // если змее еще осталось вырасти хотя бы на величину перемещения, то хвост стоит на месте, а змея растет
        if (translation <= currentGrowth)
        {
            // Example: growth 0.25 and a step of 0.1 leave growth 0.15 and add 0.1 to length, and
            // the tail does not move.
            currentGrowth -= translation;
            length += translation;

            return; // останавливаем выполнение метода
        }
        else
        {
            // Example: growth 0.04 and a step of 0.1 add 0.04 to length and move the tail by 0.06.
            translation -= currentGrowth; // оставшийся рост тратим, а хвост сдвигаем на остаток перемещения
            length += currentGrowth;
            currentGrowth = 0;
        }

        // This uses the last block's own direction, since the tail may still run along an earlier
        // leg.
        switch (snakePartList.Last.Value.direction)
        { // направление последнего блока тела
            case Direction.Left:
                // The test is strictly greater, so a block exactly as long as the step is removed
                // rather than left at zero length. The other cases follow the same rule.
                if (snakePartList.Last.Value.transform.localScale.x > translation) // если последний блок тела все еще длиннее, чем требуемое перемещение
                {
                    // последний блок тела перемещается на половину перемещения

                    snakePartList.Last.Value.transform.Translate((-translation) / 2, 0, 0);

                    // и уменьшает свою длину на требуемое перемещение

                    snakePartList.Last.Value.transform.localScale += new Vector3(-Mathf.Abs(translation), 0, 0);
                }
                else //если последний блок тела становится нулевым
                {
                    // то удаляем его
                    float stretch = translation - snakePartList.Last.Value.transform.localScale.x;
                    // The leftover carries into the next block. A leftover of 0 returns at the
                    // growth check, because 0 <= currentGrowth.
                    Destroy(snakePartList.Last.Value.gameObject);
                    snakePartList.RemoveLast();

                    // идем дальше - перемещаем новый последний блок тела
                    MoveLastBodyElement(stretch);

                }
                break;
            case Direction.Right:
                if (snakePartList.Last.Value.transform.localScale.x > translation)
                {
                    snakePartList.Last.Value.transform.Translate(translation / 2, 0, 0);
                    snakePartList.Last.Value.transform.localScale += new Vector3(-Mathf.Abs(translation), 0, 0);
                }
                else
                {
                    float strech = translation - snakePartList.Last.Value.transform.localScale.x;
                    Destroy(snakePartList.Last.Value.gameObject);
                    snakePartList.RemoveLast();

                    MoveLastBodyElement(strech);

                }
                break;
            case Direction.Up:
                if (snakePartList.Last.Value.transform.localScale.y > translation)
                {
                    snakePartList.Last.Value.transform.Translate(0, translation / 2, 0);
                    snakePartList.Last.Value.transform.localScale += new Vector3(0, -Mathf.Abs(translation), 0);
                }
                else
                {
                    float strech = translation - snakePartList.Last.Value.transform.localScale.y;
                    Destroy(snakePartList.Last.Value.gameObject);
                    snakePartList.RemoveLast();

                    MoveLastBodyElement(strech);
                }
                break;
            case Direction.Down:
                if (snakePartList.Last.Value.transform.localScale.y > translation)
                {
                    snakePartList.Last.Value.transform.Translate(0, (-translation) / 2, 0);
                    snakePartList.Last.Value.transform.localScale += new Vector3(0, -Mathf.Abs(translation), 0);
                }
                else
                {
                    float strech = translation - snakePartList.Last.Value.transform.localScale.y;
                    Destroy(snakePartList.Last.Value.gameObject);
                    snakePartList.RemoveLast();

                    MoveLastBodyElement(strech);
                }
                break;
        }
    }

    /// <summary>
    /// A ray cast backward from the head finds the crossing or tunnel exit just passed. The new
    /// block starts the new leg and goes to the front of the list.
    /// </summary>
    private void CreateNewSnakePart() // создает новый блок тела после точки перегиба или выхода из тоннеля
    {
        switch (direction)
        {
            case Direction.Left:

                // задаем позицию, с которой луч будет "стартовать"

                Vector2 moveRaycast = new Vector2(transform.position.x + raycastPadding, transform.position.y);
                Vector2 moveDirection = Vector2.right; // задаем направление луча	
                RaycastHit2D moveRay = Physics2D.Raycast(moveRaycast, moveDirection, Mathf.Infinity, layerMask);
                    // создаем сам луч, который расчитывается без ограничения длины (Infinity)

                if (moveRay.collider != null) // если луч встречается с объектом и этот объект - поворот или выход из тоннеля
                {
                    // Any other hit, or no hit, adds no block, and the tail does not move this
                    // step because MoveTheBody has already returned.
                    if (moveRay.transform.tag == "Crossing" || moveRay.transform.tag == "TunnelExit")
                    {
                        // задаем координаты создаваемого куска длиной translation, в котором x это середина между местом, где я сейчас, и
                        // местом перегиба
                        
                        GameObject instans = Instantiate(snakeBodyPrefab, new Vector3((transform.position.x + moveRay.transform.position.x + 1.125f) / 2, transform.position.y, 0), Quaternion.identity);
                        // The length is this step's translation and 1.125 is the body width. The
                        // centre above lies halfway between the head and the hit object, shifted
                        // half the width (0.5625) away from the head. Example: head x 0 and
                        // crossing x 3 give (0 + 3 + 1.125) / 2 = 2.0625.
                        instans.transform.localScale = new Vector3(translation, 1.125f, 1);
                        // Once this block becomes the tail, it shrinks along this stored
                        // direction.
                        instans.GetComponent<SnakePart>().direction = Direction.Left;
                        snakePartList.AddFirst(instans.GetComponent<SnakePart>());
                        // The tail gives up the same step the new block covers, so the total
                        // length stays unchanged.
                        MoveLastBodyElement(translation);
                    }
                }
                break;
            // This mirrors Left: the ray goes left and the width offset is subtracted.
            case Direction.Right:
                Vector2 moveRaycast1 = new Vector2(transform.position.x - raycastPadding, transform.position.y);
                Vector2 moveDirection1 = Vector2.left;
                RaycastHit2D moveRay1 = Physics2D.Raycast(moveRaycast1, moveDirection1, Mathf.Infinity, layerMask);

                if (moveRay1.collider != null)
                {
                    if (moveRay1.transform.tag == "Crossing" || moveRay1.transform.tag == "TunnelExit")
                    {
                        GameObject instans = Instantiate(snakeBodyPrefab, new Vector3((transform.position.x + moveRay1.transform.position.x - 1.125f) / 2, transform.position.y, 0), Quaternion.identity);
                        instans.transform.localScale = new Vector3(translation, 1.125f, 1);
                        instans.GetComponent<SnakePart>().direction = Direction.Right;
                        snakePartList.AddFirst(instans.GetComponent<SnakePart>());
                        MoveLastBodyElement(translation);
                    }
                }
                break;
            // Vertical legs swap axes, so the x scale is the width and the y scale the length.
            case Direction.Up:
                Vector2 moveRaycast2 = new Vector2(transform.position.x, transform.position.y - raycastPadding);
                Vector2 moveDirection2 = Vector2.down;
                RaycastHit2D moveRay2 = Physics2D.Raycast(moveRaycast2, moveDirection2, Mathf.Infinity, layerMask);

                if (moveRay2.collider != null)
                {
                    if (moveRay2.transform.tag == "Crossing" || moveRay2.transform.tag == "TunnelExit")
                    {
                        GameObject instans = Instantiate(snakeBodyPrefab, new Vector3(transform.position.x, (transform.position.y + moveRay2.transform.position.y - 1.125f) / 2, 0), Quaternion.identity);
                        instans.transform.localScale = new Vector3(1.125f, translation, 1);
                        instans.GetComponent<SnakePart>().direction = Direction.Up;
                        snakePartList.AddFirst(instans.GetComponent<SnakePart>());

                        MoveLastBodyElement(translation);
                    }
                }
                break;
            case Direction.Down:
                Vector2 moveRaycast3 = new Vector2(transform.position.x, transform.position.y + raycastPadding);
                Vector2 moveDirection3 = Vector2.up;
                RaycastHit2D moveRay3 = Physics2D.Raycast(moveRaycast3, moveDirection3, Mathf.Infinity, layerMask);

                if (moveRay3.collider != null)
                {
                    if (moveRay3.transform.tag == "Crossing" || moveRay3.transform.tag == "TunnelExit")
                    {
                        GameObject instans = Instantiate(snakeBodyPrefab, new Vector3(transform.position.x, (transform.position.y + moveRay3.transform.position.y + 1.125f) / 2, 0), Quaternion.identity);
                        instans.transform.localScale = new Vector3(1.125f, translation, 1);
                        instans.GetComponent<SnakePart>().direction = Direction.Down;
                        snakePartList.AddFirst(instans.GetComponent<SnakePart>());

                        MoveLastBodyElement(translation);
                    }
                }
                break;
        }
    }

    // returns the direction the character is heading
    public Direction GetDirection()
    {
        return direction;
    }

    /// <summary>
    /// Opposite keys held together cancel each other. Two perpendicular keys both stay set, and
    /// ChooseDirection picks between them by its priority order.
    /// </summary>
    private void CheckKeyboardInput()
    {
        inputLeft = Input.GetButton("Left");
        inputRight = Input.GetButton("Right");
        inputUp = Input.GetButton("Up");
        inputDown = Input.GetButton("Down");

        // we don't want to update the direction if the we are going in a diagonal
        if (inputLeft && inputRight) { inputRight = false; inputLeft = false; }
        if (inputUp && inputDown) { inputUp = false; inputDown = false; }
        
    }

    /// <summary>
    /// Only the first touch counts, and only in a Moved frame whose delta exceeds 1 pixel. A tie
    /// between the axes counts as vertical.
    /// </summary>
    private void CheckTouchScreenInput()
    {
        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved && touch.deltaPosition.magnitude > 1.0f) {
                // capture swipe direction
                
                float inputHorizontal = touch.deltaPosition.x;
                float inputVertical = touch.deltaPosition.y;
                
                // Flags are cleared only when a new swipe is read, so the last swipe waits for the
                // next crossing even after the finger lifts.
                inputLeft = false;
                inputRight = false;
                inputUp = false;
                inputDown = false;

                if (Mathf.Abs(inputVertical) >= Mathf.Abs(inputHorizontal)) {
                    // up or down
                    if (inputVertical > 0.0f) {
                        inputUp = true;
                    }
                    else if (inputVertical < 0.0f) {
                        inputDown = true;
                    }
                }
                else {
                    // Left or Right
                    if (inputHorizontal > 0.0f) {
                        inputRight = true;
                        
                    }
                    else if (inputHorizontal < 0.0f) {
                        inputLeft = true;
                    }
                }
                
            }
        }
    }
    // Changes the character's direction according to the input,
    // if it can go that way
    private void ChooseDirection()
    {
       if (controller == Controller.Keyboard) { CheckKeyboardInput(); } else { CheckTouchScreenInput(); }

        // Priority is Left, Right, Up, Down, and turning straight back is refused. If no requested
        // turn is open, the current direction is kept.
        if (inputLeft && direction != Direction.Right && CanGoLeft()) { direction = Direction.Left; }
        else if (inputRight && direction != Direction.Left && CanGoRight()) { direction = Direction.Right; }
        else if (inputUp && direction != Direction.Down && CanGoUp()) { direction = Direction.Up; }
        else if (inputDown && direction != Direction.Up && CanGoDown()) { direction = Direction.Down; }
        else
        {
            if ((direction == Direction.Left) && !CanGoLeft()) { return; }
            if ((direction == Direction.Right) && !CanGoRight()) { return; }
            if ((direction == Direction.Up) && !CanGoUp()) { return; }
            if ((direction == Direction.Down) && !CanGoDown()) { return; }
        }
    }

    /// <summary>
    /// Stay is routed here too, because crossings and tunnels act only when the head sits exactly
    /// on them, which may happen steps after entering.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col) { OnTrigger2D(col); }

    private void OnTriggerStay2D(Collider2D col) { OnTrigger2D(col); }

    private void OnTrigger2D(Collider2D col) // общий метод обработки столкновений головы: с телом, с точкой перегиба,
                                            // с точками входа/выхода из туннеля и с точками еды
    { 
        // Death happens only when the touched part's centre is ahead of the head by less than 1
        // along the direction of travel. Parts behind, such as the block following the head, are
        // ignored. Example heading right at x 5: a part at 5.6 kills, and one at 4.8 does not.
        if (col.tag == "Snake") // ударяем мы о тело сами
        {
            MainFirstGameMode level = FindObjectOfType<MainFirstGameMode>();
            switch (direction)
                // если голова врезается в тело впереди себя, то мы гибнем
            {
                case Direction.Left:
                    // Without a MainFirstGameMode in the scene, nothing happens.
                    if (level)
                    {
                        if ((col.transform.position.x - transform.position.x) < 0)
                        { if ((col.transform.position.x - transform.position.x) > -1) { level.TriggerDeath(); } } // если мы удрили сами
                    } 
                    break;
                case Direction.Right:
                    if (level)
                    {
                        if ((col.transform.position.x - transform.position.x) > 0 && (col.transform.position.x - transform.position.x) < 1)
                        { if ((col.transform.position.x - transform.position.x) < 1) { level.TriggerDeath(); } }
                    }
                    break;
                case Direction.Up:
                    if (level)
                    {
                        if ((col.transform.position.y - transform.position.y) > 0 && (col.transform.position.y - transform.position.y) < 1)
                        { if ((col.transform.position.y - transform.position.y) < 1) { level.TriggerDeath(); } }
                    }
                    break;
                case Direction.Down:
                    if (level)
                    {
                        if ((col.transform.position.y - transform.position.y) < 0)
                        { if ((col.transform.position.y - transform.position.y) > -1) { level.TriggerDeath(); } }
                    }
                    break;
            }

        }
        
        else if (col.tag == "Crossing" || col.tag == "TunnelExit")
        {
            // если мы в точке перегиба, то нам надо выбрать новое направление движения
            if (transform.position == col.transform.position) {

                // выбираем новое направление движения
                ChooseDirection();
            }
        }
        else if (col.tag == "TunnelEnter")
        {
            // если я в точке входа в туннель, то я телепортируюсь в точку выхода
            if (transform.position == col.transform.position) {
                // новые координаты получаю с помощью TunnelScript, в котором задано какие координаты является точкой "выхода" из тоннеля
                transform.position = col.GetComponent<TunnelScript>().GetNewPosition();

                // продолжаем движение в прежнем направлении
                if (direction == Direction.Left)
                {
                    CanGoLeft();
                    // The head continues from the exit in its old direction before a body block is
                    // started there.
                    GoLeft();
                }

                else if (direction == Direction.Right)
                { // если я двигаюсь направо
                CanGoRight();
                GoRight();
                }
                
                else if (direction == Direction.Down)
                { // если я двигаюсь вниз
                CanGoDown();
                GoDown();
                }
                    
                else if (direction == Direction.Up) // если двигаюсь вверх
                {
                    CanGoUp();
                    GoUp();
                }

                // создаем новый блок тела от точки выхода
                CreateNewSnakePart();
            }
        }

        else if (col.tag == "Dot")
        {
            // This runs on every Enter and Stay call while a dot's collider is touched.
            Main.EatADot(col.gameObject);
            GetComponent<AudioSource>().Play();
            // Growth is paid out over later steps. With growthPerDot 1 and steps of 0.1, the tail
            // stands still for ten steps.
            currentGrowth += growthPerDot;
        }
    }
}
