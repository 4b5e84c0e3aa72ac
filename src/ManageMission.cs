/*
 * Runs a mission's lifecycle in the scene: PreLaunchMission, a delayed loading box,
 * onClickLaunchMission, then WinMission or LostMission and their button handlers, each ending in a
 * respawn, a retry or a return to free play. State passes through the static Config fields Step,
 * MissionStep, currentMISSION, nbMission and showGUI, and through currentMissionStart.
 * SetupMission(true) and SetupMission(false) must alternate so that the saved speed and camera
 * angle are the pre-mission ones. Awake relies on Config.AllMissions being built and on scene
 * objects found by name.
 */
using UnityEngine;

public class ManageMission : MonoBehaviour
{

    /// <summary>
    /// Collected once in Awake. GetComponentsInChildren without includeInactive skips inactive
    /// children, so missions must be active at that point to be found. SpawnCar reads element 0, so
    /// at least one is needed.
    /// </summary>
    StartMission[] allMission;
    public Material StarOn;
    public Material StarOff;
    GameObject allControl;


    //reset
    Quaternion lastRot;
    /// <summary>
    /// Together with lastRot, this holds the player pose captured in PreLaunchMission and again in
    /// LaunchLoadingMission. SpawnCar restores it when spawnLastPos is true.
    /// </summary>
    Vector3 lastPos;
    Transform myPlayer;
    Write myWrite;
    PlayerMove playerMove;
    MapGui myMap;

    LoadingMissionGui myLoadingMissionGui;
    WinGui myWinGui;
    LostGui myLostGui;
    public StartMission currentMissionStart;
    CarControl myCarControl;

    StarsMain starsMain;
    /// <summary>
    /// Saved star count per mission, indexed by position in Config.AllMissions rather than by Id.
    /// It is reloaded from PlayerPrefs whenever missions are reactivated.
    /// </summary>
    public int[] tabStar;
    GyroManage myGyro;
    CameraMove myCam;

    /// <summary>
    /// With DirectLaunch, Awake selects TestMission and Start launches it at once. DirectWin and
    /// DirectLost then fire WinMission or LostMission after 5 seconds. DontSpawnMission skips the
    /// initial respawn in Start.
    /// </summary>
    [Header("DEBUG")]
    public bool DirectLaunch;
    public StartMission TestMission;
    public bool DontSpawnMission;
    public bool DirectWin;
    public bool DirectLost;


    [Header("Debug (Readonly")]
    public GameObject skipButton;

    public GameObject Radar1;
    public GameObject Radar2;
    public GameObject Radar3;


    /// <summary>
    /// Car max speed and camera angle saved by SetupMission(true) and restored by
    /// SetupMission(false).
    /// </summary>
    private float old_speed;
    private float old_CamAngleY;

    public void showSkipButton()
    {
        Debug.Log("show skip button");
        skipButton.SetActive(true);
    }

    public void hideSkipButton()
    {
        Debug.Log("hide skip button");
        skipButton.SetActive(false);
    }

    public void onClickedSkipIntro()
    {
        FindObjectOfType<IntroCamScript>().Finish();
    }

    /// <summary>
    /// Looks up collaborators by object name. GameObject.Find returns null for a renamed or
    /// inactive object, so the GetComponent or SetActive call that follows throws.
    /// </summary>
    void Awake()
    {
        myMap = GameObject.Find("MapButton").GetComponent<MapGui>();
        allMission = this.GetComponentsInChildren<StartMission>();
        myPlayer = GameObject.Find("Player").transform;
        playerMove = (PlayerMove)myPlayer.GetComponent(typeof(PlayerMove));
        myLoadingMissionGui = GameObject.Find("LoadingMissionBox").GetComponent<LoadingMissionGui>();
        myWinGui = GameObject.Find("WinBox").GetComponent<WinGui>();
        myLostGui = GameObject.Find("LostBox").GetComponent<LostGui>();
        allControl = GameObject.Find("AllControls");
        myWrite = (Write)GameObject.Find("Main Camera").GetComponent(typeof(Write));
        myCarControl = myPlayer.GetComponent<CarControl>();
        starsMain = GameObject.Find("MainStars").GetComponent<StarsMain>();
        myGyro = myPlayer.GetComponent<GyroManage>();
        myCam = (CameraMove)GameObject.Find("Main Camera").GetComponent(typeof(CameraMove));
        // Aborting a prelaunch restores without a setup: start from the scene's values.
        old_speed = myCarControl.maxSpeed;
        old_CamAngleY = myCam.AngleDefault;
        if (DirectLaunch)
        {
            currentMissionStart = TestMission;

            // Repeats PreLaunchMission's lookup because Start calls onClickLaunchMission directly,
            // without the prelaunch step.
            int posTab = Utils.MissionGetPosFromId(currentMissionStart.ID);

            Config.currentMISSION = Config.AllMissions[posTab];
            Config.nbMission = currentMissionStart.nbMission;

            if (DirectWin)
            {
                // Invoke takes the method name as a string, so renaming WinMission or LostMission
                // breaks these calls without a compile error.
                this.Invoke("WinMission", 5.0f);
            }
            if (DirectLost)
            {
                this.Invoke("LostMission", 5.0f);
            }

            //gyroManage
            if (Config.currentMISSION.isGyrophare)
            {
                myGyro.SetForceGyro(true);
            }
        }

        // managestars
        tabStar = new int[Config.AllMissions.Count];
        // Sized from Config.AllMissions.Count, so the list must already be built. With 24 entries,
        // tabStar[0..23] holds stars for Ids 1 to 24.
        SetStarTab();

        GameObject.Find("IASAdvertWinLost").SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        if (DirectLaunch)
            this.onClickLaunchMission();
        else
            if (!DontSpawnMission)
            this.SpawnCar(null, false);
    }

    private void SetStarTab()
    {
        for (int i = 0; i < Config.AllMissions.Count; i++)
        {
            // A mission with no saved key reads as 0 stars.
            int star = PlayerPrefs.GetInt("mission_" + Config.AllMissions[i].Id.ToString(), 0);
            tabStar[i] = star;
        }
    }

    /// <summary>
    /// Hides controls and GUI, sets Step 8 and MissionStep 1, and selects the mission data; the
    /// loading box opens 1.5 s later through LaunchLoadingMission. An abort within that window goes
    /// through the Step == 8 branch of onClickAbortMission, which cancels the pending Invoke.
    /// </summary>
    public void PreLaunchMission(StartMission thisMission)
    {

        allControl.SetActive(false);
        Config.showGUI = false;
        Config.MissionStep = 1;
        Config.Step = 8;
        this.audio.Play();
        currentMissionStart = thisMission;
        int posTab = Utils.MissionGetPosFromId(thisMission.ID);

        Config.currentMISSION = Config.AllMissions[posTab];
        Config.nbMission = thisMission.nbMission;

        playerMove.Reset(false);
        this.Invoke("LaunchLoadingMission", 1.5f);

        lastRot = myPlayer.rotation;
        lastPos = myPlayer.position;
    }

    void LaunchLoadingMission()
    {
        // Captured again after the delay, so the saved pose is the one at the moment the loading
        // box appears. RetryMission calls this directly, so in that case it is the pose at the
        // time of the retry.
        lastRot = myPlayer.rotation;
        lastPos = myPlayer.position;
        myLoadingMissionGui.showLoadingMission(true, 0);
        myWrite.Clear();
    }

    /// <summary>
    /// Teleports the player to SpawnStart and hides every StartMission and star so no other mission
    /// can begin. It then sets MissionStep 2, spawns the mission prefab unless DirectLaunch is on,
    /// and applies SetupMission(true).
    /// </summary>
    public void onClickLaunchMission()
    {
        GoogleAnalytics.Instance.LogScreen("Mission " + Config.nbMission);
        myPlayer.rotation = currentMissionStart.SpawnStart.rotation;
        myPlayer.position = currentMissionStart.SpawnStart.position;
        myLoadingMissionGui.showLoadingMission(false, 0);

        this.ActiveAllMissions(false);

        Config.Step = RaceStep.WaitPlayer;
        Config.MissionStep = 2;

        //show gui
        allControl.SetActive(true);
        Config.showGUI = true;

        if (!DirectLaunch)
        {
            GameObject myMyPrefabMission = (GameObject)Instantiate(Resources.Load("mission/M" + currentMissionStart.ID + "-prefab"));
            // Instantiate appends "(Clone)" to the name. Renaming the instance lets ClearMission
            // find and destroy it with GameObject.Find.
            myMyPrefabMission.name = "M" + currentMissionStart.ID + "-prefab";
        }

        SetupMission(true);

        //hide maps
        myMap.isActive = false;

        //gyroManage
        if (Config.currentMISSION.isGyrophare)
        {
            myGyro.SetForceGyro(true);
        }

    }

    /// <summary>
    /// Both branches can run. During prelaunch, MissionStep is 1 and Step is 8, so the car is first
    /// placed at the mission's ReSpawn and the mission is cleared; then SpawnCar(null) moves it to
    /// the nearest ReSpawn from there. handled only guarantees a respawn when neither branch
    /// applies.
    /// </summary>
    public void onClickAbortMission()
    {
        bool handled = false;
        //clearmission
        if (Config.MissionStep != 0)
        {
            this.SpawnCar(currentMissionStart, false);
            this.ClearMission();
            handled = true;
        }

        if ((Config.Step == 8) || (Config.Step == 6))
        {
            // Drops pending Invokes such as LaunchLoadingMission, so a cancelled prelaunch cannot
            // reopen the loading box.
            this.CancelInvoke();
            this.SpawnCar(null, false);
            myLoadingMissionGui.showLoadingMission(false, 0);
            allControl.SetActive(true);
            Config.showGUI = true;
            // Waits for the throttle: the cleared mission still runs its Update until the frame ends.
            Config.Step = RaceStep.WaitPlayer;
            handled = true;
        }

        if (!handled)
        {
            this.SpawnCar(null, false);
        }

    }

    /// <summary>
    /// A Speed_M of 0 skips both the override and the restore. For example, Speed_M 240 sets
    /// maxSpeed to 240 and the restore puts back the saved value, while Speed_M 0 leaves maxSpeed
    /// untouched both times. The camera angle is set and restored unconditionally.
    /// </summary>
    private void SetupMission(bool setup)
    {
        if (setup)
        {
            // Overwritten on every setup. Two setups without a restore in between would save the
            // mission's own values, which is why RetryMission restores through ClearMission before
            // relaunching.
            old_speed = myCarControl.maxSpeed;
            old_CamAngleY = myCam.AngleDefault;

            if (currentMissionStart.HideObject_M != null)
            {
                if (currentMissionStart.HideObject_M.Length > 0)
                {
                    foreach (GameObject thisObj in currentMissionStart.HideObject_M)
                    {
                        thisObj.SetActive(false);
                    }
                }
            }

            if (currentMissionStart.Speed_M != 0)
            {
                myCarControl.maxSpeed = currentMissionStart.Speed_M;
            }

            myCam.SetAngle(currentMissionStart.CamAngleY);
        }
        else
        {

            if (currentMissionStart.HideObject_M != null)
            {
                foreach (GameObject thisObj in currentMissionStart.HideObject_M)
                {
                    thisObj.SetActive(true);
                }
            }
            if (currentMissionStart.Speed_M != 0)
            {
                myCarControl.maxSpeed = old_speed;
            }

            myCam.SetAngle(old_CamAngleY);
        }
    }

    private void ClearMission()
    {
        this.SetupMission(false);

        Destroy(GameObject.Find("M" + currentMissionStart.ID + "-prefab"));

        //show maps
        myMap.isActive = true;
    }


    /// <summary>
    /// Places the player at the saved pose, at the given mission's ReSpawn, or at the nearest
    /// ReSpawn, and sets the camera height to 30 above that point. It then resets MissionStep to 0,
    /// reactivates missions and stars, and zeroes linear and angular velocity so the car carries no
    /// momentum into the new position.
    /// </summary>
    public void SpawnCar(StartMission spawn, bool spawnLastPos)
    {
        if (spawnLastPos)
        {
            myPlayer.rotation = lastRot;
            myPlayer.position = lastPos;
            Camera.main.GetComponent<CameraMove>().currentHeight = lastPos.y + 30;
        }
        else
        {
            if (spawn)
            {
                myPlayer.rotation = spawn.ReSpawn.rotation;
                myPlayer.position = spawn.ReSpawn.position;
                Camera.main.GetComponent<CameraMove>().currentHeight = spawn.ReSpawn.position.y + 30;
            }
            else
            { // find closest
                // Starts at 10000 with allMission[0] as the fallback, so if no ReSpawn scores
                // below 10000 on Utils.DistanceFast, the first mission's point is used. Ties keep
                // the earlier entry because the comparison is strict.
                float dist = 10000;
                Transform nearest = allMission[0].ReSpawn;

                foreach (StartMission one in allMission)
                {
                    float thisDist = Utils.DistanceFast(myPlayer.position, one.ReSpawn.position);
                    if (thisDist < dist)
                    {
                        dist = thisDist;
                        nearest = one.ReSpawn;
                    }
                }

                myPlayer.rotation = nearest.rotation;
                myPlayer.position = nearest.position;
                GameObject.Find("Main Camera").GetComponent<CameraMove>().currentHeight = nearest.position.y + 30;
                Config.refreshObjectQualityTime = 999;
            }
        }

        Config.refreshObjectQualityTime = 999;

        //clear text
        myWrite.Clear();

        Config.MissionStep = 0;
        this.ActiveAllMissions(true);

        playerMove.Reset(false);

        myPlayer.rigidbody.velocity = Vector3.zero;
        myPlayer.rigidbody.angularVelocity = Vector3.zero;
    }

    /// <summary>
    /// Step 9 and MissionStep 3 hold until onClickWinEndMission or onClickRetryMission runs. Within
    /// this class, playerMove.Reset receives true only here.
    /// </summary>
    public void WinMission()
    {
        Config.Step = 9;
        Config.MissionStep = 3;
        myWinGui.showWin(true);
        playerMove.Reset(true);
        allControl.SetActive(false);
        Config.showGUI = false;
    }

    /// <summary>
    /// With finishMissionAtNextMission, the player moves to the ReSpawn of the StartMission whose
    /// ID is one higher; for example, ID 7 moves to ID 8's point. If no such StartMission exists,
    /// the player stays where they are.
    /// </summary>
    public void onClickWinEndMission()
    {
        //move player to next mission IF FINISHMISSION
        if ((currentMissionStart != null) && (currentMissionStart.finishMissionAtNextMission))
        {
            int id = currentMissionStart.ID;

            foreach (StartMission entry in allMission)
            {
                if (entry.ID == id + 1)
                {
                    playerMove.transform.position = entry.ReSpawn.position;
                    playerMove.transform.rotation = entry.ReSpawn.rotation;
                    break;
                }
            }

        }

        myWinGui.showWin(false);
        this.ClearMission();
        myWrite.Clear();
        Config.Step = RaceStep.WaitPlayer;
        Config.MissionStep = 0;
        this.ActiveAllMissions(true);
        allControl.SetActive(true);
        Config.showGUI = true;
    }

    public void LostMission()
    {
        Config.Step = 6;
        Config.showGUI = false;
        allControl.SetActive(false);
        playerMove.Reset(false);
        myLostGui.showLost(true);
    }

    /// <summary>
    /// A MissionStep other than 0 leads to a retry. Otherwise the player is respawned at the
    /// nearest ReSpawn and play resumes with Step Playing.
    /// </summary>
    public void onClickLostEndRetry()
    {
        myLostGui.showLost(false);

        if (Config.MissionStep != 0)
        {
            this.RetryMission();
        }
        else
        {
            this.SpawnCar(null, false);
            Config.showGUI = true;
            Config.Step = RaceStep.Playing;
            allControl.SetActive(true);
        }
    }

    /// <summary>
    /// Places the player at the mission's own ReSpawn first, so the nearest-ReSpawn search in the
    /// abort's SpawnCar(null) starts from that point. With Step still 6 from LostMission, the abort
    /// takes its second branch.
    /// </summary>
    public void onClickLostEndAbort()
    {
        //move player back to the mission IF FINISHMISSION
        if ((currentMissionStart != null) && (currentMissionStart.finishMissionAtNextMission))
        {
            int id = currentMissionStart.ID;

            foreach (StartMission entry in allMission)
            {
                if (entry.ID == id)
                {
                    playerMove.transform.position = entry.ReSpawn.position;
                    playerMove.transform.rotation = entry.ReSpawn.rotation;
                    break;
                }
            }

        }


        myLostGui.showLost(false);
        this.onClickAbortMission();
    }

    public void onClickRetryMission()
    {
        myWinGui.showWin(false);
        RetryMission();
    }

    /// <summary>
    /// Skips PreLaunchMission's audio and 1.5 s delay and opens the loading box at once. The next
    /// onClickLaunchMission respawns the prefab that ClearMission destroyed.
    /// </summary>
    void RetryMission()
    {
        this.ClearMission();
        Config.MissionStep = 1;
        Config.Step = 8;
        LaunchLoadingMission();
    }

    /// <summary>
    /// Shows the message for 1.8 s, then LoadingFuelStart clears it and opens the loading box in
    /// mode 1. onClickLoadingRefuelEnd closes that mode and returns to WaitPlayer with MissionStep
    /// 0.
    /// </summary>
    public void LoadingRefuel()
    {
        allControl.SetActive(false);
        Config.showGUI = false;

        Config.Step = 10;
        playerMove.Reset(false);
        myWrite.ecrireLimit(true, "Need gas !");
        this.Invoke("LoadingFuelStart", 1.8f);
    }

    void LoadingFuelStart()
    {
        myWrite.ecrireLimit(false, "");
        myLoadingMissionGui.showLoadingMission(true, 1);
    }

    public void onClickLoadingRefuelEnd()
    {
        myLoadingMissionGui.showLoadingMission(false, 1);

        Config.Step = RaceStep.WaitPlayer;
        Config.MissionStep = 0;
        allControl.SetActive(true);
        Config.showGUI = true;
    }

    private void ActiveAllMissions(bool yes)
    {
        if (yes)
        {
            // Reloads tabStar before the objects reappear, so any stars written to PlayerPrefs
            // since the last load are picked up.
            SetStarTab();

            foreach (StartMission entry in allMission)
            {
                entry.gameObject.SetActive(true);
            }
        }
        else
        {
            //disactive all missions
            foreach (StartMission entry in allMission)
            {
                entry.gameObject.SetActive(false);
            }
        }

        starsMain.ActiveAllStars(yes);
    }
}
