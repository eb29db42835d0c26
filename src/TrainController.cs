/*
 * Runs one train along a spline as a Unity component. GoFaster and GoSlower step the engine
 * walker's speed and copy it to the tender and every cart walker, then refresh the engine sound
 * and the low-speed steam. ChangeEngines and ChangeCars swap which engine, tender and car models
 * are active by advancing the integer indices SelectedEngine and CarIndex; each index is
 * incremented before use, so callers in this class set it one below the value they want. The
 * camera methods switch among the main, front, rear, ground and per-engine cab cameras, and
 * HideCabs first resets all of them. A second instance flagged IsOppositeTrain copies the player's
 * engine choice each frame and reads the player's engine data, while the static Score,
 * DistanceTraveled and Crashes are shared by both instances and stored in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Splines/Spline Controller")]
public class TrainController : MonoBehaviour {
    /// <summary>
    /// Start overwrites this with the active objects tagged StationSpawnTrigger, so Inspector
    /// values are replaced; SpawnPassenger measures the distance to each one.
    /// </summary>
    public GameObject[] StationTriggers;

    /// <summary>
    /// The engine's own walker. Its Speed is the master speed and its Distance is the point that
    /// the tender and carts are placed behind.
    /// </summary>
    public SplineWalkerDistance SplineCurvy;

    public Camera[] TrainCameras;
    public int TrainCameraIndex = 0;

    /// <summary>
    /// Index into Engines and TrainInformation.TrainInformation. ChangeEngines increments it before
    /// activating a model, so 9 here becomes 10 on the first call.
    /// </summary>
    public int SelectedEngine = 9;

    public Transform SubwayStart;
    
    public Transform SubwayExit;
    
    public Transform BottomSteam;
    public Transform Rain;

    /// <summary>
    /// Walkers for the cars, parallel to CartTransforms. CartSpacer always addresses entries 0 to
    /// 5, and 6 and 7 only when CartTransforms has more than 6 or 7 entries, so both arrays need at
    /// least six entries and matching lengths.
    /// </summary>
    public SplineWalkerDistance[] Carts;

    public Transform[] CartTransforms;

    /// <summary>
    /// Placed right behind the engine whenever a tender model is active. GoFaster and GoSlower keep
    /// its speed equal to the engine's.
    /// </summary>
    public SplineWalkerDistance TenderController;
    public Transform TenderTransform;

    /// <summary>
    /// One model per engine index. ChangeEngines deactivates indices 0 through 48 by position, so
    /// the array needs at least 49 entries; only Engines[SelectedEngine] is then activated.
    /// </summary>
    public Transform[] Engines;

    /// <summary>
    /// ChangeCars shows or hides each car set below as a whole. SpawnPassenger judges each freight
    /// set by its element 0 alone, so that element must be present and activated together with the
    /// rest of its set.
    /// </summary>
    public Transform[] RussianCoachesBlue;
    public Transform[] RussianCoachesGreen;
    public Transform[] RussianCoachesYellow;
    public Transform[] RussianCoachesRed;
    public Transform[] Crane;
    public Transform[] WagonGreen;
    public Transform[] WagonYellow;
    public Transform[] WagonBlue;
    public Transform[] AmtrakCoaches;
    public Transform[] TubeStock1973;
    public Transform[] PathPA5;
    public Transform[] UnionPacificBoxCars;
    public Transform[] CPRailBoxCars;
    public Transform[] AutoRackCars;
    public Transform[] TreeRackCars;
    public Transform[] OilCars;
    public Transform[] FlatCars;
    public Transform[] OreCars;
    public Transform[] TGVCars;
    public Transform[] BoxCarsRed;
    public Transform[] WhiteTankCars;
    public Transform[] FlatBedTractors;
    public Transform EmdF9B;
    public Transform EmdF9BUP;
    public Transform[] PendolinoCoaches;
    public Transform[] Subways;
    public Transform[] FreightCars;
    public Transform[] FreightCarsBNSF;
    public Transform[] ThomasCoaches;
    public Transform[] KidsCrane;
    public Transform[] RegioPanther;
    public Transform[] X72500;
    public Transform[] X73500;
    public Transform[] Metrovagonmash;
    public Transform[] CTA5000;
    
    /// <summary>
    /// ChangeEngines deactivates every tender model and turns on at most one, chosen by
    /// SelectedEngine. GetTenderActive tests the same set of tenders to decide how CartSpacer
    /// places the first car.
    /// </summary>
    public Transform Tender;
    
    public Transform TenderGreen;
    
    public Transform TenderMalard, TenderNYCHudson, TenderChallenger, TenderBaldwin, TenderNorthern, ToyTenderBlue, ToyTenderRed, ToyTenderGreen, TenderJClass484, TenderMogul;
    
    public Transform TE7Body;
    
    public Camera CameraMain;

    public Camera CameraMalard;

    public Camera CameraDash9;
    
    /// <summary>
    /// Cab and hood pairs: a cab view activates the interior and hides the hood, and HideCabs
    /// reverses both. Some hoods are hidden by deactivating the object and others by disabling the
    /// renderer, and HideCabs must undo each one the same way.
    /// </summary>
    public Transform CabDash9;
    public Transform HoodDash9;

    
    public Camera CameraTEP70;

    
    public Camera CameraTE7;

    
    public Camera CameraC36;

    
    public Camera CameraHudsonNY;

    
    public Camera CameraEP1;

    
    public Camera CameraGE70;

    
    public Camera Camera060;
    
    public Camera Camera460;
    
    public Camera CameraPrussianT18;

    public Camera CameraRear;
    
    public Camera CameraWagonGreen;
    
    public Camera CameraWagonYellow;
    public Camera CameraWagonMetro;
    
    public Camera CameraWagonBlue;
    
    public Camera CameraWagonCTA;
    
    public Camera Camera484;

    
    public Camera CameraSteamJ464;

    
    public Camera CameraX72500;

    
    public Camera CameraX73500;

    
    public Camera CameraWDP4;
    
    public Camera CameraF9;
    public Transform CabF9;
    public Transform CabF9UP;

    public Camera CameraRegioPanter;
    public Transform CabRegioPanter;
    public Transform RegioPanterHood;
    
    public Camera CameraP42;
    public Transform CabP42;
    public Transform HoodP42;
    
    public Camera CameraES44DC;
    public Transform CabES44DC;
    public Transform HoodES44DC;
    
    public Camera CameraALCOC420;
    public Transform CabALCOC420;
    public Transform HoodALCOC420;
    
    public Camera CameraSD7;
    public Transform CabSD7;
    
    public Camera CameraTGM3;

    public Camera Camera1995TubeStock;
    
    public Camera CameraR142;
    public Transform CabR142;
    
    public Camera CameraPathPA5;
    public Transform CabPathPA5;
    public Transform HoodPathPA5;
    
    public Camera CameraCHS4;
    public Transform CabCHS4;
    public Transform CHS4Hood;
    
    public Camera Camera390;
    public Transform Cab390;
    public Transform Hood390;
    
    public Camera CameraALCORSC3;
    public Transform CabALCORSC3;
    
    public Camera CameraSD70;
    public Transform CabSD70;
    public Transform HoodSD70;
    
    public Camera CameraGP30;
    public Transform CabGP30;
    public Transform CabGP30Train;
        
    public Camera CameraGP38;
    public Transform CabGP38;
    
    public Camera CameraSD40;
    public Transform CabSD40;
    public Transform CabSD40Train;
    
    public Camera CameraSteam444;
    
    public Transform CabGG1;
    public Transform HoodGG1;

    public Camera CameraGG1;
    
    public Camera CameraMetrovagonmash, CameraCTA;
    
    public Camera CameraChallenger;
    public Transform CabChallenger;

    public Camera CameraFlyingScotsman;
    public Transform CabFlyingScotsman;
    public Transform HoodFlyingScotsman;
    
    public Camera CameraTGV;
    public Transform CabTGV;
    
    public Camera CameraMogul;
    
    public Camera StationCamera1;
    
    public Camera GroundCamera;
    
    public Camera FrontCamera;
    
    public Camera CameraCoachPoland;
    public Transform CabCoachPoland;
    public Transform CabCoachModern;
    
    /// <summary>
    /// Per-engine data indexed by SelectedEngine. CurvyTopSpeed caps the speed and scales the sound
    /// bands, and the Steam, Electric and Diesel flags choose the sound set and the bottom steam.
    /// Start sets every CurvyTopSpeed to 40 unless RealSpeed is on.
    /// </summary>
    public TrainInfo TrainInformation;
    
    public int TotalPoints;

    
    /// <summary>
    /// Marks the second, non-player train. It skips cab and camera handling, the brake clip and
    /// score accrual, and it copies the player's engine choice in Update.
    /// </summary>
    public bool IsOppositeTrain = false;

    /// <summary>
    /// Objects whose legacy Animation components are played, stopped and sped up or slowed to match
    /// the train's speed.
    /// </summary>
    public GameObject[] TrainAnimations;
    /// <summary>
    /// HideCabs deactivates every active descendant of CabTextures and every active leaf object
    /// under AllCabs.
    /// </summary>
    public Transform CabTextures;
    public Transform AllCabs;

    
    private float Speed = 17.0f, TurnRate = 30.0f;
    public AudioSource audioBreak;
    /// <summary>
    /// Set only while StopTrain or StartTrain is running. It blocks re-entry within that call and
    /// not across frames.
    /// </summary>
    public bool BreakesAdjusted = false;
    public AudioClip SteamHornSound, HornSound, SteamIdleSound, SteamTrainSound, BellSound, SubwayMedium, 
    SubwayFast, SubwayBreak, SubwayIdle, SteamLow, SteamMedium, SteamFast, SteamVeryFast;
    
    /// <summary>
    /// Separate source for the rolling noise. It is stopped at zero speed and started while
    /// electric or diesel engines move.
    /// </summary>
    public AudioSource TrainTrundleSound;
    public AudioClip EMD1, EMD2, EMD3, EMD4, EMD5, EMD6;

    private Transform[] mTransforms;

    private float LastSample;
  
    private bool Mobile = true;
    /// <summary>
    /// Speed recorded by StopTrain, truncated to an int, that StartTrain returns to; for example,
    /// 12.5 is stored as 12.
    /// </summary>
    private int StopSpeed = 5;
    private bool AboutEnabled;

    /// <summary>
    /// Static, so both train instances share it. Start reloads it from PlayerPrefs as an int, and
    /// BackToMenu saves it truncated.
    /// </summary>
    public static float Score=0;

    public static float DistanceTraveled = 0;

    public static int Crashes=0;

    public static bool GotPassengerScore = false;

    private bool InstructionsEnabled;
    /// <summary>
    /// Set after an engine swap so the next PlayEngineSound skips its early returns for the subway
    /// clips; PlayEngineSound clears it.
    /// </summary>
    private bool EngineChanged = false;
    /// <summary>
    /// Index of the car set on show, 0 to 32 after ChangeCars. It is incremented before use, like
    /// SelectedEngine, and ChangeEngines may set it to 99 so that the next increment wraps it to 0.
    /// </summary>
    public int CarIndex=9;
    /// <summary>
    /// Start sets this true only in the Subway scene. It keeps CameraMain off when HideCabs resets
    /// the views, and it makes ChangeEngines skip HideCabs outside the City scene.
    /// </summary>
    public bool Subway = false;
    /// <summary>
    /// Start sets this to the controller on the object tagged Player. The opposite train copies its
    /// SelectedEngine and reads its TrainInformation.
    /// </summary>
    public TrainController OppositeEngine;
    public Transform ACLOS3Hood;
    public Transform SD7Hood;
    private LanguageManager thisLanguageManager;
    private bool Waiting;
    /// <summary>
    /// Each of these flags grants one bonus point per instance, the first time the engine cycle or
    /// the car cycle wraps to 0.
    /// </summary>
    private bool EngineScoreEarned = false;
    private bool CarScoreEarned = false;
    /// <summary>
    /// Read from PlayerPrefs for the player's train. When it is false, every top speed is 40 and
    /// GoFaster and GoSlower use the fixed cap of plus or minus 40.
    /// </summary>
    private bool RealSpeed;
    private float sliderValue = 10f;
    
    
    
    // Use this for initialization
    public void Awake()
    {
        // Turns off Unity's GUILayout pass for this behaviour. ShowInstructions draws with
        // explicit Rects and does not need it.
        useGUILayout = false;
    }
    
    /// <summary>
    /// Resets the Night and Rain preferences, then sets up the train for the loaded scene. An
    /// opposite train is deactivated unless the OppositeTrain preference is True, and in that case
    /// it skips engine setup. The score, crash and distance statics are loaded in either case.
    /// </summary>
    public void Start()
    {
        PlayerPrefs.SetString("Night", "False");
        PlayerPrefs.SetString("Rain", "False");
        PlayerPrefs.Save();
        
        thisLanguageManager = LanguageManager.Instance;
        
        Waiting = false;
        PlayEngineSound();
        
        RealSpeed = false;
        

        // FindGameObjectsWithTag returns only active objects, so triggers activated after Start
        // are not seen.
        StationTriggers = GameObject.FindGameObjectsWithTag("StationSpawnTrigger");

        // Fails if no object tagged Player exists or that object has no TrainController.
        OppositeEngine = GameObject.FindGameObjectWithTag("Player").GetComponent<TrainController>();
        
        if (!IsOppositeTrain)
        {
            // RealSpeed turns on only when the stored string is exactly True.
            if (PlayerPrefs.HasKey("RealSpeed") && PlayerPrefs.GetString("RealSpeed") == "True")
            {
                RealSpeed = true;
            }
            if (!RealSpeed)
            {
                // This overwrites every engine's CurvyTopSpeed with 40. That data is also what the
                // opposite train reads through OppositeEngine, so all sound bands and speed clamps
                // then use 40.
                foreach (EngineInfo info in TrainInformation.TrainInformation)
                {
                    info.CurvyTopSpeed = 40;
                }
            }
        }
        
        // Deactivating the object stops its Update and FixedUpdate; the engine and camera setup in
        // the else block is skipped.
        if (PlayerPrefs.GetString("OppositeTrain") != "True" && IsOppositeTrain)
        {
            gameObject.SetActive(false);
        }
        else 
        {

        // The engine is set one below the target because ChangeEngines adds one first. Here 31
        // becomes 32, which KidsScene keeps, and engine 32 presets CarIndex to 23 so that
        // ChangeCars shows set 24.
        if (Application.loadedLevelName == "KidsScene")
        {
            SelectedEngine = 31;
            ChangeEngines();
        }

        if(Application.loadedLevelName=="Subway")
        {
            // Subway is set before ChangeEngines runs, so that call skips HideCabs. Engine 12
            // becomes 13, which presets CarIndex to 1, and ChangeCars then shows set 2, the
            // Subways cars.
            Subway = true;
            PlayerPrefs.SetString("Night", "True");

            PlayerPrefs.Save();
            SelectedEngine = 12;
            ChangeEngines();
            if (!IsOppositeTrain)
            {
                // The player starts in the R142 cab, the same view that ToggleInsiteCabView gives
                // engine 13.
                CameraMain.gameObject.SetActive(false);
                CameraR142.gameObject.SetActive(true);
                CabR142.gameObject.SetActive(true);
            }
        }
        else
        {
            Subway = false;
        }

        IncreaseViewDistance();
    }
        // PlayerPrefs stores these values as ints, so any fractional score or distance from the
        // last save was lost when it was written.
        if (PlayerPrefs.HasKey("Score"))
        {
            Score = PlayerPrefs.GetInt("Score");

        }
        else
        {
            Score = 0;
        }

        if (PlayerPrefs.HasKey("Crashes"))
        {
            Crashes = PlayerPrefs.GetInt("Crashes");

        }
        else
        {
            Crashes = 0;
        }

        if (PlayerPrefs.HasKey("DistanceTraveled"))
        {
            DistanceTraveled = PlayerPrefs.GetInt("DistanceTraveled");

        }
        else
        {
            DistanceTraveled = 0;
        }
        
    }

    /// <summary>
    /// Records the current speed in StopSpeed and starts a coroutine that steps the speed toward
    /// zero, in place of any stepping coroutine still running. BreakesAdjusted is cleared again
    /// before the method returns, because the coroutine runs on later frames. The flag only blocks
    /// a re-entrant call during this call itself.
    /// </summary>
    public void StopTrain()
    {
        if (BreakesAdjusted)
        {
            return;
        }

        StopAllCoroutines();
        
        // The cast truncates toward zero, so 12.5 becomes 12 and -3.5 becomes -3; StartTrain then
        // aims at that whole value.
        StopSpeed = (int) SplineCurvy.Speed;
        BreakesAdjusted = true;
        // Only the player's train plays the brake clip.
        if (!IsOppositeTrain)
        {
            audioBreak.PlayOneShot(SubwayBreak, 0.6f);
            
        }

        // Positive speed is stepped down to 0 and negative speed up to 0. At exactly 0 no
        // coroutine starts, but StopSpeed is still recorded as 0, so a later StartTrain does
        // nothing.
        if (SplineCurvy.Speed > 0)
        {
            StartCoroutine(SlowerWait());

        }
        else if (SplineCurvy.Speed < 0)
        {
            StartCoroutine(FasterWait());
        }
        BreakesAdjusted = false;

    }
    /// <summary>
    /// Starts a coroutine that steps the speed from its current value toward StopSpeed: up for a
    /// positive value and down for a negative one. Unlike StopTrain, it does not stop coroutines
    /// that are already running.
    /// </summary>
    public void StartTrain()
    {
        if (BreakesAdjusted)
        {
            return;

        }
        BreakesAdjusted = true;
        if (StopSpeed > 0)
        {
            // For example, FasterWait(12) started at speed 0 takes 24 steps of 0.5, about 6
            // seconds.
            StartCoroutine(FasterWait(StopSpeed));

        }
        else if (StopSpeed < 0)
        {
            StartCoroutine(SlowerWait(StopSpeed));
        }

        BreakesAdjusted = false;
        
    }

    /// <summary>
    /// Lowers the speed by 0.5 every 0.25 s while it is above the target, zero unless given,
    /// which is 2 units per second. From 20 it takes 40 steps, about 10 s, to reach 0. The loop
    /// ends as soon as the speed is at the target or below.
    /// </summary>
    public IEnumerator SlowerWait(float target = 0)
    {
        while (SplineCurvy.Speed > target)
        {
            // The wait comes before each step, so the first change lands 0.25 s after the call. A
            // speed that is not on the 0.5 grid can end one step past the target, for example 0.3
            // down to -0.2.
            yield return new WaitForSeconds(0.25f);
            GoSlower(); 
        }
    }
    /// <summary>
    /// Mirror of SlowerWait: adds 0.5 every 0.25 s for as long as the speed stays below the
    /// target, zero unless given.
    /// </summary>
    public IEnumerator FasterWait(float target = 0)
    {
        while (SplineCurvy.Speed < target)
        {
            yield return new WaitForSeconds(0.25f);
            GoFaster();
        }
    }

    /// <summary>
    /// Reports whether a passenger may spawn now. No freight set may be showing, and the train must
    /// be within a scene-dependent radius of any station trigger. The player's train must also be
    /// stopped; the opposite train may be moving.
    /// </summary>
    public bool SpawnPassenger()
    {

        if( !IsOppositeTrain && SplineCurvy.Speed !=0)
        {
           
            return false;

        }

        if (FreightCars[0].gameObject.activeInHierarchy)
        {
            return false;
        }

        if (UnionPacificBoxCars[0].gameObject.activeInHierarchy)
        {
            return false;
        }

        if (TreeRackCars[0].gameObject.activeInHierarchy)
        {
            return false;
        }

        if (FlatCars[0].gameObject.activeInHierarchy)
        {
            return false;
        }

        if (AutoRackCars[0].gameObject.activeInHierarchy)
        {
            return false;
        }

        if (BoxCarsRed[0].gameObject.activeInHierarchy)
        {
            return false;
        }

        if (FreightCars[0].gameObject.activeInHierarchy)
        {
            return false;
        }

        if (WhiteTankCars[0].gameObject.activeInHierarchy)
        {
            return false;
        }
        if (OilCars[0].gameObject.activeInHierarchy)
        {
            return false;
        }
        if (FlatBedTractors[0].gameObject.activeInHierarchy)
        {
            return false;
        }
        if (Crane[0].gameObject.activeInHierarchy)
        {
            return false;
        }
        if (OreCars[0].gameObject.activeInHierarchy)
        {
            return false;
        }

        if (FreightCarsBNSF[0].gameObject.activeInHierarchy)
        {
            return false;
        }

        if (CPRailBoxCars[0].gameObject.activeInHierarchy)
        {
            return false;
        }

        // The player's train uses a radius of 50 units. The opposite train uses a tighter radius
        // set per scene, 5 in scenes that are not listed.
        float Distance = 50;

        if (IsOppositeTrain)
        {
            if (Application.loadedLevelName == "FarmLand")
            {
                Distance = 5;
            }
            else if (Application.loadedLevelName == "AirportRun")
            {
                Distance = 10;
            }
            else if (Application.loadedLevelName == "Subway")
            {
                Distance = 4;
            }
            else if (Application.loadedLevelName == "MountainTrail")
            {
                Distance = 15;
            }
            else
            {
                Distance = 5;
            }
        }

        // Returns on the first trigger within range. If the scene has no tagged triggers, the
        // result is false.
        if (StationTriggers.Length > 0)
        {
            foreach (GameObject trigger in StationTriggers)
            {
                float TDistance = Vector3.Distance(transform.position, trigger.transform.position);
                
                if(TDistance<=Distance)
                {
                    return true;
                }
            }
        }


        return false;
    }

    public int GetSpeed()
    {
        // The cast truncates toward zero, so 7.5 reads as 7 and -7.5 as -7.
        return (int)SplineCurvy.Speed;
    }

    /// <summary>
    /// True when any tender model is active. CartSpacer uses this to put the tender walker between
    /// the engine and the first car.
    /// </summary>
    public bool GetTenderActive()
    {
        return TenderNorthern.gameObject.activeInHierarchy || Tender.gameObject.activeInHierarchy
                           || TenderGreen.gameObject.activeInHierarchy || TenderBaldwin.gameObject.activeInHierarchy
                           || EmdF9B.gameObject.activeInHierarchy || TenderMalard.gameObject.activeInHierarchy
                           || TenderNYCHudson.gameObject.activeInHierarchy
                           || TenderChallenger.gameObject.activeInHierarchy
                           || ToyTenderBlue.gameObject.activeInHierarchy
                           || ToyTenderRed.gameObject.activeInHierarchy
                           || TenderJClass484.gameObject.activeInHierarchy
                           || ToyTenderGreen.gameObject.activeInHierarchy 
                           || EmdF9BUP.gameObject.activeInHierarchy
                           || TenderMogul.gameObject.activeInHierarchy;
    }
    
    /// <summary>
    /// Only the engines in this list have their wheel animations scaled; the others keep whatever
    /// animation speed they last had. The divisor sets how fast the animation runs per unit of
    /// speed: at speed 14 the default 1.4 gives 10, and engine 41's divisor of 3 gives about 4.67.
    /// Negative speeds give negative animation speeds.
    /// </summary>
    public void AdjustAnimationSpeed()
    {
        if (SelectedEngine == 12 || SelectedEngine == 17 || SelectedEngine == 2 || SelectedEngine == 30
                || SelectedEngine == 6 || SelectedEngine == 25 || SelectedEngine == 28 || SelectedEngine == 29
                || SelectedEngine == 31 || SelectedEngine == 41 || SelectedEngine == 46)
        {
            foreach (GameObject TrainAnimation in TrainAnimations)
            {
                // Iterating an Animation yields its AnimationState entries, so every clip on the
                // object gets the same speed.
                foreach (AnimationState TrainAnimationState in TrainAnimation.animation)
                {
                    if (SelectedEngine == 41)
                    {
                        TrainAnimationState.speed = SplineCurvy.Speed / 3;

                    }
                    else if (SelectedEngine == 31)
                    {
                        TrainAnimationState.speed = SplineCurvy.Speed / 2;
                        
                    }
                    else if (SelectedEngine == 46)
                    {
                        TrainAnimationState.speed = SplineCurvy.Speed / 2;
                    }
                    else
                    {
                        TrainAnimationState.speed = SplineCurvy.Speed / 1.4f;
                    }
                }
            }
        }
        
    }

    
    
    /// <summary>
    /// Places walker c at max - 0.15 units behind walker t along the spline; with t at 500 and max
    /// 7.7, c goes to 492.45. Only t.Distance and max enter the result.
    /// </summary>
    public void CartDistance(Transform t1, Transform t2, SplineWalkerDistance c, SplineWalkerDistance t, float max)
    {
        c.Distance = t.Distance - (max - 0.15f);
    }
    /// <summary>
    /// Sets each following walker's distance from the one ahead, in chain order: engine, then the
    /// tender if there is one, then cart 0, cart 1 and so on. Each call reads the leader's value
    /// written just before it, so the calls must stay in this order.
    /// </summary>
    public void CartSpacer()
    {
        // Within the first 100 units along the spline the walkers keep whatever distances they
        // already have. For scale, eight carts without a tender trail the engine by 8.65 + 7 ×
        // 7.55 = 61.5 units.
        if (SplineCurvy.Distance < 100)
        {
            return;
        }

        float TDistance = 8.8f;

        if(GetTenderActive())
        {
            TDistance = 8.8f;
            // The tender always sits 8.65 units behind the engine. TDistance is then reassigned to
            // the per-engine gap between the tender and the first car.
            CartDistance(transform, TenderTransform, TenderController, SplineCurvy, TDistance); 
            if (SelectedEngine == 24)
                TDistance = 9.9f;
            
            else if (SelectedEngine == 42)
                TDistance = 9.9f;
            
            else if (SelectedEngine == 25)
                TDistance = 5.4f;
            
            else if (SelectedEngine == 12)
                TDistance = 5.2f;
            
            else if (SelectedEngine == 17)
                TDistance = 8.4f;
            
            else if (SelectedEngine == 28)
                TDistance = 9.8f;
            else if (SelectedEngine == 30)
                TDistance = 2f;
            else if (SelectedEngine == 31)
                TDistance = 11.5f;
            else if (SelectedEngine == 33)
                TDistance = 3.1f;
            else if (SelectedEngine == 34)
                TDistance = 2.8f;
            else if (SelectedEngine == 35)
                TDistance = 3.1f;
            else if (SelectedEngine == 41)
                 TDistance = 8.2f;
            else if (SelectedEngine == 46)
                TDistance = 1.5f;
                           
                           
                
            else
                TDistance = 4.1f;
            // For engine 46, for example, cart 0 goes 1.35 units behind the tender. Engines that
            // are not listed use 4.1, which gives 3.95.
            CartDistance(TenderTransform, CartTransforms[0], Carts[0], TenderController, TDistance);
            
        }
        else
        {
            TDistance = 8.8f;
            // Without a tender, cart 0 trails the engine by 8.65 units.
            CartDistance(transform, CartTransforms[0], Carts[0], SplineCurvy, TDistance);
        }
        
        // Engine 43 puts the second car closer, 4.85 units behind the first instead of 7.55.
        if(SelectedEngine == 43)
        {
            CartDistance(CartTransforms[0], CartTransforms[1], Carts[1], Carts[0], 5f);
        }else{
        
            CartDistance(CartTransforms[0], CartTransforms[1], Carts[1], Carts[0], 7.7f);
        }
        CartDistance(CartTransforms[1], CartTransforms[2], Carts[2], Carts[1], 7.7f);
        CartDistance(CartTransforms[2], CartTransforms[3], Carts[3], Carts[2], 7.7f);
        CartDistance(CartTransforms[3], CartTransforms[4], Carts[4], Carts[3], 7.7f);
        CartDistance(CartTransforms[4], CartTransforms[5], Carts[5], Carts[4], 7.7f);
        // Carts 6 and 7 are placed only when CartTransforms has that many entries.
        if (CartTransforms.Length > 6)
        {
            CartDistance(CartTransforms[5], CartTransforms[6], Carts[6], Carts[5], 7.7f);
        }

        if (CartTransforms.Length > 7)
        {
            CartDistance(CartTransforms[6], CartTransforms[7], Carts[7], Carts[6], 7.7f);
        }
    }

    /// <summary>
    /// Adds one step of 0.5 to the engine, the tender and every cart, then updates the sound and
    /// steam. The cap is tested before the step is added, so a train exactly at the cap still gets
    /// one more step: with the cap of 40, 40 becomes 40.5, and the next call does nothing.
    /// </summary>
    public void GoFaster()
    {

        float MaxSpeed = 40;
        
        if (RealSpeed && TrainInformation != null)
        {
            // TrainInformation needs an entry for every engine index.
            MaxSpeed = TrainInformation.TrainInformation[SelectedEngine].CurvyTopSpeed;
        }
        
        if (SplineCurvy.Speed <= MaxSpeed)
        {
            
            SplineCurvy.Speed = SplineCurvy.Speed + 0.5f;
            TenderController.Speed = SplineCurvy.Speed;
            foreach(SplineWalkerDistance cart in Carts)
            {
                cart.Speed = SplineCurvy.Speed;
            }
            PlayEngineSound();
            RegulateBottomSteam();
        }
        
    }

    /// <summary>
    /// Mirrors GoFaster by subtracting 0.5, so once the speed passes 0 the train runs in reverse,
    /// down to one step beyond the negative cap, which is -40.5 by default.
    /// </summary>
    public void GoSlower()
    {
        float MaxSpeed = -40;

        if (RealSpeed && TrainInformation != null)
        {
            MaxSpeed = TrainInformation.TrainInformation[SelectedEngine].CurvyTopSpeed * -1;
        }

        if (SplineCurvy.Speed >= MaxSpeed)
        {
            
            SplineCurvy.Speed = SplineCurvy.Speed - 0.5f;
            TenderController.Speed = SplineCurvy.Speed;
            foreach(SplineWalkerDistance cart in Carts)
            {
                cart.Speed = SplineCurvy.Speed;
            }
            PlayEngineSound();
            RegulateBottomSteam();
        }
        
    }

    /// <summary>
    /// Draws a centred box, half the screen wide and Screen.height/1.6 tall, holding the key list,
    /// with a Close button near its bottom edge that clears InstructionsEnabled. GUI calls work
    /// only during OnGUI, so this must be called from there every frame. On 1920x1080 the box is
    /// 960x675 at (480, 202.5), and the top of the button sits at y 847.5.
    /// </summary>
    public void ShowInstructions()
    {

        int w = Screen.width / 2;
        float h = Screen.height / 1.6f;

		string INSTRUCTIONS_TEXT = "Key Bindings: " +
			"\n\nThrottle Inc+: D"+
			"\n Throttle Dec-: A" +
			"\n Change Engine: W/S/ Up/Down Arrow Keys" +
			"\n Change Cars: C" +
			"\n Cab View: 1 "+
			"\n Cab View Left/Right: Left/Right Arrow"+
			"\n Front View: 2"+
			"\n Station View 3"+
			"\n Toggle Lights: Alt"+
			"\n Engine Info: I"+
			"\n Break On/Off: Space/Esc"+
			"\n Horn: Control"+
			"\n Bell: B"+
			"\n Toggle Night/Day: N"+
			"\n Main Menu: M";

        GUI.Box(new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, 
                         w, h ), INSTRUCTIONS_TEXT);
        if( GUI.Button(new Rect( Screen.width / 2 - ( 110 / 2), Screen.height / 2 + h / 2 - 30, 110, 25 ), "Close" )){
            InstructionsEnabled = false;
            
        }
    }

    /// <summary>
    /// HideCabs turns CameraMain back on outside the Subway scene, so CameraMain is switched off
    /// again once the rear camera is on.
    /// </summary>
    public void ToggleRearView()
    {
        
        if (StationCamera1 != null)
        {
            StationCamera1.gameObject.SetActive(false);
        }

        HideCabs();
        CameraRear.gameObject.SetActive(true);
        CameraMain.gameObject.SetActive(false);
        
    }
    /// <summary>
    /// Same sequence as the rear view: reset the cabs, turn the ground camera on, then turn
    /// CameraMain off.
    /// </summary>
    public void ToggleGroundView()
    {
        
        if (StationCamera1 != null)
        {
            StationCamera1.gameObject.SetActive(false);
        }

        HideCabs();
        GroundCamera.gameObject.SetActive(true);
        CameraMain.gameObject.SetActive(false);
        
    }
    
   
    /// <summary>
    /// Chooses the interior view for the car set on show, by CarIndex. Sets 22, 23, 29, 31 and 32
    /// have their own cameras. Any other index uses the coach camera, with the classic interior or,
    /// when Modern is true, the modern one.
    /// </summary>
    public void ToggleCoachCabView(bool Modern)
    {
        

        if (StationCamera1 != null)
        {
            StationCamera1.gameObject.SetActive(false);
        }
        HideCabs();
        if (CarIndex == 22)
        {
            CameraWagonGreen.gameObject.SetActive(true);
        }
        else if (CarIndex == 29)
        {
            CameraWagonBlue.gameObject.SetActive(true);
        }
        else if (CarIndex == 23)
        {
            CameraWagonYellow.gameObject.SetActive(true);
        }
        else if (CarIndex == 31)
        {
            CameraWagonMetro.gameObject.SetActive(true);
        }
        else if (CarIndex == 32)
        {
            CameraWagonCTA.gameObject.SetActive(true);
        }
        else
        {
            CameraCoachPoland.gameObject.SetActive(true);
            if (!Modern)
            {
                CabCoachPoland.gameObject.SetActive(true);
            }
            else
            {
                CabCoachModern.gameObject.SetActive(true);
            }
        }


        CameraMain.gameObject.SetActive(false);
    }
    /// <summary>
    /// Cycles the subway engines 13, 19, 20, 47, 48 and back to 13. Each branch stores one below
    /// the next stop because ChangeEngines adds one: 18 becomes 19, 19 becomes 20, 46 becomes 47,
    /// 47 becomes 48 and 12 becomes 13. It then turns on the camera that ToggleInsiteCabView uses
    /// for that engine. Any other value leaves the engine unchanged.
    /// </summary>
    public void ChangeEnginesSubway()
    {
        if (SelectedEngine == 13)
        {
            SelectedEngine = 18;
            ChangeEngines();
            Camera1995TubeStock.gameObject.SetActive(true);
        }
        else if (SelectedEngine == 19)
        {
            SelectedEngine = 19;
            ChangeEngines();
            CameraPathPA5.gameObject.SetActive(true);
            CabPathPA5.gameObject.SetActive(true);
            HoodPathPA5.renderer.enabled = false;
        }
        else if (SelectedEngine == 20)
        {
            SelectedEngine = 46;
            ChangeEngines();
            CameraMetrovagonmash.gameObject.SetActive(true);
        }
        else if (SelectedEngine == 47)
        {
            SelectedEngine = 47;
            ChangeEngines();
            CameraCTA.gameObject.SetActive(true);
        }
        else if (SelectedEngine == 48)
        {
            SelectedEngine = 12;
            ChangeEngines();
            CameraR142.gameObject.SetActive(true);
            CabR142.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// With inside false, it resets to the exterior view, with CameraMain on outside the Subway
    /// scene. With inside true, it turns CameraMain off and enables the current engine's cab
    /// camera, plus the cab interior and the hidden hood or body for engines that have them;
    /// HideCabs later restores each of these.
    /// </summary>
    public void ToggleInsiteCabView(bool inside)
    {
        

        if (StationCamera1 != null)
        {
            StationCamera1.gameObject.SetActive(false);
        }
        HideCabs();
        if (!inside)
        {


            HideCabs();
            if(!Subway)
                CameraMain.gameObject.SetActive(true);
        }
        else
        {
           
            CameraMain.gameObject.SetActive(false);
            // Each engine index maps to its own cab camera. Any part hidden in one of these
            // branches must be restored in HideCabs by the same means.
            if (SelectedEngine == 7)
            {
                CameraTEP70.gameObject.SetActive(true);

            }
            else if (SelectedEngine == 43)
            {
                CameraX72500.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 44)
            {
                CameraX73500.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 30)
            {
                Camera460.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 31)
            {
                Camera484.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 38)
            {
                CameraRegioPanter.gameObject.SetActive(true);
                CabRegioPanter.gameObject.SetActive(true);
                // This hood is hidden through its renderer rather than by deactivation, and
                // HideCabs turns the renderer back on.
                RegioPanterHood.renderer.enabled = false;
            }

            else if (SelectedEngine == 39)
            {
                CameraGG1.gameObject.SetActive(true);
                CabGG1.gameObject.SetActive(true);
                HoodGG1.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 24)
            {
                CameraF9.gameObject.SetActive(true);
                CabF9.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 42)
            {
                CameraF9.gameObject.SetActive(true);
                CabF9UP.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 41)
            {
                CameraSteamJ464.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 14)
            {
                CameraTE7.gameObject.SetActive(true);
                // The TE7 view hides the whole body rather than a hood; HideCabs reactivates
                // TE7Body.
                TE7Body.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 1)
            {
                CameraC36.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 10)
            {
                CameraDash9.gameObject.SetActive(true);
                CabDash9.gameObject.SetActive(true);
                HoodDash9.renderer.enabled = false;
            }
            else if (SelectedEngine == 17)
            {
                CameraHudsonNY.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 6)
            {
                CameraPrussianT18.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 8)
            {
                CameraEP1.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 9)
            {
                CabSD70.gameObject.SetActive(true);
                CameraSD70.gameObject.SetActive(true);
                HoodSD70.gameObject.SetActive(false);
                
                
            }
            else if (SelectedEngine == 15)
            {
                CabGP30.gameObject.SetActive(true);
                CameraGP30.gameObject.SetActive(true);
                // For this engine the exterior part that is hidden is CabGP30Train; HideCabs turns
                // it back on. The SD40 branch below follows the same pattern.
                CabGP30Train.gameObject.SetActive(false);
                
            }
            else if (SelectedEngine == 0)
            {
                CameraGE70.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 16)
            {
                CameraP42.gameObject.SetActive(true);
                CabP42.gameObject.SetActive(true);
                HoodP42.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 13)
            {
                CameraR142.gameObject.SetActive(true);
                CabR142.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 5)
            {
                CameraSD40.gameObject.SetActive(true);
                CabSD40.gameObject.SetActive(true);
                CabSD40Train.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 2)
            {
                CameraSteam444.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 12)
            {
                CameraFlyingScotsman.gameObject.SetActive(true);
                CabFlyingScotsman.gameObject.SetActive(true);
                HoodFlyingScotsman.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 18)
            {
                Camera390.gameObject.SetActive(true);
                Cab390.gameObject.SetActive(true);
                Hood390.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 19)
            {
                Camera1995TubeStock.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 20)
            {
                CameraPathPA5.gameObject.SetActive(true);
                CabPathPA5.gameObject.SetActive(true);
                HoodPathPA5.renderer.enabled = false;
            }
            else if (SelectedEngine == 4)
            {
                CameraTGM3.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 3)
            {
                CameraCHS4.gameObject.SetActive(true);
                CabCHS4.gameObject.SetActive(true);
                CHS4Hood.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 21)
            {
                CameraALCORSC3.gameObject.SetActive(true);
                CabALCORSC3.gameObject.SetActive(true);
                ACLOS3Hood.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 22)
            {
                CameraSD7.gameObject.SetActive(true);
                CabSD7.gameObject.SetActive(true);
                SD7Hood.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 23)
            {
                CameraES44DC.gameObject.SetActive(true);
                CabES44DC.gameObject.SetActive(true);
                HoodES44DC.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 25)
            {
                CameraMalard.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 26)
            {
                CameraALCOC420.gameObject.SetActive(true);
                CabALCOC420.gameObject.SetActive(true);
                HoodALCOC420.gameObject.SetActive(false);
            }
            else if (SelectedEngine == 27)
            {
                CameraTGV.gameObject.SetActive(true);
                CabTGV.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 28)
            {
                CameraChallenger.gameObject.SetActive(true);
                CabChallenger.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 29)
            {
                Camera060.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 45)
            {
                CameraGP38.gameObject.SetActive(true);
                CabGP38.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 11)
            {
                CameraWDP4.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 46)
            {
                CameraMogul.gameObject.SetActive(true);
            }

            else if (SelectedEngine == 47)
            {
                CameraMetrovagonmash.gameObject.SetActive(true);
            }
            else if (SelectedEngine == 48)
            {
                CameraCTA.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Saves the shared statics as ints, dropping fractions (a score of 12.9 is stored as 12), then
    /// loads scene 0.
    /// </summary>
    public void BackToMenu()
    {
        PlayerPrefs.SetInt("Score", (int) Score);
        PlayerPrefs.SetInt("DistanceTraveled", (int)DistanceTraveled);
        PlayerPrefs.SetInt("Crashes", Crashes);

        PlayerPrefs.Save();
        Application.LoadLevel(0);
    }
    
    /// <summary>
    /// Only the player's train reacts. It first resets every cab view, so that only CameraMain or
    /// FrontCamera ends up on.
    /// </summary>
    public void FrontCameraView()
    {
        if (!IsOppositeTrain)
        {
            HideCabs();
            // Passing false resets the cab views and turns CameraMain on outside the Subway scene
            // before the front-camera switch below.
            ToggleInsiteCabView(false);

            if (StationCamera1 != null)
            {
                StationCamera1.gameObject.SetActive(false);
            }
            // In the Subway scene the switch is skipped while FrontCamera is active.
            if (!Subway || !FrontCamera.gameObject.activeInHierarchy)
            {
                if (FrontCamera.gameObject.activeInHierarchy)
                {
                    if (CameraMain != null)
                    {
                        CameraMain.gameObject.SetActive(true);
                    }
                    FrontCamera.gameObject.SetActive(false);
                }
                else
                {
                    if (CameraMain != null)
                    {
                        CameraMain.gameObject.SetActive(false);
                    }
                    FrontCamera.gameObject.SetActive(true);
                }
            }
        }
    }

    
    /// <summary>
    /// Adds to the score and distance at fixed time steps. Inside FixedUpdate, Time.deltaTime
    /// returns the fixed step length.
    /// </summary>
    public void FixedUpdate()
    {
        // Only the player's train adds to the score and distance.
        if (IsOppositeTrain)
            return;
        try
        {
            // 0.000277778 is 1/3600, so each second adds Speed × 6 / 3600: at speed 20 that is
            // about 0.033 per second, or 120 per hour of running. Running in reverse subtracts,
            // because the speed is negative.
            Score += Time.deltaTime * 0.000277778f * SplineCurvy.Speed * 6;
            DistanceTraveled += Time.deltaTime * 0.000277778f * SplineCurvy.Speed * 6;

        }
        catch (System.Exception e)
        {
            // Any exception is logged by its message only, and that step's addition is lost.
            Debug.Log(e.Message);
        }


    }
    /// <summary>
    /// Every frame this rescales the wheel animations to the current speed; the opposite train also
    /// follows the player's engine choice.
    /// </summary>
    public void Update()
    {
                
        AdjustAnimationSpeed();

        if (IsOppositeTrain)
        {
            
            if (OppositeEngine.SelectedEngine != SelectedEngine)
            {
                
                // Stores one below the player's index because ChangeEngines adds one before
                // activating: a player at 10 gives 9, which becomes 10, and a player at 0 gives
                // -1, which becomes 0. The comparison repeats each frame until both indices agree.
                SelectedEngine = OppositeEngine.SelectedEngine - 1;
                
                
                ChangeEngines();
            }
        }


    }
    public void PlayBell()
    {
        // Plays as a one-shot at volume scale 2, over whatever engine clip is on the source,
        // without replacing it.
        audio.PlayOneShot(BellSound, 2);
    }
    /// <summary>
    /// Deactivates every entry of the set that is active in the hierarchy; entries that are already
    /// off are left alone.
    /// </summary>
    public void HideCars(Transform[] CarsHide)
    {
        for (int i = 0, n = CarsHide.Length; i < n; i++)
        {
            if (CarsHide[i].gameObject.activeInHierarchy)
            {
                CarsHide[i].gameObject.SetActive(false);
            }
        }

    }
    /// <summary>
    /// Activates each entry that is not active in the hierarchy. An entry whose parent is inactive
    /// stays hidden even after this.
    /// </summary>
    public void ShowCars(Transform[] CarsShow)
    {
        for (int i = 0, n = CarsShow.Length; i < n; i++)
        {
            if (!CarsShow[i].gameObject.activeInHierarchy)
            {
                CarsShow[i].gameObject.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Advances CarIndex, applies the wrap and scene rules, then hides every car set and shows the
    /// one for the new index.
    /// </summary>
    public void ChangeCars()
    {
        CarIndex++;
        // Set 26 is skipped unless engine 38 is selected, so 25 goes straight to 27.
        if (CarIndex == 26 && SelectedEngine != 38)
        {
            CarIndex++;
            
        }
        // Past 32 the index wraps to 0, and the first wrap in this instance adds one point to
        // Score. ChangeEngines uses 99 to force this wrap: 99 becomes 100, then 0.
        if (CarIndex > 32)
        {
            
            CarIndex = 0;
            if (!CarScoreEarned)
            {
                CarScoreEarned = true;
                Score++;
            }
        }

        // KidsScene allows only sets 24 and 25; any other index becomes 24, so the sets alternate
        // 24, 25, 24. In other scenes 24 and 25 move to 26, and set 26 then shows even without
        // engine 38, because the skip above has already run: 23 goes to 24, then to 26.
        if (Application.loadedLevelName == "KidsScene")
        {
            if (CarIndex > 25 || CarIndex < 24)
            {
                CarIndex = 24;
            }
            
        }
        else
        {
            if (CarIndex == 24 || CarIndex == 25)
            {
                CarIndex = 26;
            }
        }
        // Every set is hidden before one is shown, so only the set chosen below stays visible.
        HideCars(FreightCars);
        HideCars(X72500);
        HideCars(X73500);
        HideCars(RussianCoachesBlue);
        HideCars(RussianCoachesGreen);
        HideCars(RussianCoachesYellow);
        HideCars(RussianCoachesRed);
        HideCars(AmtrakCoaches);
        HideCars(Subways);
        HideCars(TubeStock1973);
        HideCars(PendolinoCoaches);
        HideCars(UnionPacificBoxCars);
        HideCars(CPRailBoxCars);
        HideCars(PathPA5);
        HideCars(FreightCarsBNSF);
        HideCars(AutoRackCars);
        HideCars(TreeRackCars);
        HideCars(OilCars);
        HideCars(FlatCars);
        HideCars(OreCars);
        HideCars(TGVCars);
        HideCars(BoxCarsRed);
        HideCars(WhiteTankCars);
        HideCars(FlatBedTractors);
        HideCars(WagonGreen);
        HideCars(WagonYellow);
        HideCars(ThomasCoaches);
        HideCars(KidsCrane);
        HideCars(RegioPanther);
        HideCars(WagonBlue);
        HideCars(Crane);
        HideCars(Metrovagonmash);
        HideCars(CTA5000);
        if (CarIndex == 0)
        {
            ShowCars(RussianCoachesBlue);
        }
        else if (CarIndex == 1)
        {
            ShowCars(FreightCars);
        }
        else if (CarIndex == 2)
        {
            ShowCars(Subways);
        }
        else if (CarIndex == 3)
        {
            ShowCars(RussianCoachesRed);
        }
        else if (CarIndex == 4)
        {
            ShowCars(RussianCoachesGreen);
        }
        else if (CarIndex == 5)
        {
            ShowCars(AmtrakCoaches);
        }
        else if (CarIndex == 6)
        {
            ShowCars(RussianCoachesYellow);
        }
        else if (CarIndex == 7)
        {
            ShowCars(PendolinoCoaches);
        }

        else if (CarIndex == 8)
        {
            ShowCars(TubeStock1973);
        }
        else if (CarIndex == 9)
        {
            ShowCars(UnionPacificBoxCars);
        }
        else if (CarIndex == 10)
        {
            ShowCars(CPRailBoxCars);
        }
        else if (CarIndex == 11)
        {
            ShowCars(PathPA5);
        }
        else if (CarIndex == 12)
        {
            ShowCars(FreightCarsBNSF);
        }
        else if (CarIndex == 13)
        {
            ShowCars(AutoRackCars);
        }
        else if (CarIndex == 14)
        {
            ShowCars(TreeRackCars);
        }
        else if (CarIndex == 15)
        {
            ShowCars(OilCars);
        }
        else if (CarIndex == 16)
        {
            ShowCars(FlatCars);
        }
        else if (CarIndex == 17)
        {
            ShowCars(OreCars);
        }
        else if (CarIndex == 18)
        {
            ShowCars(TGVCars);
        }
        else if (CarIndex == 19)
        {
            ShowCars(BoxCarsRed);
        }
        else if (CarIndex == 20)
        {
            ShowCars(WhiteTankCars);
        }
        else if (CarIndex == 21)
        {
            ShowCars(FlatBedTractors);
        }
        else if (CarIndex == 22)
        {
            ShowCars(WagonGreen);
        }
        else if (CarIndex == 23)
        {
            ShowCars(WagonYellow);
        }
        else if (CarIndex == 24)
        {
            ShowCars(ThomasCoaches);
        }
        else if (CarIndex == 25)
        {
            ShowCars(KidsCrane);
            
        }
        else if (CarIndex == 26)
        {
            ShowCars(RegioPanther);
            
        }
        else if (CarIndex == 27)
        {
            ShowCars(X72500);
        }
        else if (CarIndex == 28)
        {
            ShowCars(X73500);
        }
        else if (CarIndex == 29)
        {
            ShowCars(WagonBlue);
        }
        else if (CarIndex == 30)
        {
            ShowCars(Crane);
        }
        else if (CarIndex == 31)
        {
            ShowCars(Metrovagonmash);
            
        }
        else if (CarIndex == 32)
        {
            ShowCars(CTA5000);
            
        }
    }

    /// <summary>
    /// Raises the far clip plane of the player's cameras to 600 units. StationCamera1 is optional
    /// and checked for null; every other camera listed must be assigned.
    /// </summary>
    public void IncreaseViewDistance()
    {
        if (!IsOppositeTrain)
        {
            FrontCamera.farClipPlane = 600;
            if (StationCamera1 != null)
            {
                StationCamera1.farClipPlane = 600;
            }
            CameraTEP70.farClipPlane = 600;
            CameraTE7.farClipPlane = 600;
            CameraC36.farClipPlane = 600;
            CameraHudsonNY.farClipPlane = 600;
            CameraEP1.farClipPlane = 600;
            CameraDash9.farClipPlane = 600;
            CameraTEP70.farClipPlane = 600;
            CameraTE7.farClipPlane = 600;
            CameraC36.farClipPlane = 600;
            CameraDash9.farClipPlane = 600;
            CameraHudsonNY.farClipPlane = 600;
            CameraChallenger.farClipPlane = 600;
            CameraEP1.farClipPlane = 600;
            CameraSD70.farClipPlane = 600;
            CameraGP30.farClipPlane = 600;
            CameraGE70.farClipPlane = 600;
            CameraP42.farClipPlane = 600;
            CameraGP38.farClipPlane = 600;
            CameraR142.farClipPlane = 600;
            CameraSD40.farClipPlane = 600;
            CameraSteam444.farClipPlane = 600;
            CameraFlyingScotsman.farClipPlane = 600;
            Camera390.farClipPlane = 600;
            Camera1995TubeStock.farClipPlane = 600;
            CameraPathPA5.farClipPlane = 600;
            CameraTGM3.farClipPlane = 600;
            CameraCHS4.farClipPlane = 600;
            CameraALCORSC3.farClipPlane = 600;
            CameraSD7.farClipPlane = 600;
            Camera060.farClipPlane = 600;
            Camera460.farClipPlane = 600;
            CameraRear.farClipPlane = 600;
            CameraPrussianT18.farClipPlane = 600;
            CameraX72500.farClipPlane = 600;
            CameraX73500.farClipPlane = 600;
            CameraWDP4.farClipPlane = 600;
            Camera484.farClipPlane = 600;
            CameraSteamJ464.farClipPlane = 600;
        }
    }
    

    /// <summary>
    /// Returns the player's train to its exterior state. Every cab and interior camera is turned
    /// off, every hood, body or exterior part hidden by a cab view is restored, CameraMain comes on
    /// outside the Subway scene, and the cab textures and cab leaf objects are deactivated. The
    /// opposite train skips all of this.
    /// </summary>
    public void HideCabs()
    {
        if (!IsOppositeTrain)
        {

            // Only UnityException is caught here; it is logged, and the remaining steps after the
            // failing one are skipped.
            try
            {
                CameraTEP70.gameObject.SetActive(false);
                CameraTE7.gameObject.SetActive(false);
                TE7Body.gameObject.SetActive(true);
                
                CameraC36.gameObject.SetActive(false);
                
                CameraHudsonNY.gameObject.SetActive(false);
                
                CameraEP1.gameObject.SetActive(false);
                
                CameraGE70.gameObject.SetActive(false);
                CameraMalard.gameObject.SetActive(false);

                CameraCoachPoland.gameObject.SetActive(false);

                Camera060.gameObject.SetActive(false);
                
                Camera460.gameObject.SetActive(false);
                CameraSteam444.gameObject.SetActive(false);
                
                CameraPrussianT18.gameObject.SetActive(false);

                CameraRear.gameObject.SetActive(false);

                CameraWagonGreen.gameObject.SetActive(false);
                CameraWagonBlue.gameObject.SetActive(false);
                CameraWagonYellow.gameObject.SetActive(false);
                GroundCamera.gameObject.SetActive(false);
                // FrontCamera and GroundCamera go off as well, so every view switch that calls
                // this starts with CameraMain as the only camera on.
                FrontCamera.gameObject.SetActive(false);

                CameraRegioPanter.gameObject.SetActive(false);

                CameraX72500.gameObject.SetActive(false);
                CameraX73500.gameObject.SetActive(false);
                CameraWDP4.gameObject.SetActive(false);

                Camera484.gameObject.SetActive(false);

                CameraSteamJ464.gameObject.SetActive(false);

                Camera1995TubeStock.gameObject.SetActive(false);

                CabSD70.gameObject.SetActive(false);
                CameraSD70.gameObject.SetActive(false);
                HoodSD70.gameObject.SetActive(true);
                
                CabF9.gameObject.SetActive(false);
                CabF9UP.gameObject.SetActive(false);
                CameraF9.gameObject.SetActive(false);
                
                Cab390.gameObject.SetActive(false);
                Camera390.gameObject.SetActive(false);
                Hood390.gameObject.SetActive(true);
                
                CabPathPA5.gameObject.SetActive(false);
                CameraPathPA5.gameObject.SetActive(false);
                HoodPathPA5.renderer.enabled = true;

                CabP42.gameObject.SetActive(false);
                CameraP42.gameObject.SetActive(false);
                HoodP42.gameObject.SetActive(true);

                CabR142.gameObject.SetActive(false);
                CameraR142.gameObject.SetActive(false);

                CabGP30.gameObject.SetActive(false);
                CameraGP30.gameObject.SetActive(false);
                CabGP30Train.gameObject.SetActive(true);

                CabGP38.gameObject.SetActive(false);
                CameraGP38.gameObject.SetActive(false);

                CabSD40.gameObject.SetActive(false);
                CameraSD40.gameObject.SetActive(false);
                CabSD40Train.gameObject.SetActive(true);

                CabALCORSC3.gameObject.SetActive(false);
                CameraALCORSC3.gameObject.SetActive(false);
                ACLOS3Hood.gameObject.SetActive(true);

                CabSD7.gameObject.SetActive(false);
                CameraSD7.gameObject.SetActive(false);
                SD7Hood.gameObject.SetActive(true);
                
                CameraTGM3.gameObject.SetActive(false);
                CameraTGV.gameObject.SetActive(false);
                CabTGV.gameObject.SetActive(false);

                CameraALCOC420.gameObject.SetActive(false);
                CabALCOC420.gameObject.SetActive(false);
                HoodALCOC420.gameObject.SetActive(true);

                CameraES44DC.gameObject.SetActive(false);
                CabES44DC.gameObject.SetActive(false);
                HoodES44DC.gameObject.SetActive(true);

                CameraRegioPanter.gameObject.SetActive(false);
                CabRegioPanter.gameObject.SetActive(false);
                RegioPanterHood.renderer.enabled = true;

                CameraGG1.gameObject.SetActive(false);
                CabGG1.gameObject.SetActive(false);
                HoodGG1.gameObject.SetActive(true);

                CameraCHS4.gameObject.SetActive(false);
                CabCHS4.gameObject.SetActive(false);
                CHS4Hood.gameObject.SetActive(true);

                CameraChallenger.gameObject.SetActive(false);
                CabChallenger.gameObject.SetActive(false);

                CameraMogul.gameObject.SetActive(false);

                CameraMetrovagonmash.gameObject.SetActive(false);
                CameraWagonMetro.gameObject.SetActive(false);

                CameraCTA.gameObject.SetActive(false);
                CameraWagonCTA.gameObject.SetActive(false);

                CameraFlyingScotsman.gameObject.SetActive(false);
                CabFlyingScotsman.gameObject.SetActive(false);
                HoodFlyingScotsman.gameObject.SetActive(true);
                
                CameraDash9.gameObject.SetActive(false);
                HoodDash9.renderer.enabled = true;
                CabDash9.gameObject.SetActive(false);

                
                if(!Subway)
                    CameraMain.gameObject.SetActive(true);

                // GetComponentsInChildren includes the root's own Transform and, by default,
                // returns only active objects, which is why the root is excluded; CabTextures
                // itself stays active.
                Component[] rendererComponents = CabTextures.GetComponentsInChildren(typeof(Transform));
                
                foreach (Transform component in rendererComponents)
                {
                    if (component != CabTextures.transform)
                    {
                        component.gameObject.SetActive(false);
                    }
                }

                rendererComponents = AllCabs.GetComponentsInChildren(typeof(Transform));

                foreach (Transform component in rendererComponents)
                {
                    // Under AllCabs only leaf objects are deactivated, so the grouping parents
                    // stay active.
                    if (component != AllCabs.transform)
                    {
                        if(component.childCount == 0)
                            component.gameObject.SetActive(false);
                    }
                }
            }
            catch (UnityException e)
            {
                Debug.Log(e);
            }
        }
    }

    /// <summary>
    /// Unloads assets that are no longer referenced and forces a garbage collection. Both calls are
    /// costly, so running this every frame would stall the game.
    /// </summary>
    public void Cleanup()
    {
       
        Resources.UnloadUnusedAssets();

        System.GC.Collect();
    }
    
    
    /// <summary>
    /// Advances SelectedEngine by one, applying the wrap and skip rules, swaps the engine and
    /// tender models, picks a matching car set, clamps the player's speed to the new engine's top
    /// speed, and refreshes the sound and steam. Callers that want a particular engine pass its
    /// index minus one.
    /// </summary>
    public void ChangeEngines()
    {
        // Each engine model from index 0 to 48 is deactivated first, so the array must hold at
        // least 49 entries.
        if(Engines[0].gameObject.activeInHierarchy)
        {
            Engines[0].gameObject.SetActive(false);
        }
        if(Engines[1].gameObject.activeInHierarchy)
        {
            Engines[1].gameObject.SetActive(false);
        }
        if(Engines[2].gameObject.activeInHierarchy)
        {
            Engines[2].gameObject.SetActive(false);
        }
        if(Engines[3].gameObject.activeInHierarchy)
        {
            Engines[3].gameObject.SetActive(false);
        }
        if(Engines[4].gameObject.activeInHierarchy)
        {
            Engines[4].gameObject.SetActive(false);
        }
        if(Engines[5].gameObject.activeInHierarchy)
        {
            Engines[5].gameObject.SetActive(false);
        }
        if(Engines[6].gameObject.activeInHierarchy)
        {
            Engines[6].gameObject.SetActive(false);
        }
        if(Engines[7].gameObject.activeInHierarchy)
        {
            Engines[7].gameObject.SetActive(false);
        }
        if(Engines[8].gameObject.activeInHierarchy)
        {
            Engines[8].gameObject.SetActive(false);
        }
        if(Engines[9].gameObject.activeInHierarchy)
        {
            Engines[9].gameObject.SetActive(false);
        }
        if(Engines[10].gameObject.activeInHierarchy)
        {
            Engines[10].gameObject.SetActive(false);
        }
        if(Engines[11].gameObject.activeInHierarchy)
        {
            Engines[11].gameObject.SetActive(false);
        }
        if(Engines[12].gameObject.activeInHierarchy)
        {
            Engines[12].gameObject.SetActive(false);
        }
        if(Engines[13].gameObject.activeInHierarchy)
        {
            Engines[13].gameObject.SetActive(false);
        }
        if(Engines[14].gameObject.activeInHierarchy)
        {
            Engines[14].gameObject.SetActive(false);
        }
        if(Engines[15].gameObject.activeInHierarchy)
        {
            Engines[15].gameObject.SetActive(false);
        }
        if(Engines[16].gameObject.activeInHierarchy)
        {
            Engines[16].gameObject.SetActive(false);
        }
        if(Engines[17].gameObject.activeInHierarchy)
        {
            Engines[17].gameObject.SetActive(false);
        }
        if(Engines[18].gameObject.activeInHierarchy)
        {
            Engines[18].gameObject.SetActive(false);
        }
        if(Engines[19].gameObject.activeInHierarchy)
        {
            Engines[19].gameObject.SetActive(false);
        }
        if(Engines[20].gameObject.activeInHierarchy)
        {
            Engines[20].gameObject.SetActive(false);
        }
        if(Engines[21].gameObject.activeInHierarchy)
        {
            Engines[21].gameObject.SetActive(false);
        }
        if(Engines[22].gameObject.activeInHierarchy)
        {
            Engines[22].gameObject.SetActive(false);
        }
        if(Engines[23].gameObject.activeInHierarchy)
        {
            Engines[23].gameObject.SetActive(false);
        }
        if(Engines[24].gameObject.activeInHierarchy)
        {
            Engines[24].gameObject.SetActive(false);
        }
        if(Engines[25].gameObject.activeInHierarchy)
        {
            Engines[25].gameObject.SetActive(false);
        }
        if(Engines[26].gameObject.activeInHierarchy)
        {
            Engines[26].gameObject.SetActive(false);
        }
        if(Engines[27].gameObject.activeInHierarchy)
        {
            Engines[27].gameObject.SetActive(false);
        }
        if(Engines[28].gameObject.activeInHierarchy)
        {
            Engines[28].gameObject.SetActive(false);
        }
        if(Engines[29].gameObject.activeInHierarchy)
        {
            Engines[29].gameObject.SetActive(false);
        }
        if(Engines[30].gameObject.activeInHierarchy)
        {
            Engines[30].gameObject.SetActive(false);
        }
        if(Engines[31].gameObject.activeInHierarchy)
        {
            Engines[31].gameObject.SetActive(false);
        }
        if (Engines[32].gameObject.activeInHierarchy)
        {
            Engines[32].gameObject.SetActive(false);
        }
        if (Engines[33].gameObject.activeInHierarchy)
        {
            Engines[33].gameObject.SetActive(false);
        }
        if (Engines[34].gameObject.activeInHierarchy)
        {
            Engines[34].gameObject.SetActive(false);
        }
        if (Engines[35].gameObject.activeInHierarchy)
        {
            Engines[35].gameObject.SetActive(false);
        }
        if (Engines[36].gameObject.activeInHierarchy)
        {
            Engines[36].gameObject.SetActive(false);
        }
        if (Engines[37].gameObject.activeInHierarchy)
        {
            Engines[37].gameObject.SetActive(false);
        }
        if (Engines[38].gameObject.activeInHierarchy)
        {
            Engines[38].gameObject.SetActive(false);
        }
        if (Engines[39].gameObject.activeInHierarchy)
        {
            Engines[39].gameObject.SetActive(false);
        }
        if (Engines[40].gameObject.activeInHierarchy)
        {
            Engines[40].gameObject.SetActive(false);
        }
        if (Engines[41].gameObject.activeInHierarchy)
        {
            Engines[41].gameObject.SetActive(false);
        }
        if (Engines[42].gameObject.activeInHierarchy)
        {
            Engines[42].gameObject.SetActive(false);
        }
        if (Engines[43].gameObject.activeInHierarchy)
        {
            Engines[43].gameObject.SetActive(false);
        }
        if (Engines[44].gameObject.activeInHierarchy)
        {
            Engines[44].gameObject.SetActive(false);
        }
        if (Engines[45].gameObject.activeInHierarchy)
        {
            Engines[45].gameObject.SetActive(false);
        }
        if (Engines[46].gameObject.activeInHierarchy)
        {
            Engines[46].gameObject.SetActive(false);
        }
        if (Engines[47].gameObject.activeInHierarchy)
        {
            Engines[47].gameObject.SetActive(false);
        }
        if (Engines[48].gameObject.activeInHierarchy)
        {
            Engines[48].gameObject.SetActive(false);
        }
        // When Subway is set, HideCabs runs only in the City scene; otherwise any cab camera
        // already on stays on through the swap.
        if (!Subway || Application.loadedLevelName == "City") 
        {
            HideCabs();
        }
        if (!IsOppositeTrain)
        {
            if (StationCamera1 != null)
            {
                StationCamera1.gameObject.SetActive(false);
            }
            FrontCamera.gameObject.SetActive(false);
        }
        
        // Every tender is turned off before the increment, and at most one is turned back on
        // below.
        Tender.gameObject.SetActive(false);
        TenderGreen.gameObject.SetActive(false);
        EmdF9B.gameObject.SetActive(false);
        TenderMalard.gameObject.SetActive(false);
        TenderNYCHudson.gameObject.SetActive(false);
        TenderChallenger.gameObject.SetActive(false);
        TenderBaldwin.gameObject.SetActive(false);
        TenderNorthern.gameObject.SetActive(false);
        
        ToyTenderBlue.gameObject.SetActive(false);
        ToyTenderGreen.gameObject.SetActive(false);
        ToyTenderRed.gameObject.SetActive(false);
        TenderJClass484.gameObject.SetActive(false);
        EmdF9BUP.gameObject.SetActive(false);
        TenderMogul.gameObject.SetActive(false);
        SelectedEngine++;

        // KidsScene stays within engines 32 to 37 and 40: 38 to 40 become 40, and 41 wraps to 32.
        // The test against 40 comes first, so 41 wraps around instead of being pulled back to 40
        // forever.
        if (Application.loadedLevelName == "KidsScene")
        {
            if (SelectedEngine > 40)
            {
                SelectedEngine = 32;
                
            }
            if (SelectedEngine > 37)
            {
                SelectedEngine = 40;
                
            }
        }
        else
        {
            // In other scenes the index wraps to 0 after the last engine, and the first wrap earns
            // one point. Indices 32 to 38 all land on 38, which skips engines 32 to 37, and 40
            // moves on to 41.
            if(SelectedEngine>Engines.Length - 1)
            {
                SelectedEngine = 0;
                if (!EngineScoreEarned)
                {
                    EngineScoreEarned = true;
                    Score++;
                }
            }
            else if (SelectedEngine > 31 && SelectedEngine < 39)
            {
                SelectedEngine = 38;

            }
            else if (SelectedEngine == 40)
            {
                SelectedEngine = 41;
            }
        }
        // Engines that have a tender get exactly one tender model; the others run without one,
        // which changes how CartSpacer places the first car.
        if (SelectedEngine == 2)
        {
            Tender.gameObject.SetActive(true);
            
        }
        else if (SelectedEngine == 30)
        {
            TenderBaldwin.gameObject.SetActive(true);
            

        }
        else if (SelectedEngine == 31)
        {
            TenderNorthern.gameObject.SetActive(true);
            

        }
        else if (SelectedEngine == 33)
        {
            ToyTenderGreen.gameObject.SetActive(true);
            

        }
        else if (SelectedEngine == 34)
        {
            ToyTenderRed.gameObject.SetActive(true);
            

        }
        else if (SelectedEngine == 35)
        {
            ToyTenderBlue.gameObject.SetActive(true);
            

        }
        else if (SelectedEngine == 41)
        {
            TenderJClass484.gameObject.SetActive(true);
            
        }
        else if (SelectedEngine == 42)
        {
            EmdF9BUP.gameObject.SetActive(true);
        }
        else if (SelectedEngine == 12)
        {
            TenderGreen.gameObject.SetActive(true);
            

        }
        else if (SelectedEngine == 24)
        {
            EmdF9B.gameObject.SetActive(true);
            

        }
        else if (SelectedEngine == 25)
        {
            TenderMalard.gameObject.SetActive(true);
            

        }
        else if (SelectedEngine == 17)
        {
            TenderNYCHudson.gameObject.SetActive(true);
            

        }
        else if (SelectedEngine == 28)
        {
            TenderChallenger.gameObject.SetActive(true);
            

        }
        else if (SelectedEngine == 46)
        {
            TenderMogul.gameObject.SetActive(true);
            
        }

        // Engine 13 always starts from CarIndex 1, which ChangeCars turns into set 2. For any
        // other engine, 1 is bumped to 2, so an engine without a preset below shows set 3 rather
        // than the set 2 that engine 13 uses.
        if(SelectedEngine==13)
        {
            CarIndex = 1;

        }else if (CarIndex == 1)
        {
            CarIndex++;
        }
        
        // Each preset is one below the set to show, because ChangeCars increments first: engine 16
        // stores 4 and shows set 5, and engine 38 stores 25 and shows 26. Engines given 99 wrap to
        // set 0, or to 24 in KidsScene, and that wrap also counts for the one-time car point.
        // Engines not listed keep their previous index and move on to the next set.
        if(SelectedEngine==16)
        {
            CarIndex = 4;
            
        }
        else if (SelectedEngine == 6)
        {
            CarIndex = 3;
        }
        else if (SelectedEngine == 38)
        {
            CarIndex = 25;
        }
        else if (SelectedEngine == 30)
        {
            CarIndex = 13;
        }
        else if (SelectedEngine == 31)
        {
            CarIndex = 3;
        }
        else if (SelectedEngine == 11)
        {
            CarIndex = 28;
        }
        else if (SelectedEngine == 32)
        {
            CarIndex = 23;
        }
        else if (SelectedEngine == 33)
        {
            CarIndex = 23;
        }
        else if (SelectedEngine == 34)
        {
            CarIndex = 24;
        }
        else if (SelectedEngine == 35)
        {
            CarIndex = 23;
        }
        else if (SelectedEngine == 36)
        {
            CarIndex = 23;
        }
        else if (SelectedEngine == 37)
        {
            CarIndex = 24;
        }
        else if (SelectedEngine == 15)
        {
            CarIndex = 9;
            
        }
        else if (SelectedEngine == 9)
        {
            CarIndex = 8;
        }
        else if (SelectedEngine == 42)
        {
            CarIndex = 8;
        }
        else if (SelectedEngine == 10)
        {
            CarIndex = 0;
        }
        else if (SelectedEngine == 0)
        {
            CarIndex = 14;
            
        }
        else if (SelectedEngine == 17)
        {
            CarIndex = 21;
            
        }
        else if (SelectedEngine == 41)
        {
            CarIndex = 2;
        }
        else if (SelectedEngine == 14)
        {
            CarIndex = 99;

        }
        else if (SelectedEngine == 4)
        {
            CarIndex = 19;
        }
        else if(SelectedEngine == 2)
        {
            CarIndex = 3;
        }
        else if (SelectedEngine == 1)
        {
            CarIndex = 18;
        }
        else if (SelectedEngine == 3)
        {
            CarIndex = 2;
        }
        else if (SelectedEngine == 7)
        {
            CarIndex = 2;
        }
        else if (SelectedEngine == 5)
        {
            CarIndex = 11;
        }
        else if(SelectedEngine == 12)
        {
            CarIndex = 21;

        }
        else if (SelectedEngine == 18)
        {
            CarIndex = 6;

        }
        else if (SelectedEngine == 19)
        {
            CarIndex = 7;

        }
        else if (SelectedEngine == 20)
        {
            CarIndex = 10;

        }
        else if (SelectedEngine == 21)
        {
            CarIndex = 20;

        }
        else if (SelectedEngine == 22)
        {
            CarIndex = 29;

        }
        else if (SelectedEngine == 23)
        {
            CarIndex = 16;

        }
        else if (SelectedEngine == 24)
        {
            CarIndex = 5;

        }
        else if (SelectedEngine == 25)
        {
            CarIndex = 99;

        }
        else if (SelectedEngine == 26)
        {
            CarIndex = 15;

        }
        else if (SelectedEngine == 27)
        {
            CarIndex = 17;

        }
        else if (SelectedEngine == 28)
        {
            CarIndex = 99;

        }
        else if (SelectedEngine == 29)
        {
            CarIndex = 22;

        }
        else if (SelectedEngine == 39)
        {
            CarIndex = 99;
        }
        else if (SelectedEngine == 43)
        {
            CarIndex = 26;
        }
        else if (SelectedEngine == 44)
        {
            CarIndex = 27;
        }
        else if (SelectedEngine == 45)
        {
            CarIndex = 9;
        }
        else if (SelectedEngine == 46)
        {
            CarIndex = 99;
        }
        else if (SelectedEngine == 47)
        {
            CarIndex = 30;
        }
        else if (SelectedEngine == 48)
        {
            CarIndex = 31;
        }

        // Indexing Engines and TrainInformation with the new value requires both to cover every
        // index the rules above can produce.
        Engines[SelectedEngine].gameObject.SetActive(true);
        // ChangeCars reads the updated SelectedEngine for its set-26 rule.
        ChangeCars();

        // Forces the next PlayEngineSound past its early returns for the subway clips, so the new
        // engine's clip is chosen.
        EngineChanged = true;
        if (!IsOppositeTrain)
        {
            // The player's engine speed is clamped to plus or minus the new top speed: 35 drops to
            // 25 for an engine whose top speed is 25. With RealSpeed off, every top speed is 40.
            if (SplineCurvy.Speed > TrainInformation.TrainInformation[SelectedEngine].CurvyTopSpeed)
            {
                SplineCurvy.Speed = TrainInformation.TrainInformation[SelectedEngine].CurvyTopSpeed;
            }
            else if (SplineCurvy.Speed < TrainInformation.TrainInformation[SelectedEngine].CurvyTopSpeed * -1)
            {
                SplineCurvy.Speed = TrainInformation.TrainInformation[SelectedEngine].CurvyTopSpeed * -1;
            }
        }
        PlayEngineSound();
        RegulateBottomSteam();
        if(SplineCurvy.Speed==0)
        {
            StopTrainAnimations();
        }
        


    }

    /// <summary>
    /// Stops every legacy Animation on the animated objects; playback starts again only through
    /// StartTrainAnimations.
    /// </summary>
    public void StopTrainAnimations()
    {
        foreach (GameObject TrainAnimation in TrainAnimations)
        {
            TrainAnimation.animation.Stop();
        }
    }

    /// <summary>
    /// Plays the default clip of each Animation. PlayEngineSound calls this whenever it sets a clip
    /// for a moving train.
    /// </summary>
    public void StartTrainAnimations()
    {
        foreach (GameObject TrainAnimation in TrainAnimations)
        {
            TrainAnimation.animation.Play();
        }
        
    }

    /// <summary>
    /// Shows the bottom steam only while the speed is between -6 and 6 and the engine is
    /// steam-powered; above that range it is always hidden. The opposite train reads the Steam flag
    /// from the player's TrainInformation, at its own SelectedEngine.
    /// </summary>
    public void RegulateBottomSteam()
    {
        if(SplineCurvy.Speed>6 || SplineCurvy.Speed <-6)
        {
            BottomSteam.gameObject.SetActive(false);
        }
        else
        {
            if (!IsOppositeTrain)
            {
                if (TrainInformation.TrainInformation[SelectedEngine].Steam)
                {
                    BottomSteam.gameObject.SetActive(true);
                }
                else
                {
                    BottomSteam.gameObject.SetActive(false);
                }
            }
            else
            {
                if (OppositeEngine.TrainInformation.TrainInformation[SelectedEngine].Steam)
                {
                    BottomSteam.gameObject.SetActive(true);
                }
                else
                {
                    BottomSteam.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Chooses the engine clip from the speed and the engine type, and restarts the source only
    /// when the clip changes, so repeated calls within one band don't restart playback. At zero
    /// speed it plays an idle clip and stops the trundle source and the animations. When moving, it
    /// picks a band as a fraction of CurvyTopSpeed.
    /// </summary>
    public void PlayEngineSound()
    {
        // Shortcut for moving trains with no engine change: if the subway clip matching the band,
        // below 9 or from 9 up, is already set, nothing more is done.
        if ((SplineCurvy.Speed > 2 || SplineCurvy.Speed < -2) && !EngineChanged)
        {
            if (SplineCurvy.Speed < 9 && SplineCurvy.Speed > -9 && audio.clip == SubwayMedium)
            {
                return;
            }

            if ((SplineCurvy.Speed >= 9 || SplineCurvy.Speed <= -9) && audio.clip == SubwayFast)
            {
                return;
            }
        }
        
        
        EngineChanged = false;
        if(SplineCurvy.Speed==0)
        {
            // At zero speed the idle clip is assigned and restarted on every call. An engine with
            // none of the three flags keeps its current clip.
            TrainTrundleSound.Stop();
            if (!IsOppositeTrain)
            {
                if (TrainInformation.TrainInformation[SelectedEngine].Steam)
                {
                    audio.volume = 0.8f;
                    audio.clip = SteamIdleSound;
                    audio.Play();
                }
                else if (TrainInformation.TrainInformation[SelectedEngine].Electric)
                {
                    audio.volume = 0.8f;
                    audio.clip = SubwayIdle;
                    audio.Play();
                }
                else if (TrainInformation.TrainInformation[SelectedEngine].Diesel)
                {
                    audio.volume = 0.3f;
                    audio.clip = EMD1;
                    audio.Play();
                }
            }
            else
            {
                if (OppositeEngine.TrainInformation.TrainInformation[SelectedEngine].Steam)
                {
                    audio.volume = 0.8f;
                    audio.clip = SteamIdleSound;
                    audio.Play();
                }
                else if (OppositeEngine.TrainInformation.TrainInformation[SelectedEngine].Electric)
                {
                    audio.volume = 0.8f;
                    audio.clip = SubwayIdle;
                    audio.Play();
                }
                else if (OppositeEngine.TrainInformation.TrainInformation[SelectedEngine].Diesel)
                {
                    audio.volume = 0.3f;
                    audio.clip = EMD1;
                    audio.Play();
                }
            }

            StopTrainAnimations();

        }
        else
        {
            EngineInfo TEngineInfo;
            // When TrainInformation is null, the player's data is read through OppositeEngine
            // instead.
            if (TrainInformation != null)
            {
                TEngineInfo = TrainInformation.TrainInformation[SelectedEngine];   
            }else{
                TEngineInfo = OppositeEngine.TrainInformation.TrainInformation[SelectedEngine];
            }
            if(TEngineInfo.Steam)
            {
                // Steam bands end at 33, 54 and 75 percent of the top speed. With a top speed of
                // 40 they split at 13.2, 21.6 and 30, so speed 25 picks SteamFast at volume 0.3.
                float TMaxSpeed =  TEngineInfo.CurvyTopSpeed * .33f;
                float TMaxSpeed2 = TEngineInfo.CurvyTopSpeed * .54f;
                float TMaxSpeed3 = TEngineInfo.CurvyTopSpeed * .75f;
                if (SplineCurvy.Speed < TMaxSpeed && SplineCurvy.Speed > -TMaxSpeed)
                {
                    // Returning when the clip is unchanged avoids restarting it, and it also skips
                    // StartTrainAnimations at the end.
                    if (audio.clip == SteamLow)
                    {
                        return;
                    }
                    audio.volume = 0.2f;
                    audio.clip = SteamLow;
                    audio.Play();
                        
                }
                else if (SplineCurvy.Speed < TMaxSpeed2 && SplineCurvy.Speed > -TMaxSpeed2)
                {

                    if (audio.clip == SteamMedium)
                    {
                        return;
                    }
                    audio.volume = 0.25f;
                    audio.clip = SteamMedium;
                    audio.Play();
                }
                else if (SplineCurvy.Speed < TMaxSpeed3 && SplineCurvy.Speed > -TMaxSpeed3)
                {
                        
                       if (audio.clip == SteamFast)
                    {
                        return;
                    }
                    audio.volume = 0.3f;
                    audio.clip = SteamFast;
                    audio.Play();

                }
                else
                {
                    if (audio.clip == SteamVeryFast)
                    {
                        return;
                    }
                    audio.volume = 0.35f;
                    audio.clip = SteamVeryFast;
                    audio.Play();
                }
            }
            else if (TEngineInfo.Electric)
            {
                // Electric engines have two bands, split at 27 percent of the top speed, which is
                // 10.8 for a top speed of 40. The volume is set to 0.1 before the early returns,
                // so it applies even when the clip stays the same.
                float TMaxSpeed =  TEngineInfo.CurvyTopSpeed * .27f;
                if (TrainTrundleSound != null && !TrainTrundleSound.isPlaying)
                {
                    TrainTrundleSound.Play();
                }
                audio.volume = 0.1f;
                if (SplineCurvy.Speed < TMaxSpeed && SplineCurvy.Speed > -TMaxSpeed)
                {
                    if (audio.clip == SubwayMedium)
                    {
                        return;
                    }
                    audio.clip = SubwayMedium;
                    audio.Play();
                    
                        
                }
                else
                {
                    if (audio.clip == SubwayFast)
                    {
                        return;
                    }
                    audio.clip = SubwayFast;
                    audio.Play();
                }
            }
            else
            {
                // Any engine that is neither steam nor electric is treated as diesel, with bands
                // ending at 21, 42, 63 and 84 percent of the top speed. For a top speed of 40,
                // speeds 8.4, 16.8, 25.2 and 33.6 separate clips EMD2 to EMD6, each band louder
                // than the last.
                float TMaxSpeed = TEngineInfo.CurvyTopSpeed * .21f;
                float TMaxSpeed2 =   TEngineInfo.CurvyTopSpeed * .42f;
                float TMaxSpeed3 = TEngineInfo.CurvyTopSpeed * .63f;
                float TMaxSpeed4 = TEngineInfo.CurvyTopSpeed * .84f;
                if (TrainTrundleSound != null && !TrainTrundleSound.isPlaying)
                {
                    TrainTrundleSound.Play();
                }
                if (SplineCurvy.Speed < TMaxSpeed && SplineCurvy.Speed > -TMaxSpeed)
                {
                    if (audio.clip == EMD2)
                    {
                        return;
                    }
                    audio.volume = 0.4f;
                    audio.clip = EMD2;
                    audio.Play();
                        
                }else if (SplineCurvy.Speed < TMaxSpeed2 && SplineCurvy.Speed > -TMaxSpeed2)
                {
                    if (audio.clip == EMD3)
                    {
                        return;
                    }
                    audio.volume = 0.5f;
                    audio.clip = EMD3;
                    audio.Play();
                }else if (SplineCurvy.Speed < TMaxSpeed3 && SplineCurvy.Speed > -TMaxSpeed3)
                {
                    if (audio.clip == EMD4)
                    {
                        return;
                    }
                    audio.volume = 0.6f;
                    audio.clip = EMD4;
                    audio.Play();
                }else if (SplineCurvy.Speed < TMaxSpeed4 && SplineCurvy.Speed > -TMaxSpeed4)
                {
                    if (audio.clip == EMD5)
                    {
                        return;
                    }
                    audio.volume = 0.7f;
                    audio.clip = EMD5;
                    audio.Play();
                }
                else
                {
                    if (audio.clip == EMD6)
                    {
                        return;
                    }
                    audio.volume = 0.9f;
                    audio.clip = EMD6;
                    audio.Play();
                }
            
            }

            // Reached only when a new clip was started; an unchanged clip returns earlier.
            StartTrainAnimations();
        }
        
    }

    /// <summary>
    /// Plays the steam horn for steam engines and the standard horn otherwise, as a one-shot over
    /// the engine clip. It reads this instance's own TrainInformation, so that reference must be
    /// set.
    /// </summary>
    public void PlayHorn()
    {
        if (TrainInformation.TrainInformation[SelectedEngine].Steam)
        {
            audio.PlayOneShot(SteamHornSound, 3);

        }
        else
        {
            audio.PlayOneShot(HornSound, 2);

        }
    }
}
