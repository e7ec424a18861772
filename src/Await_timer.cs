using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结束页面倒计时
/// </summary>
public class Await_timer : MonoBehaviour
{
    [Tooltip("结束页面倒计时图")]
    public Image Image;
    // Update is called once per frame
    void Update()
    {
        // Drains per frame, not per second, so speed follows frame rate: a full image empties
        // after 500 frames.
        Image.fillAmount -= 0.002f;
    }
}
