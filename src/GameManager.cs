/*
 * Sizes the camera on this GameObject once at start, picking one of three orthographic sizes from
 * the aspect ratio string that Constants reports.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private Camera _camera;
	
	// Executed when the script instance is being loaded, it's before Start()
    void Awake()
    {
        _camera = GetComponent<Camera>();
    }

    // Use this for initialization
    void Start()
    {
        string aspectRatio = Constants.GetAspectRatio();
        switch (aspectRatio)
        {
            case "43":
                _camera.orthographicSize = 10;
                break;
            case "200":
                _camera.orthographicSize = 14.3f;
                break;
            // Every unmatched aspect string falls back to 11.74.
            default:
                _camera.orthographicSize = 11.74f;
                break;
        }
    }
}
