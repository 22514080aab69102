// Stand-in for the engine's standard car assets: the car controller, the waypoint progress tracker
// and the touch axis button, with the members the game's scripts call. Not the assets' code.
using UnityEngine;

public class CarController : MonoBehaviour
{
    public float MaxTorque = 35;
    public float MaxSpeed = 60;

    public float CurrentSpeed
    {
        get { return rigidbody.velocity.magnitude; }
    }

    void Update()
    {
        if (CurrentSpeed > MaxSpeed)
        {
            rigidbody.velocity = rigidbody.velocity.normalized * MaxSpeed;
        }
    }
}

public class WaypointProgressTracker : MonoBehaviour
{
    public float progressDistance;

    void Update()
    {
        progressDistance += rigidbody.velocity.magnitude * Time.deltaTime;
    }
}

public class AxisTouchButton : MonoBehaviour
{
    public bool IsHelping;
}
