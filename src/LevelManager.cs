/*
 * Loads scenes by name, ends the game when no breakable bricks remain, and places pooled
 * explosions at requested positions. Start looks up the ExplosionPool on the object named
 * Particles and clears it every three seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {

    private ExplosionPool _pool;
    private List<GameObject> _myExplosions;


  

    // Runs before any brick's Start, so that each game counts only its own bricks
    void Awake()
    {
        Brick.breakableCount = 0;
    }

    void Start()
    {
        _pool = GameObject.Find("Particles").GetComponent<ExplosionPool>();
        InvokeRepeating("ResetPool", 0, 3);
    }

	public static void LoadLevel(string name){

		Debug.Log ("New Level load: " + name);

		Application.LoadLevel (name);


	}


    public void BrickDestroyed()
    {
        if (Brick.breakableCount <= 0)
        {
            LoadLevel(Constants.SCENE_GAMEOVER);
        }
    }


    public void DoExplosion(Vector3 pos)
    {
        GameObject explosion = _pool.GetObject();
        // With growth off and every copy active, no explosion is shown.
        if (explosion == null)
            return;

        explosion.transform.position = pos;
        explosion.SetActive(true);
    }



    private void ResetPool()
    {
        _pool.ResetPool();
    }


}
