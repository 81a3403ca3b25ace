using UnityEngine.SceneManagement;

/// <summary>
/// State kept while the game runs, and scene loading.
/// </summary>
public class MASHApplication
{
    public static int MainMenuDisplayCount;

    public static void LoadLevel(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
