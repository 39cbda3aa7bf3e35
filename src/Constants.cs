using UnityEngine;


public class Constants {

    public static string SCENE_MENU = "Menu";
    public static string SCENE_GAME = "Game";
    public static string SCENE_GAMEOVER = "GameOver";


    public static string GetAspectRatio(){
        // This method allows a particular ratio to be return according to the current value of WIDTH i.e HEIGHT
        float ratio = (float)Screen.height / Screen.width;

        if (ratio >= 2f)
        {
            return "200"; // 20P:10L
        }
        else if (ratio >= 1.69f)
        {
            return "169"; // 16:9
        }
        else if (ratio >= 1.59f)
        {
            return "1610"; // 16:10
        }
        else if (ratio >= 1.49f)
        {
            return "32"; // 3:2
        }
        else if (ratio >= 1.29f)
        {
            return "43"; // 4:3
        }
        else if (ratio >= 1.249f)
        {
            return "54"; // 5:4
        }
        else
        {
            return "43";
        }
    }
}
