/*
 * Keeps the run's score in a private counter that starts at 0 and copies it into Score_Text on
 * each addition. Plays the jump and score clips through this object's AudioSource, and on death
 * shows Die_UI and stops game time. The sound and death methods do nothing when their flag is
 * false.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏场景 分数、音效与结束页面 背景逻辑层
/// </summary>
public class ScreenInit_BangBang : MonoBehaviour
{
    [Header("--------------------需拖属性--------------------")]
    [Tooltip("分数显示")]
    public Text Score_Text;
    [Tooltip("结束页面")]
    public GameObject Die_UI;
    [Header("--------------------需拖音效素材--------------------")]
    [Tooltip("跳跃音效")]
    public AudioClip Jump_AudioClip;
    [Tooltip("得分音效")]
    public AudioClip Scoreadd_AudioClip;
    /// <summary>
    /// 分数
    /// </summary>
    private int Score;
    /// <summary>
    /// 加分并显示
    /// </summary>
    public void Cause_Scoreadd(int number)
    {
        Score += number;
        Score_Text.text = Score.ToString();
    }
    /// <summary>
    /// 播放跳跃音效
    /// </summary>
    public void Cause_Jump_Music(bool isplay)
    {
        if (isplay)
        {
            GetComponent<AudioSource>().PlayOneShot(Jump_AudioClip);
        }
    }
    /// <summary>
    /// 播放得分音效
    /// </summary>
    public void Cause_Scoreadd_Music(bool isplay)
    {
        if (isplay)
        {
            GetComponent<AudioSource>().PlayOneShot(Scoreadd_AudioClip);
        }
    }
    /// <summary>
    /// 死亡：显示结束页面，游戏暂停
    /// </summary>
    public void Cause_Die(bool isdie)
    {
        if (isdie)
        {
            Die_UI.SetActive(true);
            // A scale of 0 stops Time.deltaTime and Time.time, so FixedUpdate and game-time
            // movement halt until the scale is set back.
            Time.timeScale = 0;
        }
    }
}
