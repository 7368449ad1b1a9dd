/*
 * Keeps a pool of ten clones of the source ball and feeds them into play one at a time.
 * PrepareToGame, raised by BallControl's Start, builds the pool with every clone parked and
 * hidden, and it must run before BeginFrame, ShowFirstBall or FixedUpdate index the pool. While
 * playing, FixedUpdate activates the next hidden ball whenever none is in the spawn area. The
 * Add*Ball events queue special configs that later balls take in order; EndFrame hides and resets
 * every ball and empties the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BallConfig {
    public BallType type;
    public float value;

    public BallConfig() { }
    public BallConfig(BallType _type, float _val) {
        type = _type;
        value = _val;
    }

    /// <summary>
    /// Two configs are equal when type and value both match, which lets AddBall's Queue.Contains
    /// spot a duplicate; hashing by type alone keeps equal configs hashing equal.
    /// </summary>
    public override bool Equals(object obj) {
        BallConfig other = obj as BallConfig;
        return other != null && other.type == type && other.value == value;
    }

    public override int GetHashCode() {
        return type.GetHashCode();
    }

    /// <summary>
    /// Each read returns a fresh instance, so changing one ball's config never touches another's.
    /// </summary>
    public static BallConfig Default {
        get { return new BallConfig(BallType.Simple, 0); }
    }
}

public class BallManager : MonoBehaviour {
	public GameObject ballSource;
    public Material fireBallMaterial;
    public Material freezeTimeBallMaterial;
    public Material sourceMaterial;
    public Material freezHoopBallMaterial;
    public Material smallBallMaterial;
    public Material freezHoopAndTimeBallMaterial;
	public Collider magnetic;
    
	/// <summary>
	/// Spawn area; it stays a zero-size box at the origin when no InstancePlace object is found.
	/// </summary>
	private Bounds instanceBounds;
    private GameObject currentBall;

	private Vector3 beginPosition;
    
    private Queue queueBC = new Queue();

	private bool playing;

	private GameObject[] ballsInGame;
    private int ballCount;
    private Dictionary<BallType, int> acessBallFromLevel;

    public static BallManager handler;
	
	// Use this for initialization
	void Awake () {
        handler = this;

        CEvent.Registry(this, "PrepareToGame", "DeactivateBall", "BeginFrame", "EndFrame", "ShowFirstBall", "AddFreezBall", "AddFireBall", "AddFreezHoopBall", "AddFreezHoopAndTimeBall");
		instanceBounds = new Bounds();
        ballCount = 10;

        // GetAcces reads this table directly, so every BallType has an entry here.
        acessBallFromLevel = new Dictionary<BallType, int>();
        // Thresholds are exclusive: GetAcces uses >, so a threshold of 3 needs player level 4 or
        // higher, and Simple needs level 1.
        acessBallFromLevel.Add(BallType.Simple, 0);
        acessBallFromLevel.Add(BallType.FreezHoop, 3);
        acessBallFromLevel.Add(BallType.FreezTime, 3);
        acessBallFromLevel.Add(BallType.SpeedyTime, 3);
        acessBallFromLevel.Add(BallType.FreezHoopAndTime, 3);
	}

    private void PrepareToGame() {
        if (ballSource == null) 
        {
            Debug.LogError("Can't find the ball!");
            enabled = false;
            return;
        }

        GameObject instancePlaceObj = GameObject.FindGameObjectWithTag("InstancePlace");
        if (instancePlaceObj != null)
        {
            Collider col = instancePlaceObj.collider;
            instanceBounds = col.bounds;
        }

        if (ballSource.renderer != null)
            ballSource.renderer.material = sourceMaterial;

        CreateBalls();
    }

    public void BeginFrame() {
        playing = true;
        // Activates ball 0 whatever state it is in.
        ActivateBall(ballsInGame[0]);
    }

    public void EndFrame() {
        playing = false;
        for (int i = 0; i < ballCount; i++)
        {
            GameObject instance = ballsInGame[i];
            if (instance != null) {
                // Only visible balls need parking, but every ball is reset so its config returns
                // to default and its material to sourceMaterial.
                if (instance.renderer.enabled)
                    DeactivateBall(instance);
                ResetBall(instance);
            }
        }
        queueBC.Clear(); 
    }

	private void ShowFirstBall(){
		ActivateBall(ballsInGame[0]);
	}

	private void CreateBalls() {
        ballsInGame = new GameObject[ballCount];
        for (int i = 0; i < ballCount; i++)
        {
            GameObject newBallInstance = Instantiate(ballSource, new Vector3(0, -100.0f, .0f), Quaternion.identity) as GameObject;
            BallInfo bi = newBallInstance.AddComponent(typeof(BallInfo)) as BallInfo;
            if (bi != null) {
                bi.isClean = true;
            }
		
			// Hands each clone's collider to AddToIgnoryColliders, which stops it colliding with
			// that component's collider list.
			CEvent.Event("AddToIgnory", newBallInstance.collider);
            DeactivateBall(newBallInstance);

            ballsInGame[i] = newBallInstance;
        }
    }

	private void FixedUpdate() {
		if (!playing)
			return;

		// A new ball is needed only when no pooled ball sits inside the spawn bounds, that is,
		// once the last one has left.
		bool toCreate = true;
		for (int i = 0; i < ballCount; i++) {
			GameObject instance = ballsInGame[i];
			if(instanceBounds.Contains(instance.transform.position)){
				toCreate = false;
				break;
			}
		}

		if (!toCreate)
			return;

		// Picks the first hidden ball in array order; with all ten visible, nothing spawns this
		// step.
		for (int i = 0; i < ballCount; i++) {
			GameObject instance = ballsInGame[i];
			if (!instance.renderer.enabled) {
                ActivateBall(instance);
                break;
			}
		}
	}

	private void ActivateBall(GameObject ball) {
		if (ball.Equals(null))
			return;

		ball.transform.position = new Vector3(0, -0.28f, -6.80f);
		ball.renderer.enabled = true;
		ball.collider.isTrigger = false;
		// Clears leftover motion, then adds a random spin of at most 1 radian per second.
		ball.rigidbody.velocity = Vector3.zero;
        ball.rigidbody.AddTorque(Random.insideUnitSphere, ForceMode.VelocityChange);

		// Turns collisions between the ball and the magnetic collider back on while that object is
		// active.
		if(magnetic.gameObject.activeSelf)
			Physics.IgnoreCollision(magnetic, ball.collider, false);

		BallInfo bi = ball.GetComponent(typeof(BallInfo)) as BallInfo;

        if (bi != null) {
            bi.isClean = true;
			bi.isClogget = false;
            // Each queued config is consumed by exactly one ball; with the queue empty, the ball
            // is plain.
            if (queueBC.Count <= 0) {
                bi.config = BallConfig.Default;
            }
            else {
                bi.config = queueBC.Dequeue() as BallConfig;
            }
            SetBallEfect(ball, bi);
        }
	}

    /// <summary>
    /// Only FreezTime and FreezHoop raise a notification. SpeedyTime and FreezHoopAndTime only
    /// change material, and any other type gets the source material.
    /// </summary>
    void SetBallEfect(GameObject ball, BallInfo bInfo) {
        if (ball.renderer == null)
            return;

        if (bInfo.config.type == BallType.FreezTime) {
            ball.renderer.material = freezeTimeBallMaterial;
            CEvent.Event("DisplayBallNotification", BallType.FreezTime);
        }
        else if (bInfo.config.type == BallType.SpeedyTime) {
            ball.renderer.material = fireBallMaterial;
        }
        else if (bInfo.config.type == BallType.FreezHoop) {
            CEvent.Event("DisplayBallNotification", BallType.FreezHoop);
			ball.renderer.material = freezHoopBallMaterial;
        }
        else if (bInfo.config.type == BallType.FreezHoopAndTime) {
            ball.renderer.material = freezHoopAndTimeBallMaterial;
        }
        else
            ball.renderer.material = sourceMaterial;
    }

    private void ShowBall(GameObject ball) {
        if (ball == null)
            return;

        ball.transform.position = new Vector3(0, -0.28f, -6.80f);
        ball.renderer.enabled = true;
    }

	/// <summary>
	/// Parks a ball out of play: no gravity, stopped and asleep, a trigger so nothing bounces off
	/// it, moved 100 units down and hidden. FixedUpdate treats a hidden renderer as free for reuse.
	/// </summary>
	private void DeactivateBall(GameObject ball) {
		if (ball.Equals(null))
			return;

		ball.rigidbody.useGravity = false;
		ball.rigidbody.velocity = Vector3.zero;
		ball.rigidbody.Sleep();
		ball.collider.isTrigger = true;
		ball.transform.position = new Vector3(0, -100.0f, 0);
		ball.renderer.enabled = false;
	}

    /// <summary>
    /// The default config is Simple, so SetBallEfect falls to its last branch and restores
    /// sourceMaterial.
    /// </summary>
    private void ResetBall(GameObject ball) {
        BallInfo bi = ball.GetComponent<BallInfo>();
        if (bi != null) {
            bi.Reset();
            SetBallEfect(ball, bi);
        }
    }

    private void AddFreezBall() {
        AddBall(BallType.FreezTime, 6);
    }

    private void AddFireBall() {
        AddBall(BallType.SpeedyTime, 6);
    }

	private void AddFreezHoopBall(){
        AddBall(BallType.FreezHoop, 6);
    }

	private void AddFreezHoopAndTimeBall(){
        AddBall(BallType.FreezHoopAndTime, 6);
    }

    private void AddBall(BallType type, float val) {
        if (!GetAcces(type))
            return;

        // Because BallConfig compares by type and value, a request for a type already waiting is
        // dropped: two AddFreezBall events before the next spawn queue one FreezTime ball.
        if (!queueBC.Contains(new BallConfig(type, val)))
            queueBC.Enqueue(new BallConfig(type, val));
    }

    private bool GetAcces(BallType type) {
        if (GameManager.currentPlayer.level > acessBallFromLevel[type])
            return true;

        return false;
    }
}
