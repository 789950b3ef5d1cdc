/*
 * Gathers fixed game values in one place: the version string, gravity, a 10 by 10 grid of 48-unit
 * cells, ranges for the horizontal and vertical disappear rates, coin amounts, the standard-mode
 * score base, card scales and color tables.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Data
{
    public class GameConfig
    {
        // 当前版本号
        public const string Version = "1.0.1";

        // 重力加速度
        public const float G = -2200f;

        // 牌组的行数
        public const int ROW = 10;

        // 牌组的列数
        public const int COLUMN = 10;

        // 每张牌的宽度
        public const int WIDTH = 48;

        // 每张牌的高度
        public const int HEIGHT = 48;

        // 横向消除率的最小取值
        public const float DISAPPEAR_RATE_H_MIN = 0.9f;

        // 横向消除率的最大取值
        public const float DISAPPEAR_RATE_H_MAX = 1.3f;

        // 纵向消除率的最小取值
        public const float DISAPPEAR_RATE_V_MIN = 0.9f;

        // 纵向消除率的最大取值
        public const float DISAPPEAR_RATE_V_MAX = 1.4f;

        public const int COIN_BOMB = 5;

        public const int COIN_UNDO = 10;

        // 再来勇者消耗的金币
        public const int COIN_SAVEME = 100;

        // 标准计分模式下，消除2张普通牌得分的基准分数
        public const int SCORE_BONUS = 2000;

        /// <summary>
        /// Selecting a card enlarges its x and y by 10% while z stays at 1.
        /// </summary>
        public static Vector3 CardCommonScale = new Vector3(1, 1, 1);
        public static Vector3 CardSelectScale = new Vector3(1.1f, 1.1f, 1);
        /// <summary>
        /// The two-argument Vector3 constructor sets z to 0, so this scale is (1, 1, 0), unlike the
        /// other two.
        /// </summary>
        public static Vector3 CardCollectScale = new Vector3(1, 1);

        // 主界面和游戏界面背景颜色
        public static Color[] BackgroundColor = {
                    new Color(0.039215688f, 0.4f, 0.6039216f),			//彩虹蓝
                    new Color(0.11372549f, 0.6117647f, 0.6039216f),			//彩虹绿
                    new Color(0.0627451f, 0.6039216f, 0.2f),
                    new Color(0.5137255f, 0.61960787f, 0.22745098f),
                    new Color(0.5137255f, 0.47058824f, 0.101960786f),
                    new Color(0.6117647f, 0.15294118f, 0.15294118f)
        };

        /// <summary>
        /// Static, non-readonly Color fields, so any code that assigns them changes the color for
        /// every later reader.
        /// </summary>
        public static Color DailyChallengeNotCompleteColor = new Color(0.33333334f, 0.59607846f, 0.30588236f);
        public static Color DailyChallengeNotReachColor = new Color(0.28627452f, 0.4f, 0.27450982f);
    }
}
