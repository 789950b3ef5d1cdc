/*
 * Static extension helpers. They create child GameObjects under a parent with a reset local
 * transform, set activity down a whole hierarchy, and parse hex colours. They also append lines to
 * a file, convert dates to Unix-epoch seconds, multiply Vector2s per component, and split or join
 * separator-delimited string lists. The members are independent, and the only shared value is the
 * epoch constant.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using System.Xml.Serialization;

namespace Assets.Scripts.Util
{
    public static class Extension
    {
        /// <summary>
        /// Epoch used by ToUnixTimestamp. Its Kind is Unspecified, and DateTime subtraction ignores
        /// Kind, so a local DateTime yields seconds counted in local time.
        /// </summary>
        private static readonly DateTime BaseTime = new DateTime(1970, 1, 1);

        /// <summary>
        /// Builds a new GameObject under parent with zeroed local rotation and position and unit
        /// scale. An empty layer name inherits the parent's layer. The "Game" tag must be defined
        /// in the project or Unity throws when it is assigned.
        /// </summary>
        public static GameObject AddGo(this GameObject parent, string name = "Go", string layer = "")
        {

            var go = new GameObject
            {
                layer = layer.Length > 0 ? LayerMask.NameToLayer(layer) : parent.layer,
                name = name,
                tag = "Game",
                transform = { parent = parent.transform, localEulerAngles = Vector3.zero, localPosition = Vector3.zero, localScale = Vector3.one }
            };

            return go;
        }

        /// <summary>
        /// Unlike the other overload, this one keeps the object's local rotation and returns the
        /// object passed in.
        /// </summary>
        public static GameObject AddGo(this GameObject parent, GameObject go, string name = "Go", string layer = "")
        {
            go.layer = layer.Length > 0 ? LayerMask.NameToLayer(layer) : parent.layer;
            go.name = name;
            go.tag = "Game";
            // Assigning parent directly keeps the world pose, so the next two lines are what snap
            // the object onto the parent.
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            return go;
        }


        public static void SetactivateForAllChildren(this GameObject go, bool state)
        {
            DeactivateChildren(go, state);
        }

        /// <summary>
        /// Sets go itself and then recurses depth-first through every descendant, so each child's
        /// own activeSelf changes, not just its effective activity.
        /// </summary>
        static void DeactivateChildren(GameObject go, bool state)
        {
            go.SetActive(state);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Transform t = go.transform.GetChild(i);
                DeactivateChildren(t.gameObject, state);
            }
        }

        /// <summary>
        /// Reads the first six characters as RRGGBB hex pairs with alpha 1. For example, "FF8000"
        /// gives (1, 128/255, 0). A leading '#' is not accepted, and fewer than six characters
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static Color ParseColor(this string txt)
        {
            var r = int.Parse(txt.Substring(0, 2), NumberStyles.AllowHexSpecifier) / 255f;
            var g = int.Parse(txt.Substring(2, 2), NumberStyles.AllowHexSpecifier) / 255f;
            var b = int.Parse(txt.Substring(4, 2), NumberStyles.AllowHexSpecifier) / 255f;
            return new Color(r, g, b);
        }

        /// <summary>
        /// Same RRGGBB parsing, with alpha given directly in the 0–1 range.
        /// </summary>
        public static Color ParseColor(this string txt, float a)
        {
            var r = int.Parse(txt.Substring(0, 2), NumberStyles.AllowHexSpecifier) / 255f;
            var g = int.Parse(txt.Substring(2, 2), NumberStyles.AllowHexSpecifier) / 255f;
            var b = int.Parse(txt.Substring(4, 2), NumberStyles.AllowHexSpecifier) / 255f;
            return new Color(r, g, b, a);
        }

        /// <summary>
        /// Appends info plus a newline to path//name, creating the file when it is missing. The
        /// directory must already exist.
        /// </summary>
        public static void CreateFile(string path,string name,string info)
        {
            StreamWriter sw;
            FileInfo t = new FileInfo(path + "//" + name);
            if (!t.Exists)
            {
                sw = System.IO.File.CreateText(path + "//" + name);
            }
            else
            {
                sw = t.AppendText();
            }
            sw.WriteLine(info);
            sw.Close();
            sw.Dispose();
        }


        /// <summary>
        /// Example: new DateTime(1970, 1, 2) returns 86400.0, and fractional seconds are kept.
        /// </summary>
        public static double ToUnixTimestamp(this DateTime d)
        {
            TimeSpan span = (d - Extension.BaseTime);
            return span.TotalSeconds;
        }


        /// <summary>
        /// x*x , y*y
        /// </summary>
        /// <param name="res"></param>
        /// <param name="des"></param>
        /// <returns></returns>
        public static Vector2 Vector2Multiply(this Vector2 res, Vector2 des)
        {
            return new Vector2(res.x * des.x, res.y * des.y);
        }


        /// <summary>
        /// 用分隔符分割数据 转string类型List
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static List<string> ToListInt(this string src,char split = '_')
        {

            // Segments stay strings with no parsing. Null or empty input gives an empty list, and
            // empty segments are kept, so "a__b" gives ["a", "", "b"].
            List<string> ids = new List<string>();

            if (string.IsNullOrEmpty(src))
            {
                return ids;
            }

            string[] array = src.Split(split);
            for (int i = 0; i < array.Length; i++)
            {
                ids.Add(array[i]);
            }

            return ids;
        }


        /// <summary>
        /// Each item is followed by split, then one final character is cut off. With the default
        /// "_", ["1","2"] becomes "1_2_" and then "1_2". A null or empty list gives an empty
        /// string.
        /// </summary>
        public static string ListIntToString(this List<string> source,string split = "_")
        {

            string result = string.Empty;

            if (source != null && source.Count > 0)
            {
                for (int i = 0; i < source.Count; i++)
                {
                    result = result + source[i] + split;
                }
                result = result.Substring(0, result.Length - 1);
            }

            return result;
        }




    }
}
