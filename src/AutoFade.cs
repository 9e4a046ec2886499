using UnityEngine.SceneManagement;

public static class AutoFade
{
    /// <summary>
    /// Loads the named scene directly through SceneManager, replacing the current one.
    /// </summary>
    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }
}
