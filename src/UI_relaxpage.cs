/*
 * Shows the remaining rest time on the child Text named txt_time.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 护眼模式休息页面
/// </summary>
public class UI_relaxpage : MonoBehaviour
{
    /// <summary>
    /// 显示剩余休息时间 m:ss
    /// </summary>
    public void SetTime(float time)
    {
        // Rounds up, so 59.2 seconds shows 1:00, and zero or a negative time shows 0:00.
        int seconds = time > 0 ? (int)System.Math.Ceiling(time) : 0;
        transform.Find("txt_time").GetComponent<Text>().text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
    }
}
