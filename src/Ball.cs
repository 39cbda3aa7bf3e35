/*
 * Holds the ball at a fixed offset from the paddle until the first left mouse press, then launches
 * it and speeds it up every ten seconds. Start needs a Paddle in the scene to record the offset
 * that Update applies each frame before launch.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

	private bool hasStarted = false;

	private Paddle paddle; 

	private Vector3 paddleToBallVector;

    private Transform _transform;

    private Vector2 tweak;

    private AudioSource _audio;

    private Rigidbody2D _rBody;

    private const float SPEED_INC = 1f;

    private void Awake()
    {

        _transform = transform;
        _audio = GetComponent<AudioSource>();
        _rBody = GetComponent<Rigidbody2D>();
    }


   
	// Use this for initialization
	void Start () {
		paddle = FindObjectOfType<Paddle>();
		// Captured once, so the paddle and ball positions at Start fix this offset.
		paddleToBallVector = _transform.position - paddle.transform.position;
	}
	
	// Update is called once per frame
	void Update () {

		if (!hasStarted) {
			// Lock the ball relative to the paddle
			_transform.position = paddle.transform.position + paddleToBallVector; 

			// Wait for a mouse press to launch
			if (Input.GetMouseButtonDown(0)) {
				print ("Mouse clicked, launch ball");
				hasStarted = true;
				_rBody.velocity = new Vector2 (2f, 10f);
                InvokeRepeating("SpeedInc", 10f, 10f);
			} 
		}

	}


    void OnCollisionEnter2D(Collision2D collision)
    {

        // Each axis gains 0 to 0.2, never a negative amount, and the nudge is applied only after
        // launch.
        tweak = new Vector2(Random.Range(0f, 0.2f), Random.Range(0f, 0.2f));

        if (hasStarted)
        {
            _audio.Play();
            _rBody.velocity += tweak;
        }
    }

    /// <summary>
    /// Grows each axis away from zero by SPEED_INC, treating zero as positive; the launch velocity
    /// (2, 10) becomes (3, 11) on the first call.
    /// </summary>
    public void SpeedInc()
    {
        if (_rBody.velocity.x < 0)
            _rBody.velocity = new Vector2(_rBody.velocity.x - SPEED_INC, _rBody.velocity.y);
        else
            _rBody.velocity = new Vector2(_rBody.velocity.x + SPEED_INC, _rBody.velocity.y);

        if (_rBody.velocity.y < 0)
            _rBody.velocity = new Vector2(_rBody.velocity.x, _rBody.velocity.y - SPEED_INC);
        else
            _rBody.velocity = new Vector2(_rBody.velocity.x, _rBody.velocity.y+ SPEED_INC);

    }


}
