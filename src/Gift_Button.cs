/*
 * Runs the daily gift page. Start reads the last claim date from PlayerPrefs and starts GetTime,
 * which fills the today fields from a web time reply or, failing that, from the device clock.
 * OnPointerClick_Get compares today with the stored date. When they differ, it saves today as the
 * new claim date and calls UserGift, which adds stars and greys the button. Opening the page runs
 * Already_received so a button claimed today already shows as taken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 查看礼物，领取礼物 背景逻辑层
/// </summary>
public class Gift_Button : MonoBehaviour
{
    [Header("--------------------需拖属性--------------------")]
    [Tooltip("礼物页面")]
    public GameObject Gift_UI;
    [Tooltip("领取按钮")]
    public Image Get_Button;
    public Text Get_Button_Text;
    /// <summary>
    /// GetTime fills these. Until then the three today ints stay 0, which OnPointerClick_Get reads
    /// as not ready.
    /// </summary>
    DateTime today;
    int today_Year;
    int today_Month;
    int today_Day;
    /// <summary>
    /// These mirror the signData_* PlayerPrefs keys. A missing key reads as 0, so a fresh install
    /// holds no real date.
    /// </summary>
    int signData_Year;
    int signData_Month;
    int signData_Day;
    /// <summary>
    /// 今天年月日
    /// </summary>
    [Header("今天年月日 ")]
    public string today_monthAndDay = string.Empty;
    /// <summary>
    /// 上次签到年月日
    /// </summary>
    [Header("上次签到年月日 ")]
    public string yesday_monthAndDay = string.Empty;
    private void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
        signData_Year = PlayerPrefs.GetInt("signData_Year");
        signData_Month = PlayerPrefs.GetInt("signData_Month");
        signData_Day = PlayerPrefs.GetInt("signData_Day");
        StartCoroutine(GetTime());
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Until this coroutine finishes, the today fields stay 0, and the gift can't be claimed yet.
    /// </summary>
    IEnumerator GetTime()
    {
        // The yield below waits until the request has finished before its text is read.
        WWW www = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1");
        yield return www;
        // A reply with no number of milliseconds after its two-character prefix falls back to the
        // device clock.
        if (www.text.Trim().Length <= 2 || double.TryParse(www.text.Substring(2), out double milliseconds) == false)
        {
            today_monthAndDay = DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day;
            yesday_monthAndDay = signData_Year + "_" + signData_Month + "_" + signData_Day;
            today = DateTime.Now;
            today_Year = today.Year;
            today_Month = today.Month;
            today_Day = today.Day;
        }
        else
        {
            // Treats the reply as milliseconds since the Unix epoch, shifted to the device time
            // zone; for example, 86,400,000 lands one day after the epoch.
            DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddMilliseconds(milliseconds);
            // Month and day are not zero-padded, so month 3, day 5 ends in _3_5.
            today_monthAndDay = dt.Year + "_" + dt.Month + "_" + dt.Day;
            yesday_monthAndDay = signData_Year + "_" + signData_Month + "_" + signData_Day;
            today = dt;
            today = DateTime.Now;
            today_Year = today.Year;
            today_Month = today.Month;
            today_Day = today.Day;
        }
    }
    public void OnPointerClick_Get()
    {
        //日期未取得前不能领取
        if (today_Year == 0)
        {
            return;
        }
        // Any differing part allows a claim, so the exact-match check limits claims to one per
        // calendar day.
        if (today_Year != signData_Year || today_Month != signData_Month || today_Day != signData_Day)
        {
            signData_Year = today_Year;
            signData_Month = today_Month;
            signData_Day = today_Day;
            // The date is stored as three ints so Start can rebuild it on the next launch.
            PlayerPrefs.SetInt("signData_Year", signData_Year);
            PlayerPrefs.SetInt("signData_Month", signData_Month);
            PlayerPrefs.SetInt("signData_Day", signData_Day);
            UserGift();
        }
        else
        {
            print("您今天已经领过了");
        }
    }
    /// <summary>
    /// 领取奖励
    /// </summary>
    void UserGift()
    {
        print("领取成功");
        // A missing key reads as 0, so a first claim leaves 5 stars.
        PlayerPrefs.SetInt("Starnumber", PlayerPrefs.GetInt("Starnumber") + 5);
        Get_Button_Text.text = "已 领 取";
        // Each channel, alpha included, is 100/255 ≈ 0.39, giving a dim, half-transparent grey;
        // Already_received sets the same colour.
        Get_Button.gameObject.GetComponent<Image>().color = new Color(100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f);
        // SendMessage calls any method named Change_badge on the components of the object named
        // BG. Home_Button declares such a method, which redraws the badge from Starnumber.
        GameObject.Find("BG").SendMessage("Change_badge");
    }
    public void OnPointerClick_Gift()
    {
        Debug.Log("进入了礼物页面");
        Gift_UI.SetActive(true);
        // This runs on every opening, so the button state reflects whatever dates are held at that
        // moment.
        Already_received();
    }
    public void OffPointerClick_Gift()
    {
        Debug.Log("退出了礼物页面");
        Gift_UI.SetActive(false);
    }
    /// <summary>
    /// 已经领取了
    /// </summary>
    void Already_received()
    {
        if (today_Year == signData_Year && today_Month == signData_Month && today_Day == signData_Day)
        {
            Get_Button.gameObject.GetComponent<Image>().color = new Color(100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f);
            Get_Button_Text.text = "已领取";
        }
    }
}
