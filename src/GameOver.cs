/*
 * Shows a win or loss title based on how many breakable bricks remained when the game scene ended,
 * and wires buttons to reload the game or the menu.
 */
using UnityEngine;
using UnityEngine.UI;



public class GameOver : MonoBehaviour
{
    public Button PlayAgain;
    public Button Menu;

    public Text Title;

    public ParticleSystem Particles;


    void Start()
    {

        // The static count carries over from the game scene.
        if (Brick.breakableCount <= 0)
        {
            Win();
        }
        else {
            Lose();
        }


        PlayAgain.onClick.AddListener(() =>
        {

            LevelManager.LoadLevel(Constants.SCENE_GAME);
        });

        Menu.onClick.AddListener(() =>
        {

            LevelManager.LoadLevel(Constants.SCENE_MENU);

        });


    }




    public void Win()
    {
        Title.text = "You beat Arkalove!!!";
    }

    public void Lose()
    {

        Particles.Stop();

        Title.text = "Game Over";

    }


}
