/*
 * Deactivates its object two seconds after Start, freeing it for pool reuse.
 */
using UnityEngine;



public class Explosion : MonoBehaviour
{

    void Start() {

        Invoke("DisableME", 2f);

    }


    void DisableME() {

        gameObject.SetActive(false);

    }


}
