/*
 * Moves a chicken along the x axis through legs built from the game controller's waypoints,
 * leaving input or bot logic to subclasses through OnControl. Each frame, Update steps the chicken
 * by Speed in its Direction and snaps it back if it backs past the start of the current leg. On
 * passing the leg's end it snaps to that end, advances the path and calls OnReachWP, which halts
 * the chicken, counts the waypoint, flips the camera side and checks level progress. Start builds
 * the real path before Reset places the chicken. A car hit either spends a phoenix second life, is
 * ignored in god mode, or plays death effects and calls OnCarCollision.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ChickenRoad;
using ChickenRoad.Const;
using ChickenRoad.Utils;
using TMPro;
using UnityEngine;
using Random = System.Random;

public abstract class ChickenMover : MonoBehaviour
{
    public CameraController _cameraController;
    RoadCrossedAnimator _roadMsg;
    public ParticleSystem SkinFX;
    public Direction Direction;
    public float Speed;
    public bool StopMe;
    public bool isPlayer;

    Vector3 _defaultPosition;

    /// <summary>
    /// Default path only; Start replaces it with legs from the controller's waypoints.
    /// </summary>
    CycledArray<PathData> _path = new CycledArray<PathData>(new[] {
        new PathData() { dir = Direction.Positive, posFrom = -11.4f, posTo = 0, rotateCam = false },
        new PathData() { dir = Direction.Positive, posFrom = 0, posTo = 11.4f, rotateCam = true },
        new PathData() { dir = Direction.Negative, posFrom = 11.4f, posTo = 0, rotateCam = false },
        new PathData() { dir = Direction.Negative, posFrom = 0, posTo = -11.4f, rotateCam = true },
    });

    private readonly int SpeedId = Animator.StringToHash("Speed");
    private readonly int MovingId = Animator.StringToHash("Moving");
    private readonly int DeathId = Animator.StringToHash("Death");
    private readonly int DeathId2 = Animator.StringToHash("Death2");

    public abstract void OnInit();
    public abstract void OnControl();



    int _camRotated;
    GameObject _playerAvatar;
    int _wayPointsPassed;
    AudioSource _deathsound;
    ParticleSystem _feathers;
    TextMeshPro _nameText;
    Animator _animator;
    bool _alive;
    /// <summary>
    /// Setting it also sets the animator death flag to the opposite value (Death for the player,
    /// Death2 otherwise). It enables or disables every BoxCollider on this object and its children,
    /// so a dead chicken stops colliding.
    /// </summary>
    public bool Alive
    {
        get
        {
            return _alive;
        }
        set
        {
            _alive = value;

            if (_animator != null)
            {
                if (isPlayer)
                {
                    _animator.SetBool(DeathId, !value);
                }
                else
                {
                    _animator.SetBool(DeathId2, !value);
                }
            }

           foreach (var c in gameObject.GetComponentsInChildren<BoxCollider>())
           {
               c.enabled = value;
           }

        }
    }

    public float Score
    {
        get
        {
            return _wayPointsPassed;
        }
    }

    /// <summary>
    /// Waypoints passed plus the fraction of the current leg covered, e.g. 3 waypoints and halfway
    /// along gives 3.5.
    /// </summary>
    public float Standing
    {
        get
        {
            return _wayPointsPassed + PathPosition;
        }
    }

    public string Name
    {
        get
        {
            return _nameText.text;
        }
        set
        {
            // The label is looked up lazily because Name can be set before Start caches it.
            if (_nameText == null)
            {
                _nameText = GetComponentInChildren<TextMeshPro>();
            }

            if (_nameText != null)
            {
                _nameText.text = value;
                // An empty name hides the label. Each set also picks a random light colour, with
                // every channel between 0.5 and 1.
                _nameText.enabled = value != "";
                _nameText.color = new Color(UnityEngine.Random.Range(0.5f, 1), UnityEngine.Random.Range(0.5f, 1), UnityEngine.Random.Range(0.5f, 1));
            }

        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Must run before Reset, which places the chicken at the first real leg's start.
        FillWaypoints();
        _roadMsg = GameObject.Find("RoadCrossedMsg").GetComponent<RoadCrossedAnimator>();

        if (isPlayer)
        {
            // Only the player gets the explosion effect, which is lowered to y -0.35.
            GameObject skinFX = Instantiate(Resources.Load("FX/Prefabs/FX_Explosion"), transform) as GameObject;
            skinFX.transform.position = new Vector3(skinFX.transform.position.x, -0.35f, skinFX.transform.position.z);
            SkinFX = skinFX.GetComponent<ParticleSystem>();
        }
        _nameText = GetComponentInChildren<TextMeshPro>();
        _deathsound = GetComponentInChildren<AudioSource>();
        _feathers = GetComponentInChildren<ParticleSystem>();

        _defaultPosition = transform.position;


        Reset();
    }

    // Update is called once per frame
    void Update()
    {
        if (Settings.Instance.eMatchmakingActive)
            return;

        if (StopMe)
            return;

        if (_nameText != null)
        {
            // The label turns toward the camera before the pause and death checks, so it keeps
            // facing the camera while the chicken is stopped.
            _nameText.transform.rotation = GameController.Instance.Camera.transform.rotation;
        }

        if (GameController.Instance.Pause || !Alive)
            return;

        // OnReachWP turns the chicken to yaw 90 or 270, so transform.forward lies along +x or -x.
        // The integer value of Direction scales the step.
        transform.position += transform.forward * (int)Direction * Speed * Time.deltaTime;

        // Backing behind the leg's start clamps the chicken there, which is what lets IsBeginWP
        // compare positions exactly.
        if ((transform.position.x < _path.current.posFrom && _path.current.posFrom < _path.current.posTo) || (transform.position.x > _path.current.posFrom && _path.current.posFrom > _path.current.posTo))
        {
            //fix position
            transform.position = new Vector3(_path.current.posFrom, transform.position.y, transform.position.z);
        }

        // Overshooting the end, e.g. reaching x 11.6 on a leg from 0 to 11.4, snaps x to 11.4 and
        // enters the next leg. done is true when the path index wraps to 0.
        if ((transform.position.x > _path.current.posTo && _path.current.posFrom < _path.current.posTo) || (transform.position.x < _path.current.posTo && _path.current.posFrom > _path.current.posTo))
        {
            transform.position = new Vector3(_path.current.posTo, transform.position.y, transform.position.z);
            _path.next();
            OnReachWP(_path.Index == 0);
        }

        // Control runs after this frame's move, so a new Direction takes effect on the next frame.
        OnControl();

        if (_animator != null)
        {
            _animator.SetFloat(SpeedId, Speed * ((Direction == Direction.Positive) ? 1 : -1));
            _animator.SetBool(MovingId, Direction != Direction.Zero);
        }
    }

    protected void MoveForward()
    {
        Direction = Direction.Positive;
    }

    protected void MoveBack()
    {
        Direction = Direction.Negative;
    }

    protected void Stop()
    {
        Direction = Direction.Zero;
    }

    /// <summary>
    /// Each pair of neighbouring waypoints becomes one Positive leg, e.g. four points give three
    /// legs. Only the first leg leaves the camera unrotated. The controller must supply at least
    /// two points for waypoints[0] to exist.
    /// </summary>
    private void FillWaypoints()
    {
        var waypoints = new List<PathData>();

        for (int i = 0; i < GameController.Instance.WaypointsArray.Count - 1; i++)
        {
            waypoints.Add(new PathData() { dir = Direction.Positive, posFrom = GameController.Instance.WaypointsArray[i].x, posTo = GameController.Instance.WaypointsArray[i + 1].x, rotateCam = true });
        }
        waypoints[0].rotateCam = false;
        _path = new CycledArray<PathData>(waypoints.ToArray());
    }

  
    private void OnReachWP(bool done = false)
    {       
        // This is the leg just entered, so the chicken faces that leg and waits for new input.
        transform.rotation = Quaternion.Euler(0, _path.current.AvatarEngle, 0);
        Direction = Direction.Zero;

        if (_path.current.rotateCam)
        {
            // Toggles between 0 and 1; LateUpdate and the car-hit mirroring read it.
            _camRotated = 1 - _camRotated;
        }

        if (_cameraController && _path.current.rotateCam)
        {
            _cameraController.Rotate();
        }

        _wayPointsPassed++;

        if (done)
        {
            // On the final leg the chicken stops for good; non-player chickens also slide 0.2
            // further along x over half a second.
            StopMe = true;
            Speed = 0;
            if (!isPlayer)
            {
                LeanTween.moveX(gameObject, transform.position.x + .2f, 0.5f);
            }
        }

        if (GameController.Instance.CurrentLevelGoal <= GameController.Instance.GetPlayerRoadsCrossed())
        {
            GameController.Instance.OnNextLevel();
        }

        if (isPlayer && GameController.Instance.GetPlayerRoadsCrossed() > 0)
        {
            _roadMsg.Play();
        }
    }

    /// <summary>
    /// After zeroing the counter, Reset calls OnReachWP, so Score reads 1 and the level-goal check
    /// runs once more. Restoring scale undoes the mirrored death pose and the phoenix shrink.
    /// </summary>
    public void Reset()
    {
        _path.Reset();
        transform.position = new Vector3(_path.current.posFrom, transform.position.y, transform.position.z);
        _wayPointsPassed = 0;
        _camRotated = 0;
        transform.localScale = new Vector3(1, 1, 1);
        OnReachWP();
        if (_cameraController)
        {
            _cameraController.Reset();
        }
        Alive = true;
        Direction = Direction.Zero;

        if (_animator != null)
        {
            _animator.SetFloat(SpeedId, Speed * ((Direction == Direction.Positive) ? 1 : -1));
            _animator.SetBool(MovingId, Direction != Direction.Zero);
        }
    }

    internal class PathData
    {
        public Direction dir;
        public float posFrom;
        public float posTo;
        public bool rotateCam;

        public float AvatarEngle
        {
            get
            {
                return dir == Direction.Negative ? 270 : 90;
            }
        }
    }

    void LateUpdate()
    {
        // if only auto run has been checked then move forward
        if (Settings.Instance.AutoRun && isPlayer)
        {
            // Auto run also turns on god mode, so car hits are ignored while the player is driven
            // forward.
            Settings.Instance.GodMode = true;
            MoveForward();
        }

        if (!Alive && !isPlayer)
        {
            _animator.SetBool(DeathId2, true);
        }

        if (isPlayer && _camRotated == 0)
        {
            // The avatar's yaw is offset from 90 by PlayerAvatarRotation, in opposite directions
            // per camera side, e.g. 20 gives 70 or 110. This needs CreateAvatar to have set
            // _playerAvatar.
            _playerAvatar.transform.rotation = Quaternion.Euler(0, 90 - Settings.Instance.PlayerAvatarRotation, 0);
        }
        if (isPlayer && _camRotated == 1)
        {
            _playerAvatar.transform.rotation = Quaternion.Euler(0, 90 + Settings.Instance.PlayerAvatarRotation, 0);
        }
    }

    protected bool IsBeginWP()
    {
        // Exact float equality; it is reliable because Update snaps the position to posFrom
        // whenever the chicken backs past it or reaches the leg from the one before.
        return _path.current.posFrom == transform.position.x;
    }

    /// <summary>
    /// Stores obj as the current skin, parents a new instance under AvatarsGO and takes its
    /// Animator. The avatar's own BoxCollider is disabled. The first BoxCollider found on this
    /// object or its children is replaced by a new one on this object with the same center and
    /// size.
    /// </summary>
    public void CreateAvatar(GameObject obj, bool isplayer)
    {
        Settings.Instance.bCurrentSkin = obj;
        var instance = Instantiate(obj, transform, false);
        instance.transform.parent = getChildGameObject(gameObject,"AvatarsGO").transform;
        _playerAvatar = instance;
        _animator = instance.GetComponent<Animator>();

        var normalCollider = GetComponentInChildren<BoxCollider>();

        if(instance.GetComponent<BoxCollider>() != null)
        {
            instance.GetComponent<BoxCollider>().enabled = false;
        }

        var newCollider = gameObject.AddComponent<BoxCollider>();
        newCollider.center = normalCollider.center;
        newCollider.size = normalCollider.size;


        // Destroy takes effect at the end of the frame, so both colliders exist until then.
        Destroy(normalCollider);

        if (Settings.Instance.PlayerCollisionDisplay)
        {
            var playercollisioncube = GameObject.Find("debug_Cube");
            playercollisioncube.transform.localPosition = newCollider.center;
            playercollisioncube.transform.localScale = newCollider.bounds.size;
        }
        ///remove all childs other then this
        if (getChildGameObject(gameObject, "AvatarsGO").transform.childCount > 1)
        {
            // The newest avatar is the last child. Because Destroy is deferred, childCount stays
            // fixed while the loop removes every earlier child.
            for (int i = 0; i < getChildGameObject(gameObject, "AvatarsGO").transform.childCount - 1; i++)
            {
                Destroy(getChildGameObject(gameObject, "AvatarsGO").transform.GetChild(i).gameObject);
            }
        }
    }

    internal PathData CurrPath
    {
        get
        {
            return _path.current;
        }
    }

    internal float PathPosition
    {
        get
        {
            // Fraction of the current leg covered, e.g. x 5.7 on a leg from 0 to 11.4 gives 0.5.
            return Math.Abs(transform.position.x - _path.current.posFrom) / Math.Abs(_path.current.posTo - _path.current.posFrom);
        }
    }
    public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        // Searches only active objects, including fromGameObject itself, and returns the first
        // name match or null.
        var ts = fromGameObject.transform.GetComponentsInChildren<Transform>(false);

        foreach (Transform t in ts)
        {

            if (t.gameObject.name == withName)
                return t.gameObject;
        }
        return null;
    }

    public Action OnCarCollision { get; set; }
    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.CompareTag("Car"))
        {
            // The player's first car hit with phoenix active spends the second life instead of
            // dying. bSecondLife stays set, so later hits take the normal path.
            if (isPlayer && Settings.Instance.bPhoenixActive && !Settings.Instance.bSecondLife)
            {
                Settings.Instance.bSecondLife = true;
                PhoenixApply();
            }
            else
            {
                if (Settings.Instance.GodMode)
                    return;

                // On the second camera side the chicken is mirrored on x before the death effects
                // play.
                if (_camRotated == 1)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }

                if (!_deathsound.isPlaying)
                {
                    _deathsound.Play();
                }
                _feathers.Play();
                // Must be assigned before any car hit; this method does not change Alive.
                OnCarCollision();
            }
        }
    }

    void PhoenixApply()
    {
        // A zero boost makes the player's OnControl compute zero speed, freezing the chicken while
        // it is shrunk to a tenth and the egg is shown.
        Settings.Instance.PlayerSpeedBoost = 0;
        transform.localScale = new Vector3(.1f, .1f, .1f);
        GameObject.Find("PhoenixEgg").transform.localScale = new Vector3(20f, 20f, 20f);
        GameObject.Find("HatchTime_txt").AddComponent<CountDownTimer>();
        BoostersUI.Instance.OnPhoenixDeactivated();
        StartCoroutine(PhoenixRelease());
    }

    IEnumerator PhoenixRelease()
    {
        // A real-time wait, so the hatch delay ignores Time.timeScale; afterwards the phoenix is
        // switched off.
        yield return new WaitForSecondsRealtime(Settings.Instance.PhoenixHatchTime);
        transform.localScale = new Vector3(1f, 1f, 1f);
        GameObject.Find("PhoenixEgg").transform.localScale = new Vector3(0f, 0f, 0f);
        Settings.Instance.PlayerSpeedBoost = 1;
        Settings.Instance.bPhoenixActive = false;
    }
}
