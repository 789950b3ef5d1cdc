/*
 * Loads every sprite, sound clip and prefab under fixed Resources folders when the class is first
 * used, keys each one by its asset name, and answers lookups by name with an optional language
 * suffix. Static field initializers run before the static constructor, so the six sprite maps
 * already exist when it groups them into Textures under folder keys. Language, set by Intial,
 * drives both suffix methods, and SpriteGet uses one of them to pick a localised sprite.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Util
{
    public static class Res
    {
        public static SystemLanguage Language;

        /// <summary>
        /// Maps a folder key to that folder's name-to-sprite map. SpriteGet searches it.
        /// </summary>
        public static Dictionary<string, Dictionary<string, Sprite>> Textures = new Dictionary<string, Dictionary<string, Sprite>>();
        /// <summary>
        /// Asset names must be unique within each folder, or ToDictionary throws and the class
        /// fails to initialise.
        /// </summary>
        public static Dictionary<string, Sprite> GameScreen = Resources.LoadAll<Sprite>("Textures/GameScreen/GamePage_Solitaire").ToDictionary(s => s.name);
        public static Dictionary<string, Sprite> Moregame = Resources.LoadAll<Sprite>("Textures/Moregame").ToDictionary(s => s.name);
        public static Dictionary<string, Sprite> QuitScreen = Resources.LoadAll<Sprite>("Textures/QuitScreen").ToDictionary(s => s.name);
        public static Dictionary<string, Sprite> Setting = Resources.LoadAll<Sprite>("Textures/Setting").ToDictionary(s => s.name);
        public static Dictionary<string, Sprite> TRoot = Resources.LoadAll<Sprite>("Textures/TRoot").ToDictionary(s => s.name);
        public static Dictionary<string, Sprite> DailyChallenge = Resources.LoadAll<Sprite>("Textures/DailyChallenge").ToDictionary(s => s.name);

        public static readonly Dictionary<string, AudioClip> AudioClips = Resources.LoadAll<AudioClip>("Sounds").ToDictionary(s => s.name);

        public static Font DefalutFont = null;

        public static Dictionary<string, GameObject> GameObjects = Resources.LoadAll<GameObject>("Prefabs").ToDictionary(s => s.name);

        /// <summary>
        /// Textures.Add throws on a duplicate key, so each folder key must be added only once.
        /// </summary>
        static Res()
        {
            DefalutFont = Resources.GetBuiltinResource<Font>("Arial.ttf");
            
            Textures.Add("GameScreen", GameScreen);
            Textures.Add("Moregame", Moregame);
            Textures.Add("QuitScreen", QuitScreen);
            Textures.Add("Setting", Setting);
            Textures.Add("TRoot", TRoot);
            Textures.Add("DailyChallenge", DailyChallenge);
        }

        /// <summary>
        /// Until this runs, Language keeps its enum default, which is not Chinese, so both suffix
        /// methods give their non-Chinese results.
        /// </summary>
        public static void Intial()
        {
            Language = Application.systemLanguage;
            Language = SystemLanguage.English;
        }

        /// <summary>
        /// Only SystemLanguage.Chinese gives _ch. Every other value gives _en, including
        /// ChineseSimplified and ChineseTraditional.
        /// </summary>
        public static string WordsCultureSuffixGet()
        {
            string cultureExpanded = string.Empty;
            if (Language == SystemLanguage.Chinese)
            {
                cultureExpanded = "_ch";
            }
            else
            {
                cultureExpanded = "_en";
            }
            return cultureExpanded;
        }

        /// <summary>
        /// For any language other than Chinese this returns no suffix, so the plain sprite name is
        /// the default art.
        /// </summary>
        public static string SpriteCultureSuffixGet()
        {
            string cultureExpanded = string.Empty;
            if (Language == SystemLanguage.Chinese)
            {
                cultureExpanded = "_chn";
            }
            return cultureExpanded;
        }

        /// <summary>
        /// Returns null for an empty name, an unknown folder or a missing sprite. Example:
        /// SpriteGet("Setting", "btn", true) with Language set to Chinese looks up "btn_chn" in the
        /// Setting map.
        /// </summary>
        public static Sprite SpriteGet(string directoryName, string name, bool isCurrentUICulture = false)
        {
            Sprite result = null;
            if (string.IsNullOrEmpty(name)) return result;

            if (isCurrentUICulture)
            {
                name = name + SpriteCultureSuffixGet();
            }

            if (string.IsNullOrEmpty(directoryName))
            {
                // With no folder given, the maps are searched in Textures' enumeration order and
                // the first one holding the name wins.
                List<KeyValuePair<string, Dictionary<string, Sprite>>> list = Textures.ToList();
                for (int i = 0; i < list.Count; i++)
                {
                    Dictionary<string, Sprite> temp = list[i].Value;
                    if (temp.ContainsKey(name))
                    {
                        result = temp[name];
                        break;
                    }
                }
            }
            else if (Textures.ContainsKey(directoryName))
            {
                Dictionary<string, Sprite> list = Textures[directoryName];
                if (list.ContainsKey(name))
                {
                    result = list[name];
                }
            }

            return result;
        }
    }
}
