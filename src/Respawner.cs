/*
 * Every frame, rights the car when its roll passes 90 degrees either way, zeroing roll and keeping
 * pitch and heading.
 */
using UnityEngine;

public class Respawner : MonoBehaviour {

    private Transform car;
    void Start()
    {
        car = transform;
    }
    void Update()
    {
        if (car.transform.eulerAngles.z > 90 && car.transform.eulerAngles.z < 270)
        {
            car.transform.rotation = Quaternion.Euler(new Vector3(car.transform.eulerAngles.x, car.transform.eulerAngles.y, 0));
        }
    }
}
