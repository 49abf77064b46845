using UnityEngine;

/// <summary>
/// 按钮触发颜色的过度方式
/// </summary>
public class ZP_UIButtonColor : UIButtonColor
{
    /// <summary>
    /// 按钮触发颜色的过度方式
    /// </summary>
    public bool autoAnimationColor;
}
