using UnityEngine;

public class LoseCollider : MonoBehaviour {




    //This method allows the definition of a trigger collider event


	void OnTriggerEnter2D (Collider2D trigger) {



        LevelManager.LoadLevel(Constants.SCENE_GAMEOVER);




    }

    void OnCollisionEnter2D(Collision2D collision)
    {

        print("Collision");

    }


}
