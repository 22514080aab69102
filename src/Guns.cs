/*
 * Gives a car a limited stock of missiles and mines, spawns them from Resources prefabs, and slows
 * the car for five seconds when it is hit by either. Player-tagged cars fire through the public
 * methods and show remaining counts in labels, while other cars fire on a repeating timer chosen
 * once in Start.
 */
using UnityEngine;
using System.Collections;

public class Guns : MonoBehaviour
{

    private GameObject missile;
    private GameObject mine;

    private int bombCount;
    private int missileCount;
   
    private string[] methods;

    public UILabel missileText;
    public UILabel bombText;

    public Transform mineSpwnerPoint;
    private GameObject explosion;

    void Start()
    {
        methods = new string[] { "BlustoffRocket" , "LayMine" };
        missile = Resources.Load<GameObject>("missile");
        mine = Resources.Load<GameObject>("mine");

        // Level 1 gives four of each weapon, every other level three.
        if (Application.loadedLevel == 1)
        {
            bombCount = 4;
            missileCount = 4;
        }
        else
        {
            bombCount = 3;
            missileCount = 3;
        }

        if (tag != "Player")
        {
            if (Application.loadedLevel != 1)
            {
                // Non-player cars pick one weapon at random here and keep using only that one;
                // Random.Range(0, 2) on ints yields 0 or 1, and the delay and interval are whole
                // seconds from 0 to 19.
                InvokeRepeating(methods[Random.Range(0, 2)], Random.Range(0, 20), Random.Range(0, 20));
            }
            else
            {
                InvokeRepeating("LayMine", Random.Range(0, 20), Random.Range(0, 20));
            }
        }

        explosion = Resources.Load<GameObject>("exp");
    }

    public void BlustoffRocket()
    {
        
            
        if (missileCount > 0)
        {
            // The offset is added in world space, so it does not turn with the car.
            GameObject clonemissile = Instantiate(missile, transform.position +new Vector3(1f,1f,2f), transform.rotation) as GameObject;
            // Above speed 30 the push doubles from 1200 to 2400.
            if (GetComponent<CarController>().CurrentSpeed > 30)
            {
                clonemissile.rigidbody.AddForce(clonemissile.transform.forward * 1200 * 2);
            }
            else
            {
                clonemissile.rigidbody.AddForce(clonemissile.transform.forward * 1200);
            }
            missileCount--;
        }

        // Only the player's labels are updated.
        if (tag == "Player" && missileCount >= 0)
        {
            missileText.text = missileCount.ToString();
        }
    }

    public void LayMine()
    {
        if (bombCount > 0)
        {
            Instantiate(mine, mineSpwnerPoint.position, Quaternion.Euler(-90, 0, 0));
            bombCount--;
        }

        if (tag == "Player" && bombCount >= 0)
        {
            bombText.text = bombCount.ToString();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // The projectile is destroyed on contact, so one missile or mine hits only once.
        if (other.collider.tag == "missile" || other.collider.tag == "mine")
        {
            StartCoroutine("ApplyDamage");
            Instantiate(explosion, other.transform.position, other.transform.rotation);
            Destroy(other.collider.gameObject);
        }
    }

    IEnumerator ApplyDamage()
    {
        Debug.LogWarning("damge");
        // Each hit starts its own five-second timer, and the first one to finish restores the
        // fixed values 35 and 60 whatever later hits are still pending.
        GetComponent<CarController>().MaxTorque = 10;
        GetComponent<CarController>().MaxSpeed = 5;
        yield return new WaitForSeconds(5);
        GetComponent<CarController>().MaxTorque = 35;
        GetComponent<CarController>().MaxSpeed = 60;
    }
}
