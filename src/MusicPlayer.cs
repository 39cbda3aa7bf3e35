/*
 * Keeps the first player alive across scene loads through a static instance and destroys any later
 * copy in Start.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    static MusicPlayer instance = null;

	void Start () {

        if (instance != null) {
            Destroy(gameObject);
            print("Duplicate music player self-destructing!");
        }
        else{
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

	}


} // END CLASS
