/*
 * Marks the ghost house door. A dead ghost at its exact centre is routed inside to be revived, and
 * a living one picks a fresh direction as at a crossing.
 */
using UnityEngine;

public class GhostHouseOutside : MonoBehaviour
{
    public Transform ghostHouseInside;
    void Start()
    {

    }

    void Update()
    {

    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        OnTrigger2D(col);
    }
    private void OnTriggerStay2D(Collider2D col)
    {
        OnTrigger2D(col);
    }
    private void OnTriggerExit2D(Collider2D col)
    {

    }
    private void OnTrigger2D(Collider2D col)
    {
        if (col.transform.position == transform.position)
        {
            if (col.tag == "Blinky" || col.tag == "Pinky" || col.tag == "Inky" || col.tag == "Clyde")
            {
                // Setting nextPosition takes over from normal crossing steering until the ghost
                // reaches the inside marker.
                if (col.GetComponent<GhostController>().GetState() == GhostController.State.Dead)
                {
                    col.GetComponent<GhostController>().SetNextPosition(ghostHouseInside);
                }
                else
                {
                    col.GetComponent<GhostController>().ChooseDirection();
                }
            }
        }
    }
}
