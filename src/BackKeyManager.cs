/*
 * Keeps a stack of back-key handlers for the app, each with its own Time.timeScale. Registering
 * pushes an entry and applies its scale; removing one reapplies the scale of the new top entry. On
 * Escape it closes a visible full-screen ad if ADController reports one; otherwise it calls
 * handlers from newest to oldest until one returns false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class BackKeyManager : MonoBehaviour
{
    public static BackKeyManager Init;
    public delegate bool BackKeyPressed(string key);
    public class BackKeyDelegate
    {
        public BackKeyPressed Func;
        public string Key;
        public bool IsPop;//委托在接触事件绑定时，是否需要封装为PopPanel,在使用PopCount前开启标识
        public float TimeScale;
    }
    public bool BackKeyEnable = true;//关闭最后点击不能触发的的时间
    public List<BackKeyDelegate> Stack = new List<BackKeyDelegate>();
    private int identity;
    #region private methods--生命周期函数

    private void Awake()
    {

        // The first instance survives scene loads, and any later copy destroys itself.
        if (Init == null)
        {
            DontDestroyOnLoad(this.gameObject);
            Init = this;
        }
        else if (Init != this)
        {
            Destroy(gameObject);
            return;
        }

    }
    #endregion

    /// <summary>
    /// 委托
    /// </summary>
    /// <param name="func">触发函数</param>
    /// <param name="key">匿名函数关键字，如果传key,不能与其他key重复</param>
    /// <returns></returns>
    public string ReceiveDelegateArgsFunc(string key, BackKeyPressed func,bool ispop=false,float timeScale=1f)
    {
        if (string.IsNullOrEmpty(key))
        {
            // Empty keys get generated names such as DefaultName0, then DefaultName1.
            key = "DefaultName" + identity;
            identity++;
        }
        if (GetDelegateFromKey(key) != null)
        {
            // A key that is already registered throws, with the key as the message.
            throw new Exception(key);
        }
        Stack.Add(new BackKeyDelegate()
        {
            Key = key,
            Func = func,
            IsPop = ispop,
            TimeScale=timeScale
        });
        // The newest registration sets the time scale immediately.
        Time.timeScale = timeScale;

        return key;
    }

    public void RescindDelegate(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        // Searching from the top removes only the newest entry with this key.
        for (int i = Stack.Count - 1; i >= 0; i--)
        {
            if (Stack[i].Key == key)
            {
                Stack.RemoveAt(i);
                break;
            }
                
        }
        SetTimeScale();

    }
    /// <summary>
    /// 设置时间
    /// </summary>
    public void SetTimeScale()
    {
        // With an empty stack the loop body never runs, so the time scale keeps its last value.
        var i = Stack.Count - 1;
        while (i >= 0)
        {
            Time.timeScale = Stack[i].TimeScale;
            break;
        }
        
    }

    public BackKeyDelegate GetDelegateFromKey(string key)
    {
        for (int i = 0; i < Stack.Count; i++)
        {
            if (Stack[i].Key == key)
                return Stack[i];
        }
        return null;
    }
 
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && BackKeyEnable)
        {
            
            if (ADController.Init.IsFullVisible)
            {
                //  关闭插屏
                ADController.Init.RefreshFullAd(10);
            }
            else if (Stack.Count > 0)
            {
                for (int i = Stack.Count - 1; i >= 0; i--)
                {
                    //如果请求关闭，则继续关闭其他界面
                    if (!Stack[i].Func(Stack[i].Key))
                        break;
                }
            }
        }
    }
}
