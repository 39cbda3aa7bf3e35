/*
 * Wires the Play button to load the game scene; LoadMenu hides the logo and shows the menu panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour {

    public GameObject Logo;

    public GameObject Menu;


    public Button Play;


    void Start()
    {

        Play.onClick.AddListener(() =>
        {

            LevelManager.LoadLevel(Constants.SCENE_GAME);
        });

    }


    public void LoadMenu() {

        Logo.SetActive(false);

		Menu.SetActive (true);
	}
}
