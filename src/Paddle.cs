/*
 * Moves the paddle along x each frame and keeps its y. Update either follows the first touch,
 * mapped to world space through the main camera, or, with autoPlay on, tracks the ball found at
 * Start; either way x stays within minX and maxX.
 */
using UnityEngine;

public class Paddle : MonoBehaviour
{
    public bool autoPlay = false;
    public float minX;
    public float maxX;

    private Ball ball;
    private Vector3 paddlePos;
    private Vector3 ballPos;
    private float mousePosInBlocks;

    private Vector3 FingerPosition;

    private Transform _transform;

	/// <summary>
    /// Executed when the script instance is being loaded, it's before Start()
    /// </summary>
    void Awake()
    {
        _transform = transform;
    }
    
	/// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        //FindObjectOfType - Returns the first active loaded object of type.
        ball = FindObjectOfType<Ball>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!autoPlay)
        {
            MoveWithDevice();
        }
        else
        {
            AutoPlay();
        }
    }

    void AutoPlay()
    {
        paddlePos = new Vector3(0.5f, _transform.position.y, 0f);
        ballPos = ball.transform.position;
        // Only x follows the ball, clamped. For example, with minX 1 and maxX 15, a ball at x 16
        // puts the paddle at 15.
        paddlePos.x = Mathf.Clamp(ballPos.x, minX, maxX);
        _transform.position = paddlePos;
    }

    void MoveWithMouse()
    {
        //Sets a new Position
        paddlePos = new Vector3(0.5f, _transform.position.y, 0f);
        // Screen x is scaled to 0 to 16 units, so a mouse at half the screen width gives 8 before
        // the clamp.
        mousePosInBlocks = Input.mousePosition.x / Screen.width * 16f;
        paddlePos.x = Mathf.Clamp(mousePosInBlocks, minX, maxX);
        _transform.position = paddlePos;
    }

    /// <summary>
    /// Nothing happens without a touch, so the paddle stays where it was, and only the first touch
    /// is read.
    /// </summary>
    void MoveWithDevice()
    {
        //Input.touchCount - Returns number of touches currently happening.
        if (Input.touchCount > 0)
        {
            paddlePos = new Vector3(0.5f, _transform.position.y, 0f);

            FingerPosition = Input.GetTouch(0).position;
            // z is zeroed before conversion, and the converted z is then replaced by 0 below.
            FingerPosition.z = 0f;

            FingerPosition = Camera.main.ScreenToWorldPoint(FingerPosition);

            paddlePos = new Vector3(Mathf.Clamp(FingerPosition.x, minX, maxX), _transform.position.y, 0f);

            _transform.position = paddlePos;
        }
    }
}
