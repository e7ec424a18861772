/*
 * Draws the home screen from saved PlayerPrefs values. Awake sets the badge tier, score text and
 * progress bar from Starnumber, then sets the shop and home portraits from Confirm_Select_role. It
 * then writes a default role of 1 when none is stored. Gift_Button can trigger Change_badge again
 * through SendMessage after a gift adds stars. OnPointerClick_Play leaves for the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 主页按钮 背景逻辑层
/// </summary>
public class Home_Button : MonoBehaviour
{
    /// <summary>
    /// Every Image and Text field must be assigned in the Inspector, because the methods below
    /// dereference them without checks.
    /// </summary>
    [Header("--------------------需拖属性Image--------------------")]
    [Tooltip("徽章小图标")]
    public Image smollbadge;
    [Tooltip("商城页面展示角色图片")]
    public Image Show_Image;
    [Tooltip("主页展示角色图片")]
    public Image Home_Image;
    [Header("--------------------需拖属性Image素材--------------------")]
    [Tooltip("徽章小图标素材")]
    public Sprite[] Images_smollbadge;
    [Tooltip("人物展示图组")]
    public Sprite[] Image_Show;
    [Tooltip("主页荣耀等级进度条")]
    public Image Image_home;
    [Header("--------------------需拖属性Text素材--------------------")]
    [Tooltip("主页荣耀分数")]
    public Text Text_home;
    /// <summary>
    /// 荣耀等级分数值
    /// </summary>
    [Tooltip("荣耀等级分数值")]
    public int[] Honour_number;

    private void Awake()
    {
        // Change_Image runs before the role default is written below. On a first run it reads 0,
        // matches no branch and leaves both portraits as they are for this call.
        Change_badge();
        Change_Image();
        // PlayerPrefs returns 0 for a missing key, so 0 means no role has been stored yet.
        if (PlayerPrefs.GetInt("Confirm_Select_role") == 0)
        {
            PlayerPrefs.SetInt("Confirm_Select_role", 1);
        }
        print(PlayerPrefs.GetInt("Confirm_Select_role"));
    }
    /// <summary>
    /// 更换徽章等级
    /// </summary>
    void Change_badge()
    {
        // Tier 0 covers 0 up to one below the first threshold. A negative Starnumber matches no
        // branch and leaves the badge unchanged.
        if (PlayerPrefs.GetInt("Starnumber") >= 0 && PlayerPrefs.GetInt("Starnumber") <= Honour_number[0] - 1)
        {
            smollbadge.sprite = Images_smollbadge[0];
            Text_home.text = PlayerPrefs.GetInt("Starnumber").ToString() + "/" + Honour_number[0] + " ";
            Image_home.fillAmount = (float)PlayerPrefs.GetInt("Starnumber") / Honour_number[0];
        }
        // With example thresholds {10,30,60,100,150,200}, a Starnumber of 25 fails tier 0 (25 >
        // 9), passes here (25 ≤ 29), shows "25/30 " and fills 25/30 ≈ 0.83.
        if (PlayerPrefs.GetInt("Starnumber") > (Honour_number[0] - 1) && PlayerPrefs.GetInt("Starnumber") <= (Honour_number[1] - 1))
        {
            smollbadge.sprite = Images_smollbadge[1];
            Text_home.text = PlayerPrefs.GetInt("Starnumber").ToString() + "/" + Honour_number[1] + " ";
            Image_home.fillAmount = (float)PlayerPrefs.GetInt("Starnumber") / Honour_number[1];
        }
        if (PlayerPrefs.GetInt("Starnumber") > (Honour_number[1] - 1) && PlayerPrefs.GetInt("Starnumber") <= (Honour_number[2] - 1))
        {
            smollbadge.sprite = Images_smollbadge[2];
            Text_home.text = PlayerPrefs.GetInt("Starnumber").ToString() + "/" + Honour_number[2] + " ";
            Image_home.fillAmount = (float)PlayerPrefs.GetInt("Starnumber") / Honour_number[2];
        }
        if (PlayerPrefs.GetInt("Starnumber") > (Honour_number[2] - 1) && PlayerPrefs.GetInt("Starnumber") <= (Honour_number[3] - 1))
        {
            smollbadge.sprite = Images_smollbadge[3];
            Text_home.text = PlayerPrefs.GetInt("Starnumber").ToString() + "/" + Honour_number[3] + " ";
            Image_home.fillAmount = (float)PlayerPrefs.GetInt("Starnumber") / Honour_number[3];
        }
        if (PlayerPrefs.GetInt("Starnumber") > (Honour_number[3] - 1) && PlayerPrefs.GetInt("Starnumber") <= (Honour_number[4] - 1))
        {
            smollbadge.sprite = Images_smollbadge[4];
            Text_home.text = PlayerPrefs.GetInt("Starnumber").ToString() + "/" + Honour_number[4] + " ";
            Image_home.fillAmount = (float)PlayerPrefs.GetInt("Starnumber") / Honour_number[4];
        }
        // The top tier has no upper threshold and runs to 999999, but its text and fill still
        // divide by Honour_number[5]. Image clamps fillAmount to 0–1, so a score past that value
        // shows a full bar.
        if (PlayerPrefs.GetInt("Starnumber") > (Honour_number[4] - 1) && PlayerPrefs.GetInt("Starnumber") <= 999999)
        {
            smollbadge.sprite = Images_smollbadge[5];
            Text_home.text = PlayerPrefs.GetInt("Starnumber").ToString() + "/" + Honour_number[5] + " ";
            Image_home.fillAmount = (float)PlayerPrefs.GetInt("Starnumber") / Honour_number[5];
        }
    }
    /// <summary>
    /// 更换角色图片
    /// </summary>
    void Change_Image()
    {
        // The stored role is a 1-based index, and each branch below picks sprite a-1.
        int a = PlayerPrefs.GetInt("Confirm_Select_role");
        // Values 1 to 27 each map to Image_Show[a-1], so Image_Show needs at least a entries. Any
        // other value leaves both images unchanged.
        if (a == 1)
        {
            // The shop preview and the home portrait always show the same sprite.
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 2)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 3)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 4)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 5)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 6)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 7)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 8)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 9)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 10)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 11)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 12)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 13)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 14)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 15)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 16)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 17)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 18)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 19)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 20)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 21)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 22)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 23)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 24)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 25)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 26)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
        if (a == 27)
        {
            Show_Image.sprite = Image_Show[a - 1];
            Home_Image.sprite = Image_Show[a - 1];
        }
    }

    /// <summary>
    /// 进入游戏
    /// </summary>
    public void OnPointerClick_Play()
    {
        Debug.Log("进入游戏");
        // LoadScene only finds scenes added to the build settings, so the name must match that
        // list exactly.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game_BangBang");
    }
}
