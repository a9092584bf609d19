/*
 * Walks a customer along inspector-set waypoints, stops at the counter to spawn a tray, and
 * resumes when MoveCustomer is called. CookingHandler.SpawnCustomer reuses inactive customers
 * through SetCustomer.
 */
using UnityEngine;

[System.Serializable]
public class CustomerWaypoint
{
    public Vector3 Position;
    public Vector3 Rotation;
}
public class Customer : MonoBehaviour
{
    Animator Ani;
    Transform Tr;

    public CustomerWaypoint[] Waypoints;
    public int CurrentWaypoint;

    public bool Disabled = false;

    private void Awake()
    {
        Tr = transform;
        Ani = GetComponent<Animator>();
        gameObject.SetActive(false);
    }

    public void SetCustomer ()
    {
        CurrentWaypoint = 0;
        Disabled = false;
        
        gameObject.SetActive(true);
        Ani.SetTrigger("Walk");
        Debug.Log("WALK");
        Tr.position = Waypoints[0].Position;
    }

    public void MoveCustomer ()
    {
        Disabled = false;
        CurrentWaypoint++;
        Ani.SetTrigger("Walk");
    }

    // Update is called once per frame
    void Update()
    {
        // Moves at one unit per second and eases the yaw toward the waypoint.
        Tr.position = Vector3.MoveTowards(Tr.position, Waypoints[CurrentWaypoint].Position, Time.deltaTime * 1f);
        Tr.eulerAngles = new Vector3(Tr.eulerAngles.x, Mathf.LerpAngle(Tr.eulerAngles.y, Waypoints[CurrentWaypoint].Rotation.y, Time.deltaTime * 2f), Tr.eulerAngles.z);

        if (Disabled == false)
        {

            if (Vector3.Distance(Tr.position, Waypoints[CurrentWaypoint].Position) < 0.05f)
            {
                // Waypoint index 2 is the order counter; the customer needs at least three
                // waypoints. MoveCustomer walks on from there.
                if (CurrentWaypoint == 2)
                {
                    Disabled = true;
                    CookingHandler.Instance.SpawnTray(this);
                    Ani.SetTrigger("Idle");
                }
                else
                {
                    CurrentWaypoint++;
                    Ani.SetTrigger("Walk");
                }

                // Deactivating the object after the last waypoint stops Update before it can index
                // past the end of Waypoints.
                if (CurrentWaypoint >= Waypoints.Length)
                {
                    gameObject.SetActive(false);
                }
            }
        }
       
    }
}
