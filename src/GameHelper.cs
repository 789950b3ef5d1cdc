/*
 * Stateless UI, animation, timing and formatting helpers behind a lazily created singleton reached
 * through Init, with CaculateTime static. They swap toggle-button sprites, clamp and convert
 * vectors, and query animator layer 0. They also wait in unscaled time, build sprites from
 * textures, raycast one canvas for UI hits, hash bytes with MD5 and format seconds as clock text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameHelper
{

    private static GameHelper init;

    private GameHelper()
    {

    }

    /// <summary>
    /// Created on first access, and the private constructor makes Init the only way to get an
    /// instance.
    /// </summary>
    public static GameHelper Init
    {

        get
        {
            if (init == null)
            {
                init = new GameHelper();
            }
            return init;
        }

    }


    public SpriteState GetPressedSprite(Sprite sprite)
    {
        // Only pressedSprite is set; the other state sprites stay null.
        SpriteState state = new SpriteState();
        state.pressedSprite = sprite;
        return state;
    }


    public void SetToggleButton(Button btn, Sprite nor, Sprite nor_on, Sprite prs, Sprite prs_on, bool isopen)
    {
        if (isopen)
        {
            btn.image.sprite = nor;
            btn.spriteState = GetPressedSprite(nor_on);

        }
        else
        {
            btn.image.sprite = prs;
            btn.spriteState = GetPressedSprite(prs_on);

        }
    }

    /// <summary>
    /// 判断当前对象活跃 空为false
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public bool IsValid(GameObject go)
    {
        return (go != null && go.activeSelf);
    }


    /// <summary>
    /// x*x , y*y , z*z
    /// </summary>
    /// <param name="orig"></param>
    /// <param name="factor"></param>
    /// <returns></returns>
    public Vector3 VectorMultiply(Vector3 orig, Vector3 factor)
    {
        return new Vector3(orig.x * factor.x, orig.y * factor.y, orig.z * factor.z);
    }

    /// <summary>
    /// convert Vector3 - Vector2
    /// </summary>
    /// <param name="vector"></param>
    /// <returns></returns>
    public Vector2 ToVector2(Vector3 vector)
    {
        return new Vector2(vector.x, vector.y);
    }

    /// <summary>
    /// //鼠标边界裁剪最大，最小值
    /// </summary>
    /// <param name="value1"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public Vector2 Clamp(Vector2 value1, Vector2 min, Vector2 max)
    {
        // Max is applied before min, so when min exceeds max the result is min. For example, x = 5
        // with max.x = 3 and min.x = 8 becomes 3 and then 8.
        float x = value1.x;
        x = (x > max.x) ? max.x : x;
        x = (x < min.x) ? min.x : x;
        float y = value1.y;
        y = (y > max.y) ? max.y : y;
        y = (y < min.y) ? min.y : y;
        return new Vector2(x, y);
    }

    /// <summary>
    /// 动画最后一帧循环次数
    /// </summary>
    /// <param name="stateName"></param>
    /// <param name="am"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public bool IsLastFrame(string stateName, Animator am, int count = 1)
    {
        // Only layer 0 is checked. The integer part of normalizedTime counts completed loops, so
        // count = 2 is true once the state has played through twice.
        AnimatorStateInfo stateInfo = am.GetCurrentAnimatorStateInfo(0);
        return stateInfo.IsName(stateName) && stateInfo.normalizedTime >= count;
    }

    /// <summary>
    /// 判断动画
    /// </summary>
    /// <param name="stateName"></param>
    /// <param name="am"></param>
    /// <returns></returns>
    public bool IsAnimatorClip(string stateName, Animator am)
    {
        return am.GetCurrentAnimatorStateInfo(0).IsName(stateName);
    }


    /// <summary>
    /// Uses realtimeSinceStartup, so the full wait elapses even with Time.timeScale at 0. It yields
    /// once per frame and can overshoot by up to one frame.
    /// </summary>
    public IEnumerator WaitForRealSeconds(float time)
    {
        float _start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < _start + time)
        {
            yield return null;
        }
    }


    /// <summary>
    /// 获取延迟时间
    /// </summary>
    /// <param name="factor">是否获取到延迟的时间(游戏走一帧的时间)</param>
    /// <returns></returns>
    public float UnscaleDeltaTime(float factor = 0.05f)
    {
        // Caps the unscaled frame time, so a 0.2 s hitch returns 0.05 and per-frame steps don't
        // jump after a stall.
        if (Time.unscaledDeltaTime > factor)
        {
            return factor;
        }
        else
        {
            return Time.unscaledDeltaTime;
        }
    }


    /// <summary>
    /// 图片转为Sprite
    /// </summary>
    /// <param name="texture"></param>
    /// <returns></returns>
    public Sprite CreateSprite(Texture2D texture)
    {
        // The sprite spans the whole texture with a centred pivot.
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    public Sprite CreateSprite(UnityEngine.Object obj)
    {
        // An object that is not a Texture2D becomes null here, and the other overload then throws
        // on texture.width.
        return CreateSprite(obj as Texture2D);
    }


    /// <summary>
    /// 判断点击UI
    /// </summary>
    /// <param name="canvas"></param>
    /// <param name="screenPosition"></param>
    /// <returns></returns>
    public bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        eventDataCurrentPosition.position = screenPosition;

        // Only this canvas is tested. Its object must carry a GraphicRaycaster or the next call
        // throws NullReferenceException.
        GraphicRaycaster uiRaycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();

        List<RaycastResult> results = new List<RaycastResult>();
        uiRaycaster.Raycast(eventDataCurrentPosition, results);

        return results.Count > 0;
    }

    //MD5加密
    public byte[] GetMD5(byte[] bytesToSave)
    {
        using (MD5 md5 = MD5.Create())
        {
            return md5.ComputeHash(bytesToSave);
        }
    }



    /// <summary>
    /// Splits seconds into whole hours, minutes and seconds, truncating fractions and padding each
    /// to two digits. For example, 3725.9 gives 1 h with 125.9 left, then 2 min with 5.9 left, so
    /// "01:02:05". With showHour false, 125 gives "02:05", but any nonzero hour forces the
    /// three-part form.
    /// </summary>
    public static string CaculateTime(float totalTime, bool showHour = true)
    {
        int hour = 0;
        int minute = 0;
        int second = 0;

        string hourStr = string.Empty;
        string minuteStr = string.Empty;
        string secondStr = string.Empty;

        if (totalTime >= 3600)
        {
            hour = (int)(totalTime / 3600);
            totalTime -= hour * 3600;
        }

        if (totalTime >= 60)
        {
            minute = (int)(totalTime / 60);
            totalTime -= minute * 60;
        }

        second = (int)(totalTime);

        hourStr = hour.ToString("D2");
        minuteStr = minute.ToString("D2");
        secondStr = second.ToString("D2");

        if (showHour || hour > 0)
            return string.Format("{0}:{1}:{2}", hourStr, minuteStr, secondStr);
        else
            return string.Format("{0}:{1}", minuteStr, secondStr);
    }




}
