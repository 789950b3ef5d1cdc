/*
 * Shared static settings: fixed constants plus screen state that AdaptiveHelper sets the first
 * time it runs. The stored screen size gives CurrentAspect, and from it SizeFactor and
 * ScaleFactor, which measure how far the screen is from the 720x1280 shape.
 */
using UnityEngine;
using System.Text;

public static class Config
{
    //前期固定参数
    public const string IOS_APP_ID = "YOUR_IOS_APP_ID";

    //资源版本
    public const int DATA_VERSION_ID = 17;
    //这个不规范，应该放到DataVersion里面的，但请不要乱动了，争取全部替换
    public static readonly byte[] DATA_KEY = Encoding.UTF8.GetBytes("YOUR_DATA_KEY_16");

    //邮箱
    public const string Email = "support@mail.example";

    public const string WinDealUpLoadUrl = "http://game-server.example:8090/save-with-type";
    public const string WinDealLoadUrl = "http://game-server.example:8090/get-with-type?type={0}";
    public const int WinDealDraw1LocalCount = 110;
    public const int WinDealDraw3LocalCount = 21;
    public const int VunglePlayCount = 3;
    public const string BannerControllerUrl = "https://ad-storage.example/solitairead/solitaireAd.xml";
    public const string DailyChallengeUrl = "http://game-server.example:8090/get-everyday?date={0}&type={1}";
    public const int ScreenWidth = 720;
    public const int ScreenHeight = 1280;
    public const int RandomMultiple = 100;

    /// <summary>
    /// Screen size in pixels; the 480x800 defaults give CurrentAspect 0.6 until AdaptiveHelper
    /// writes the real size.
    /// </summary>
    public static int ScreenWidthS = 480;
    public static float ScreenWidthR = 480;
    public static int ScreenHeightS = 800;
    public static float ScreenHeightR = 800;
    //以720作为目标尺寸 1280比720=16:9 960:540 720:405 480:270
    public static readonly Vector2 ScreenCenter = new Vector2(400, 240);

    //苹果版
    public const string Config_Version_ID = "151";
    public const string Config_KEY = "YOUR_CONFIG_KEY_";

    //长宽的评估 0.642 iPhone5s 0.653 华为 0.75 安卓 1.33 iPad
    public const float NormalAspect = 0.5625f;

    //长宽系数,0.1的差距大概形象1.1倍的大小
    public static float CurrentAspect
    {
        get
        {
            // The float cast avoids integer division; 1080 / 1920 gives 0.5625.
            return (float)ScreenWidthS / ScreenHeightS;
        }
    }
    public static float SizeFactor
    {
        get
        {
            // Grows 0.6 per unit of aspect difference: 0.75 gives 1.1125, and about 0.4615 gives
            // about 0.939.
            return (CurrentAspect - NormalAspect) * 0.6f + 1;
        }
    }

    //长宽系数,0.1的差距大概形象1.1倍的大小
    public static float WidthAspect
    {
        get
        {
            // 720 over the stored width; a width of 1080 gives about 0.667.
            return 720f / ScreenWidthS;
        }
    }
    public static float HeightAspect
    {
        get
        {
            // 1280 over the stored height; a height of 1920 gives about 0.667.
            return 1280f / ScreenHeightS;
        }
    }

    public static SizeType SizeType = SizeType.None;

    /// <summary>
    /// Written by AdaptiveHelper only when IsSetLocalPostion is on; each such instance overwrites
    /// it with the same value.
    /// </summary>
    public static Vector2 LocalPostionAspect { get; set; }

    public static ScaleType ScaleType = ScaleType.None;

    public static float ScaleFactor
    {
        get
        {
            return (CurrentAspect - NormalAspect) * 0.6f + 1;
        }
    }

    /// <summary>
    /// Once true, AdaptiveHelper stops reading Screen, so the stored size does not follow later
    /// rotation or resolution changes.
    /// </summary>
    public static bool IsCalcSize = false;
    public static bool IsCalcScale = false;
    
  
    //计算宽度模式的宽度
    public static float CalcWidth = (Screen.height * 720) / Screen.width;
    //计算高度模式的宽度
    public static float LandscapeCalcWidth = (Screen.height * 1280) / Screen.width;

    /// <summary>
    /// Computed once when the class is first used, from the screen size at that moment.
    /// </summary>
    public static Vector3 CurrentScreenCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
}
