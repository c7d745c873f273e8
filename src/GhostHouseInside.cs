/*
 * Marks the inside of the ghost house. A tagged ghost that reaches its exact centre is brought
 * back to life if it is Dead. Any ghost not in Standby is then sent upward toward
 * ghostHouseOutside.
 */
using UnityEngine;

public class GhostHouseInside : MonoBehaviour
{
    public Transform ghostHouseOutside;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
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
                // Resurrect switches the ghost to Chasing, so the next check passes and a revived
                // ghost heads straight out.
                if (col.GetComponent<GhostController>().GetState() == GhostController.State.Dead)
                {
                    col.GetComponent<GhostController>().Resurrect();
                }
                // A Standby ghost is left where it is; it only leaves once its state changes.
                if (col.GetComponent<GhostController>().GetState() != GhostController.State.Standby)
                {
                    col.GetComponent<GhostController>().SetDirection(CharacterController.Direction.Up);
                    col.GetComponent<GhostController>().SetNextPosition(ghostHouseOutside);
                }
            }
        }
    }
}
