/*
 * Adjusts a UI element or object to how far the device aspect ratio is from 0.5625. The first Init
 * in a session copies the screen size into Config and classifies the screen as matching, wider
 * (CalcWidth) or taller (CalcHeight); later instances reuse that result through Config.IsCalcSize.
 * Each enabled option then stretches size, anchored position, scale or 3D scale along one axis by
 * Config.SizeFactor or ScaleFactor, or publishes a shared ratio in Config.LocalPostionAspect. Init
 * runs from Start, and each call scales from the current values, so calling it again applies the
 * factor a second time.
 */
using UnityEngine;

public class AdaptiveHelper : MonoBehaviour
{
    //是否设置尺寸
    public bool IsSetSize;
    //是否设置本地位移
    public bool IsSetLocalPostion;
    /// <summary>
    /// 是否设置anchored
    /// </summary>
    public bool IsSetAnchoredPosition;
    //只设置scale时用
    public SetScaleType SetScaleType;
    //3D物体是不是通用
    public bool IsSetWith3DObject;
    /// <summary>
    /// Scale after adjustment; it stays the zero vector when no scale option runs.
    /// </summary>
    public Vector3 LocalScale { get; set; }
    // Use this for initialization
    void Start()
    {
        Init();
    }
    /// <summary>
    /// 处理长宽比
    /// </summary>
    public void Init()
    {



        // Examples: 1080x1920 gives 0.5625, so None; 1536x2048 gives 0.75, so CalcWidth; 1080x2340
        // gives about 0.4615, so CalcHeight.
        if (!Config.IsCalcSize) {
            Config.ScreenWidthS = Screen.width;
            Config.ScreenHeightS = Screen.height;

            if (Mathf.Abs(Config.NormalAspect - Config.CurrentAspect) < 0.01f)
            {
                //0.1f还不够大
                Config.SizeType = SizeType.None;
            }
            else if (Config.NormalAspect < Config.CurrentAspect)
            {
                //宽度调高
                Config.SizeType = SizeType.CalcWidth;
            }
            else
            {
                //高度调宽
                Config.SizeType = SizeType.CalcHeight;
            }
            Config.IsCalcSize = true;

        }
        if (IsSetSize)
        {
            RectTransform rectTransform = GetComponent<RectTransform>();
            Vector2 sizeDelta = rectTransform.sizeDelta;
            switch (Config.SizeType)
            {
                case SizeType.None:
                    break;
                case SizeType.CalcWidth:
                    // On a 0.75 screen SizeFactor is 1.1125, so a width of 400 becomes 445.
                    rectTransform.sizeDelta = new Vector2(sizeDelta.x * Config.SizeFactor, sizeDelta.y);
                    break;
                case SizeType.CalcHeight:
                    // On a 0.4615 screen SizeFactor is about 0.939, so dividing makes the element
                    // taller: a height of 100 becomes about 106.5.
                    rectTransform.sizeDelta = new Vector2(sizeDelta.x, sizeDelta.y / Config.SizeFactor);
                    break;
                default:
                    break;
            }
        }

        if (IsSetLocalPostion)
        {
            // Moves nothing here; it only stores a ratio in Config, with the 1/factor on y for
            // wider screens and on x for taller ones.
            switch (Config.SizeType)
            {
                case SizeType.None:
                    Config.LocalPostionAspect = Vector2.one;
                    break;
                case SizeType.CalcWidth:
                    Config.LocalPostionAspect = new Vector2(1f, 1f / Config.SizeFactor);
                    break;
                case SizeType.CalcHeight:
                    Config.LocalPostionAspect = new Vector2(1f / Config.SizeFactor, 1f);
                    break;
                default:
                    break;
            }
        }

        if (IsSetAnchoredPosition)
        {
            RectTransform rectTransform = GetComponent<RectTransform>();
            Vector2 anchoredPosition = rectTransform.anchoredPosition;
            switch (Config.SizeType)
            {
                case SizeType.None:
                    break;
                case SizeType.CalcWidth:
                    // Same scheme as the size branch, applied to the anchored position.
                    rectTransform.anchoredPosition = new Vector2(anchoredPosition.x * Config.SizeFactor, anchoredPosition.y);
                    break;
                case SizeType.CalcHeight:
                    rectTransform.anchoredPosition = new Vector2(anchoredPosition.x, anchoredPosition.y / Config.SizeFactor);
                    break;
                default:
                    break;
            }
        }

        //用于特殊物体
        switch (SetScaleType)
        {
            // ScaleFactor uses the same formula as SizeFactor, so the numbers match the size
            // examples.
            case SetScaleType.All:
                Vector3 allscale = transform.localScale;
                switch (Config.SizeType)
                {
                    case SizeType.None:
                        break;
                    case SizeType.CalcWidth:
                        transform.localScale = new Vector3(allscale.x * Config.ScaleFactor, allscale.y, allscale.z);
                        break;
                    case SizeType.CalcHeight:
                        transform.localScale = new Vector3(allscale.x, allscale.y / Config.ScaleFactor, allscale.z);
                        break;
                    default:
                        break;
                }
                LocalScale = transform.localScale;

                break;
            // OnlyHeight changes scale only on taller screens, and OnlyWidth only on wider ones.
            case SetScaleType.OnlyHeight:
                Vector3 hscale = transform.localScale;
                switch (Config.SizeType)
                {
                    case SizeType.None:
                        break;
                    case SizeType.CalcWidth:

                        break;
                    case SizeType.CalcHeight:
                        transform.localScale = new Vector3(hscale.x, hscale.y / Config.ScaleFactor, hscale.z);
                        break;
                    default:
                        break;
                }
                LocalScale = transform.localScale;

                break;
            case SetScaleType.OnlyWidth:
                Vector3 wscale = transform.localScale;
                switch (Config.SizeType)
                {
                    case SizeType.None:
                        break;
                    case SizeType.CalcWidth:
                        transform.localScale = new Vector3(wscale.x * Config.ScaleFactor, wscale.y, wscale.z);
                        break;
                    case SizeType.CalcHeight:

                        break;
                    default:
                        break;
                }
                LocalScale = transform.localScale;
                break;
            default:
                break;
        }

        // Acts only on taller screens and divides x and y alike. With a factor of about 0.939, a
        // scale of 1 becomes about 1.065, and z keeps its depth.
        if (IsSetWith3DObject)
        {
            Vector3 wscale = transform.localScale;
            switch (Config.SizeType)
            {
                case SizeType.None:
                    
                    break;
                case SizeType.CalcWidth:
                  
                    break;
                case SizeType.CalcHeight:
                    transform.localScale = new Vector3(wscale.x / Config.ScaleFactor, wscale.y / Config.ScaleFactor, wscale.z);
                    break;
                default:
                    break;
            }
            LocalScale = transform.localScale;
        }
    }

}
