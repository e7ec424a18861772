using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
///游戏暂停 按钮 背景逻辑层
/// </summary>
public class Pause_Button : MonoBehaviour
{
    [Header("--------------------需拖UI页面属性--------------------")]
    [Tooltip("暂停页面")]
    public GameObject Pause_UI;
    [Header("--------------------需拖预制体属性--------------------")]
    [Tooltip("321动画")]
    public GameObject Anim321;
    /// <summary>
    /// 时间计时变量
    /// </summary>
    private float timer;
    /// <summary>
    /// 时间计时开关
    /// </summary>
    private bool istimer;
    /// <summary>
    /// Music 0, or no key stored, starts with the listener off; any other value turns it on.
    /// </summary>
    void Start()
    {
        //初始化成功后 播放背景音乐
        int Number = PlayerPrefs.GetInt("Music");
        if (Number == 0)
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioListener>().enabled = false;
        }
        else
        {

            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioListener>().enabled = true;
        }
    }
    void Update()
    {
        // Update still runs at timeScale 0, so the Music setting is reapplied only while the pause
        // page is hidden; the page keeps the listener off.
        if (Pause_UI.activeSelf == false)
        {
            Music();
        }
        //倒计时计时器
        if (Time.realtimeSinceStartup - timer >= 2.5f && istimer == true)
        {
            Time.timeScale = 1;
            istimer = false;
        }
    }
    /// <summary>
    /// 单击暂停按钮
    /// </summary>
    public void OnPointerClick_Pause()
    {
        Debug.Log("暂停");
        //UI显示
        Pause_UI.SetActive(true);
        //当UI显示时 删除主相机子物体中未完成的321动画
        var Anim321s = GameObject.FindGameObjectsWithTag("Timer321");
        // Removes any countdown animation still playing, so pausing mid-countdown does not leave
        // it on screen.
        for (int i = 0; i < Anim321s.Length; i++)
        {
            Destroy(Anim321s[i]);
        }
        //停止未完成的倒计时
        istimer = false;
        //暂停音乐
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioListener>().enabled = false;
        //游戏暂停
        Time.timeScale = 0;
    }
    /// <summary>
    /// 单击继续游戏
    /// </summary>
    public void OnPointerClick_Go_on()
    {
        Debug.Log("继续");
        //UI 隐藏
        Pause_UI.SetActive(false);
        //倒计时开始
        istimer = true;
        //保存当前时间
        timer = Time.realtimeSinceStartup;
        //在主相机位置生成321倒计时动画
        GameObject MainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        // Spawned 5 units up and 10 along world z from the camera, not along its facing.
        Instantiate(Anim321, MainCamera.transform.position + new Vector3(0, 5, 10), Quaternion.identity);
        //恢复背景音乐
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioListener>().enabled = true;
        }
    }
    /// <summary>
    /// 单击跳过广告10s 倒计时，返回大厅
    /// </summary>    
    public void OnPointerClick_Skip()
    {
        Debug.Log("跳过，返回大厅");
        SceneManager.LoadScene("Start");
        // LoadScene takes effect on the next frame, and timeScale carries across scenes, so it
        // must be reset to 1 or the lobby stays frozen.
        Time.timeScale = 1;
    }
    /// <summary>
    /// 控制音乐
    /// </summary>
    void Music()
    {
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioListener>().enabled = false;
        }
        else
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioListener>().enabled = true;
        }
    }
}
