/*
 * Shows a loading spinner. StartLoading starts an endless rotation and registers a back-key
 * handler that leaves the panel open. EndLoading destroys the object, stops the tween and
 * unregisters the handler.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Loading界面组件
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    // 全局唯一实例
    public static LoadingPanel Instance;

    // Loading图片的Transform组值
    public Transform LoadingTranform;

    /// <summary>
    /// 初始化实例 在Awake方法中被执行
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 打开Loading
    /// </summary>
	public void StartLoading()
    {
        // 循环旋转动画
        LoadingTranform.DORotate(new Vector3(0, 0, -360), 1.0f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1).SetUpdate(true);
        // The rotation adds -360 degrees per second with linear easing, loops forever, and uses
        // unscaled time, so it keeps spinning when Time.timeScale is 0.
        BackKeyManager.Init.ReceiveDelegateArgsFunc("LoadingPanel",OnBackKeyPressed,false);
    }

    private bool OnBackKeyPressed(string key)
    {
        // Returns false without hiding anything, so the panel stays open while the back key is
        // pressed.
        return false;
    }

    /// <summary>
    /// 关闭Loading
    /// </summary>
	public void EndLoading()
    {
        Destroy(gameObject);
        // Completes and kills the looping rotation tween along with the object.
        LoadingTranform.DOKill(true);
        BackKeyManager.Init.RescindDelegate("LoadingPanel");
    }
}
