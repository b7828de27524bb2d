/*
 * Wraps Unity scene loading and records whether the main menu was the last requested target. The
 * current level index is the active scene's build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SceneController
{
    public static bool IsMainMenuScene { get; private set; }
    public static int CurrentLevelIndex { get { return SceneManager.GetActiveScene().buildIndex; } }

    public static void SetSceneByIndex(int index)
    {
        IsMainMenuScene = false;
        SceneManager.LoadScene(index);
        // Time.timeScale is global and survives scene loads, so it is reset to normal speed here.
        Time.timeScale = 1f;
    }

    public static void SetNextScene()
    {
        IsMainMenuScene = false;
        Scene scene = SceneManager.GetActiveScene();
        // Wraps to build index 0 when the next index would reach the last build slot. With 10
        // scenes, index 7 goes to 8 and index 8 goes to 0.
        int index = scene.buildIndex + 1 >= SceneManager.sceneCountInBuildSettings - 1 ? 0 : scene.buildIndex + 1;
        SceneManager.LoadScene(index);
    }

    public static void RestartScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public static void ToMainMenuScene()
    {
        IsMainMenuScene = true;
        SceneManager.LoadScene("Main");
    }

    public static void ToTutorialScene()
    {
        IsMainMenuScene = false;
        SceneManager.LoadScene("Level_Tutorial");
        Time.timeScale = 1f;
    }

    public static void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
