/*
 * Turns pairs of button clicks into a double-click event. OnBtnClick opens a window of
 * CheckDoubleTime seconds on the first click and raises OnBgDoubleClick if a second click lands
 * before Update has counted that window down. When the window expires, Update clears it as a
 * single click. Every click also hides MoreGamePanel when that instance exists.
 */
using UnityEngine;
using System;
using Assets.Scripts.Util;
using UnityEngine.UI;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component;

namespace Assets.Scripts.Component.Element
{
    public class DoubleClickButton : MonoBehaviour
    {
        /// <summary>
        /// 双击事件
        /// </summary>
        public Action OnBgDoubleClick;
        /// <summary>
        /// 位置信息
        /// </summary>
        private Action<Vector3> OnClick;
        /// <summary>
        /// 双击起始标示
        /// </summary>
        private bool clickReady;
        /// <summary>
        /// 双击判断时间
        /// </summary>
        public float CheckDoubleTime = 0.3f;
        /// <summary>
        /// 倒计时
        /// </summary>
        private float delayTime = 0.3f;


        public void OnBtnClick()
        {
            if (MoreGamePanel.Instance != null)
            {
                MoreGamePanel.Instance.Hide();
            }
            if (clickReady == false)
            {
                clickReady = true;
                delayTime = CheckDoubleTime;
            }
            else
            {
                clickReady = false;
                // Update lowers delayTime every frame, so with the default 0.3 a second click 0.2
                // s later fires the event. A click at 0.4 s finds the window already cleared and
                // opens a new one instead.
                if (delayTime > 0)
                {
                    //双击
                    OnDoubleClicked();
                }
                else
                {
                    //双击超时

                }
            }

        }

        private void OnClicked()
        {

        }

        private void OnDoubleClicked()
        {
            // Clicks can still call OnBtnClick while the component is disabled, so the event is
            // suppressed here.
            if (enabled == false)
            {
                return;
            }
            if (this.OnBgDoubleClick != null)
            {
                this.OnBgDoubleClick();
            }
        }
        
        void Update()
        {
            delayTime -= Time.deltaTime;
            if (clickReady == true && delayTime <= 0)
            {
                OnClicked();
                clickReady = false;
                //单击
            }
        }
    }
}
