using UnityEngine;

public class TunnelScript : MonoBehaviour
{
    public Transform tunnelExit;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public Vector3 GetNewPosition() //  получаешь координаты места прибытия
    {
        // Returns the exit's world position, so tunnelExit must be assigned.
        return tunnelExit.position;
    }

    private void OnTriggerEnter2D(Collider2D col) { }
    private void OnTriggerStay2D(Collider2D col) { }
    private void OnTriggerExit2D(Collider2D col) { }
}
