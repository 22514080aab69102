/*
 * Counts laps for a car from finish-line triggers and, on the player's car, ranks it against
 * Enemy-tagged cars by waypoint progress twice a second. When the player's counter reaches 4, the
 * race ends as a win if the car is first and as a loss otherwise, through the shared state in
 * States.
 */
using UnityEngine;

public class LapCounter : MonoBehaviour {

    private bool halfWayTriggerActive;
    private int currentLap;

    public UILabel posText;
    public UILabel lapText;
    
    private GameObject[] enemies;
    private int position;

    private float distance;
    private WaypointProgressTracker[] waypointsTrackers;
    private WaypointProgressTracker thisTracker;

	// Use this for initialization
	void Start () {
        halfWayTriggerActive = false;
        // Counting starts at 1, so three full laps bring it to 4.
        currentLap = 1;
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        position = 1;

        distance = 0;
        waypointsTrackers = new WaypointProgressTracker[enemies.Length];
        for (int i = 0; i < waypointsTrackers.Length; i++)
        {
            waypointsTrackers[i] = enemies[i].GetComponent<WaypointProgressTracker>();
        }
        thisTracker = GetComponent<WaypointProgressTracker>();
        
        if (tag == "Player")
        {
            // Only the player's car runs the ranking, so for other cars position stays 1.
            InvokeRepeating("GetPosition", 1.0f, 0.5f);
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.collider.tag == "halfWay")
        {
            halfWayTriggerActive = true;
        }
        // The finish only counts after the halfway trigger, so crossing the finish twice without
        // passing halfway in between adds one lap at most.
        if (other.collider.tag == "finish" && halfWayTriggerActive)
        {
            halfWayTriggerActive = false;
            currentLap++;
            Debug.LogWarning(transform.root.name + " lap: " + currentLap);
            if (transform.root.tag == "Player")
            {
                lapText.text = "Lap: " + currentLap;    
                States.GlobalScore = currentLap;
               
                if (currentLap == 4)
                {
                    if (position == 1)
                    {
                        States.GameState = States.GameStates.Win;
                    }
                    else
                    {
                        States.GameState = States.GameStates.Lose;
                    }
                }
            }
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
    private void GetPosition()
    {
        int position = 1;
        // Position is 1 plus the number of enemies with more progress; for example, two enemies
        // ahead give position 3.
        for (int i = 0; i < waypointsTrackers.Length; i++)
        {
            if (thisTracker.progressDistance < waypointsTrackers[i].progressDistance)
            {
                position++;
            }
        }
        this.position = position;
        posText.text = "Position: " + position.ToString();
    }
    

}
