using UnityEngine;

public class SnakePart : MonoBehaviour
{
    // the way the block runs: once it is the tail, it shrinks along it
    public CharacterController.Direction direction;
}
