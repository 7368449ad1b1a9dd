/*
 * Lets the player grab a ball with the mouse and flick it toward the hoop. Start raises
 * PrepareToGame, then switches the component off until BeginFrame or EnableBallControll enables
 * it. A press raycasts from the main camera for a Ball-tagged object, and holding moves its
 * rigidbody from the grab point. Release turns drag length and time into an impulse via Fire,
 * which raises ForceBall.
 */
using UnityEngine;

public class BallControl : MonoBehaviour {

    private Vector3 bRigPos = Vector3.zero;
    private float dist = 1.0f;
    private Vector3 beginPoint;
    private Vector3 endPoint;
    private Camera cam;
    private int layerMask;
    public static bool isDroped = false;
    private Vector3 dirToHoop = Vector3.one;
    private Rigidbody currentBallRigid;
    private Vector3 bPos;
    public static BallControl handler;
    private float bTime;
    private Vector2 delPos;

	void Awake () 
    {
        handler = this;

        GameObject camObj = GameObject.FindGameObjectWithTag("MainCamera");
        if (camObj == null) 
        {
            Off();
            return;
        }
        cam = camObj.GetComponent(typeof( Camera )) as Camera;

        if (cam == null)
        {
            Off();
            return;
        }

        layerMask = GetMaskForLayers(LayerMask.NameToLayer("Ignore Raycast"), LayerMask.NameToLayer("Balls"));
        layerMask = ~ layerMask;

        CEvent.Registry(this, "EnableBallControll", "BeginFrame", "EndFrame");
	}
	
	void Start () 
    {
        CEvent.Event("PrepareToGame");
        Off();
        // Vertical mouse motion is mapped onto the camera's forward plus world up, so dragging
        // upward moves the ball forward and upward together.
        dirToHoop = (cam.transform.forward + Vector3.up).normalized;
	}

    /// <summary>
    /// Sums 2 to the power of each layer index: layers 2 and 8 give 4 + 256 = 260. A layer listed
    /// twice is added twice rather than merged.
    /// </summary>
    public int GetMaskForLayers(params int[] layers)
    {
        int mask = 0;
        foreach (int item in layers)
        {
            mask += (int)Mathf.Pow(2, item);
        }
        return mask;
    }

    private void Off() {
        enabled = false;
    }

	void Update () 
    {
        if ( Input.GetMouseButtonDown(0) ) 
        {
            isDroped = true;
            bPos = Input.mousePosition;
            dist = (cam.transform.position - bRigPos).magnitude;

            RaycastHit rH;
            if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out rH, 100f)) {
                // A miss, or a hit on anything not tagged Ball, returns here and skips the hold
                // and release checks for this frame.
                if (!rH.transform.tag.Equals("Ball")) 
                    return;

                currentBallRigid = rH.rigidbody;

                bRigPos = (currentBallRigid != null) ? currentBallRigid.transform.position : Vector3.zero;
                bTime = Time.realtimeSinceStartup;
            }
            else
                return;

            
        }
        
        if (Input.GetMouseButton(0) && currentBallRigid != null) 
        {
            Vector3 mp = Input.mousePosition - bPos;
            // This uses 0.001 world units per pixel: a 100-pixel upward drag moves the ball 0.1
            // units along dirToHoop.
            Vector3 mwp = dirToHoop * mp.y * 0.001f + cam.transform.right * mp.x * 0.001f;
            currentBallRigid.MovePosition(bRigPos + mwp);
        }

        if ( Input.GetMouseButtonUp(0) ) 
        {
            Vector3 deltaMouse = (Input.mousePosition - bPos);
            
            if (currentBallRigid != null)
            {
                float dt = Time.realtimeSinceStartup - bTime;

                // Half the screen height dragged in 0.1 s gives 0.25 × 0.5 / 0.1 = 1.25, the top
                // of the clamp; slow drags stay at 1.
                float mt = 0.25f * (deltaMouse.magnitude / Screen.height) / dt;
                mt = Mathf.Clamp(mt, 1.0f, 1.25f);

                // Direction depends only on horizontal drag; vertical drag changes speed, not aim.
                Vector3 mp = new Vector3(deltaMouse.x / Screen.width, 1.30f, 1.0f);

                // An upward drag of half the screen gives 7 + 1 = 8, already the clamp's maximum;
                // a downward drag of half gives 6.
                float spd = 7 + 2 * deltaMouse.y / Screen.height;
                spd = Mathf.Clamp(spd, 6.0f, 8.0f) * mt;

                Fire(spd, mp);
            }
        }
    }

    private void FireBall(float spd, Vector3 deltaMouse) {
        if (currentBallRigid == null)
            return;

        if (currentBallRigid.velocity.y > 0.01f)
            return;

        currentBallRigid.useGravity = true;
        float oldSpd = spd;

        Vector3 mp = new Vector3(deltaMouse.x / Screen.width, 0.50f + (deltaMouse.y / Screen.height), 1.2f - (deltaMouse.y / Screen.height));

        spd = 2 + Mathf.Clamp(spd, 5f, 2000f) / 200;

        Debug.Log("spd: "+spd+" ( "+oldSpd+" ) , dM: "+deltaMouse + ", f: " + mp);

        currentBallRigid.AddForce(mp.normalized * spd * currentBallRigid.mass, ForceMode.Impulse);
        currentBallRigid.AddTorque(new Vector3(Random.value, Random.value, Random.value) * -60f);
    }

    /// <summary>
    /// Refuses while the ball rises faster than 0.01. Because the impulse is scaled by mass, the
    /// velocity change is spd × 1.4 along the normalized direction for any mass.
    /// </summary>
    private void Fire(float spd, Vector3 force) {
        if (currentBallRigid == null)
            return;

        if (currentBallRigid.velocity.y > 0.01f)
            return;

        currentBallRigid.useGravity = true;

        currentBallRigid.AddForce(force.normalized * spd * currentBallRigid.mass * 1.4f, ForceMode.Impulse);
        currentBallRigid.AddTorque(new Vector3(Random.value, Random.value, Random.value) * -60f);

        currentBallRigid = null;

        CEvent.Event("ForceBall");
    }

    private void EnableBallControll( bool _enable ) {
        enabled = _enable;
    }

    private void BeginFrame() {
        enabled = true;
    }

    public void EndFrame() {
        enabled = false;
    }
}
