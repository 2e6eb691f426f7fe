/*
 * Pauses and resumes play by setting the global time scale to 0 or 1 and switching off or on the
 * simulation of every Rigidbody2D found at call time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_state : MonoBehaviour
{
    #region Controls in the pause menu  暂停游戏的时候调用的方法
    public void AppPause()
    {
        Time.timeScale = 0;

        Rigidbody2D[] allrb2d = FindObjectsOfType<Rigidbody2D>();
        foreach (var rb2d in allrb2d)
        {
            rb2d.simulated = false;
        }
    }

    public void AppResume()
    {
        Time.timeScale = 1;

        // Bodies created during the pause are found here too and get enabled.
        Rigidbody2D[] allrb2d = FindObjectsOfType<Rigidbody2D>();
        foreach (var rb2d in allrb2d)
        {
            rb2d.simulated = true;
        }
    }

    #endregion
    #region Controls in the more menu 有关弹出更多游戏页面

    #endregion

    #region Controls in the start screen 有关开始主页面

    #endregion 
}
