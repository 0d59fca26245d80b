/*
 * Every frame, copies a slider's value into a foreground sprite's fill amount.
 */
using UnityEngine;

public class PercentTOFill : MonoBehaviour
{
    #region 成员变量

    public Transform foreground;

    #endregion 成员变量

    void Start()
    {
    }

    private void Update()
    {
        foreground.GetComponent<UISprite>().fillAmount = transform.GetComponent<UISlider>().value;
    }
}
