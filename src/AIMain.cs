/*
 * Steers one AI car through a chain of AIChecks. Each frame Update asks AIMoveToPoint to drive
 * toward the current goal point. When the car comes within the checkpoint's minDistanceOK, it
 * moves on to nextId, or stops at the chain's end. Awake finds the Player object and, for cars
 * that are neither general nor intro traffic, the mission controller that matches
 * Config.currentMISSION.Type; those references stay null otherwise, and each use checks for null.
 * Start, also reached through OnRestored, resets the route to firstCheck and clears the finished
 * and stuck state, while collisions, triggers and a stuck timer lead into CarDestroy.
 */
using System;
using UnityEngine;

public class AIMain : MonoBehaviour
{
    public bool isProcessing = true;
    public bool generalTraffic;
    public bool introTraffic;
    /// <summary>
    /// Point the car drives toward; Start and each checkpoint change recompute it with
    /// currentCheck.getGoal from modeCourse and the car's position at that moment.
    /// </summary>
    private Vector3 vGoal;
    public AIChecks firstCheck;
    public AIChecks currentCheck;
    
    public AIMoveToPoint myAIMove;
    
    public bool aiMainFinished;
    
    public int modeCourse = 1;
    
    public bool isGoal;
    
    /// <summary>
    /// Starts at -1 and is raised by one on every passGoal call.
    /// </summary>
    public int nbTour = -1;
    
    public float waitBegin;
    /// <summary>
    /// Seconds counted toward waitBegin; once it is clamped to waitBegin exactly, the delay is no
    /// longer checked.
    /// </summary>
    private float countBegin;
    public bool inOUT;
    public bool canExplose;
    public ParticleEmitter Smoke;
    public Transform balloonExplode;
    private Transform myPlayer;
    public float waitBeginDist;
    /// <summary>
    /// Angle in degrees, 0 to 180, on the XZ plane between the player's facing and the line from
    /// the player to this car; ControlAI reads it to remove cars that fall behind.
    /// </summary>
    public float AnglePlayer;
    /// <summary>
    /// Shared by every AIMain and looked up by the first general traffic car that finds it null.
    /// </summary>
    public static Transform player;
    /// <summary>
    /// Seconds spent below a speed of 1; only Start resets it.
    /// </summary>
    private float countArreter;
    /// <summary>
    /// Makes the kinematic flag be cleared once, on the first frame that gets past the step check.
    /// </summary>
    private bool onceKinematic;
    public bool DontHit;
    public float Speed;
    public bool WaitPlayerStart = true;
    
    [Header("Debug (Readonly)")]
    public NoescapeMain myNoEscape; // variable pour la mission no escape
    public RadarMain myRadar; // variable pour la mission laser
    public DodgeMain myDodge; // variable pour la mission DODGE
    public FollowCar myFollow; // variable pour la mission follow
    public bool logMe;

    private void Awake()
    {
        myAIMove = (AIMoveToPoint) GetComponent(typeof(AIMoveToPoint));
        inOUT = false;
        onceKinematic = false;
        myPlayer = GameObject.Find("Player").transform;
        if (logMe) Debug.Log("A");

        if (!generalTraffic && !introTraffic)
        {
            if (logMe) Debug.Log("B");


            if (Config.currentMISSION.Type == OneMission.TAIL2)
            {
                if (logMe) Debug.Log("C");
                myNoEscape = (NoescapeMain) GameObject.Find("Mission").GetComponent(typeof(NoescapeMain));
            }

            if (Config.currentMISSION.Type == OneMission.DODGE_THE_RACERS)
            {
                if (logMe) Debug.Log("D");
                myDodge = (DodgeMain) GameObject.Find("Mission").GetComponent(typeof(DodgeMain));
            }

            if (Config.currentMISSION.Type == OneMission.STICHING_OPERATION)
            {
                if (logMe) Debug.Log("E");
                myRadar = GameObject.Find("Mission").GetComponent<RadarMain>();
            }

            if (Config.currentMISSION.Type == OneMission.FOLLOW1)
            {
                if (logMe) Debug.Log("F");
                myFollow = GameObject.Find("Mission").GetComponent<FollowCar>();
            }
        }
    }
    public void OnRestored()
    {
        Start();
    }

    // Use this for initialization
    public void Start()
    {
        currentCheck = firstCheck;
        vGoal = currentCheck.getGoal(modeCourse, transform.position);
        aiMainFinished = false;
        isGoal = false;
        isProcessing = true;
        countArreter = 0;
    }

    // Update is called once per frame
    private void Update()
    {
        if (!isProcessing) return;

        // Cars other than intro traffic hold still outside steps 1, 2, 6 and 9 while
        // WaitPlayerStart is set; intro traffic ignores the step.
        if (!introTraffic && 
            (Config.Step != 1 && Config.Step != 2 && Config.Step != 6 && Config.Step != 9) &&
            WaitPlayerStart)
        {
            return;
        }

        if (!onceKinematic && rigidbody.isKinematic)
        {
            onceKinematic = true;
            rigidbody.isKinematic = false;
        }
        // The start delay only advances, and only holds the car back, while the step is Playing.
        // With waitBegin 2 and 0.5 s frames, the count reads 0.5, 1, 1.5 and 2 while the car
        // waits, then 2.5 is clamped to 2 and the car drives from that frame on.
        if (waitBegin != 0)
        {
            if (countBegin != waitBegin)
            {
                if (Config.Step == RaceStep.Playing)
                {
                    countBegin += Time.deltaTime;
                    if (countBegin > waitBegin) countBegin = waitBegin;
                    else return;
                }
            }
        }

        // AnglePlayer is only refreshed for cars that have an activation distance.
        if (waitBeginDist > 0)
        {
            AnglePlayer = Vector2.Angle(new Vector2(myPlayer.forward.x, myPlayer.forward.z),
                                        new Vector2(transform.position.x - myPlayer.transform.position.x,
                                                    transform.position.z - myPlayer.transform.position.z));
        }

        var addSteering = 0f;

        // For AI Main, compute additional steering from slow car that try to avoid players.
        if (generalTraffic)
        {
            if (player == null)
            {
                player = GameObject.Find("Player").transform;
            }
            if (player != null)
            {
                // A squared distance under 100 means within 10 units, without a square root.
                float sqrDistance = (transform.position - player.transform.position).sqrMagnitude;
                if (sqrDistance < 100f)
                {
                    // Player position in this car's local space: x tells which side it is on, y
                    // the height difference.
                    var localPosition = transform.InverseTransformPoint(player.position);
                    if (Mathf.Abs(localPosition.y) < 10f)
                    {
                        // Steers away from the player's side: a player at local x = 3 gives -7.2,
                        // one at x = -3 gives +7.2. Mathf.Sign returns 1 for 0, so a player dead
                        // ahead gives -7.2.
                        addSteering = Mathf.Sign(localPosition.x) * -3f * 2.4f;
                    }
                }
            }
        }
        
        // go returns the XZ distance to vGoal, used below for the checkpoint test.
        var distance = myAIMove.go(vGoal, addSteering);
        // Velocity projected on the car's facing, so reversing gives a negative value that also
        // counts as slow.
        Speed = Vector3.Dot(rigidbody.velocity, transform.forward);
        
        // Slow time adds up over all frames since Start, not only consecutive ones; past 4 s
        // CarDestroy runs, and it clears isProcessing so Update stops.
        if (Speed < 1f)
        {
            countArreter += Time.deltaTime;

            if (countArreter > 4f)
            {
                CarDestroy();
            }
        }

        // Intro traffic re-aims every frame, since getGoal depends on the car's current position.
        if (introTraffic)
        {
            vGoal = currentCheck.getGoal(modeCourse, transform.position);
        }

        if (distance < currentCheck.minDistanceOK)
        {
            bool endCheckpoints = (currentCheck.nextId == null);
            // A mission end is a checkpoint whose next checkpoint does not have
            // defaultNoMissionEnd set.
            bool endMission = (!endCheckpoints && !currentCheck.nextId.defaultNoMissionEnd);
            if (endCheckpoints)
            {
                myAIMove.Stop();
                isProcessing = false;
                if (logMe) Debug.Log("hit end");
            }

            // aiMainFinished makes the mission controllers hear about the finish only once; No
            // Escape gets finishOK and the radar mission gets MissionFailed.
            if (!aiMainFinished)
            {
                if (logMe) Debug.Log("not finished");
                if (endCheckpoints || endMission)
                {
                    if (logMe) Debug.Log("calling finished " + myRadar + " ns = " + myNoEscape);
                    aiMainFinished = true;

                    if (myNoEscape != null)
                        myNoEscape.finishOK();

                    if (myRadar != null)
                        myRadar.MissionFailed();
                }
            }

            // The car only moves on while a next checkpoint exists, since nextId is null after the
            // last one.
            if (isProcessing && !endCheckpoints)
            {
                currentCheck = currentCheck.nextId;
                vGoal = currentCheck.getGoal(modeCourse, transform.position);
            }
        }
    }

    /// <summary>
    /// Ends the run from outside: no more finish calls, stop inputs on the car, Update halted.
    /// </summary>
    public void ForceFinnish()
    {
        aiMainFinished = true;
        myAIMove.Stop();
        isProcessing = false;
    }

    /// <summary>
    /// With opt1 = 3, nbTour reads -1, 0, 1 and 2 on the first four calls, so the fourth call sets
    /// isGoal and later calls keep it set.
    /// </summary>
    public void passGoal()
    {
        if (nbTour >= Config.currentMISSION.opt1 - 1)
        {
            isGoal = true;
        }

        nbTour++;
    }

    private void OnTriggerEnter(Collider check)
    {
        // Triggers only count while the step is Playing or WaitPlayer and the car has not
        // finished.
        if (!((Config.Step == RaceStep.Playing) || (Config.Step == RaceStep.WaitPlayer)) || aiMainFinished) return;


        if (check.gameObject.layer == 4 // player
            || (check.gameObject.layer == 11 && canExplose)) //trafficController
        {
            CarDestroy();
        }
    }

    private void OnCollisionEnter(Collision check)
    {
        // Traffic cars ignore collisions; only mission cars react.
        if (generalTraffic || introTraffic) return;

        if (!((Config.Step == RaceStep.Playing) || (Config.Step == RaceStep.WaitPlayer)) || aiMainFinished) return;


        // A car that canExplose is wrecked by hitting a traffic car at a relative speed above 2;
        // otherwise layer 8 hits go to the Dodge or Follow controller for those missions.
        if (canExplose && (check.gameObject.layer == 11 // trafficController
            && check.relativeVelocity.magnitude > 2.0))
        {
            CarDestroy();
        }
        else if (Config.currentMISSION.Type == OneMission.DODGE_THE_RACERS && check.gameObject.layer == 8) // Dodge with TimeSlow
        {
            if (myDodge != null)
                myDodge.CollisionAi(this);
        }
        else if (Config.currentMISSION.Type == OneMission.FOLLOW1 && DontHit && check.gameObject.layer == 8 && myFollow != null)
        {
            myFollow.CollisionAi();
        }
    }


    // Detruit la voiture ou la renvoi sur la route
    public void CarDestroy()
    {
        // Both branches stop Update; a car with a DistanceObjectBase is put back by
        // restorePosition instead of being wrecked, and OnRestored restarts it through Start.
        isProcessing = false;
        DistanceObjectBase distanceObject = GetComponent<DistanceObjectBase>();
        if (distanceObject != null)
        {
            distanceObject.restorePosition();
        }
        else
        {
            // inOUT marks the car as out, and the No Escape controller is told through
            // isOUT(true).
            aiMainFinished = true;
            inOUT = true;

            if (myNoEscape != null) myNoEscape.isOUT(true);

            if (Smoke)
                Smoke.emit = true;

            // The explosion effect appears 2 units above the car.
            if (balloonExplode)
                Instantiate(balloonExplode, transform.position + Vector3.up * 2, transform.rotation);

            myAIMove.Stop();
        }
    }

    public void PlayerHitAI()
    {
        // Unlike CarDestroy, this leaves isProcessing as it is and spawns no explosion.
        aiMainFinished = true;

        if (Smoke)
            Smoke.emit = true;

        myAIMove.Stop();
    }
}
