/*
 * Holds per-ball state that BallManager sets: a clean flag that starts true, a clogget flag and
 * the ball's BallConfig. Reset restores true, false and a fresh Simple config with value 0.
 */
using UnityEngine;

public class BallInfo : MonoBehaviour {
	private bool _isClogget;
    private BallConfig _config;
    public bool isClean{
        get {
            return _isClean;
        }
        set {
            _isClean = value;
        }
    }
    public bool isClogget{
        get {
            return _isClogget;
        }
        set {
            _isClogget = value;
        }
    }

    public BallConfig config {
        get {
            return _config;
        }
        set {
            _config = value;
        }
    }

    private bool _isClean = true;

    public void Reset(){
        _isClean = true;
		_isClogget = false;
        _config = BallConfig.Default;
    }
}
