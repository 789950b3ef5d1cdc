using System.Collections.Generic;
using Assets.Scripts.Util;
using UnityEngine;

namespace Language
{
    /// <summary>
    /// UI texts by file and key. A file is the text resource "Language/{file}{suffix}" for
    /// Res.Language (e.g. Language/UI_en), one "Key=Value" a line; "\n" in a value is a line break.
    /// </summary>
    public class LanguageService
    {
        private static LanguageService instance;

        private readonly Dictionary<string, Dictionary<string, string>> files = new Dictionary<string, Dictionary<string, string>>();

        public static LanguageService Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageService();
                }
                return instance;
            }
        }

        /// <summary>
        /// The text of key, formatted with args ({0}, {1}...); defaultValue when the key is missing.
        /// </summary>
        public string GetFromFile(string file, string key, string defaultValue = "", params object[] args)
        {
            string text;
            if (!Load(file).TryGetValue(key, out text))
            {
                text = defaultValue;
            }
            if (args != null && args.Length > 0 && !string.IsNullOrEmpty(text))
            {
                text = string.Format(text, args);
            }
            return text;
        }

        private Dictionary<string, string> Load(string file)
        {
            string path = "Language/" + file + Res.WordsCultureSuffixGet();
            Dictionary<string, string> texts;
            if (files.TryGetValue(path, out texts))
            {
                return texts;
            }
            texts = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>(path);
            if (asset != null)
            {
                foreach (string line in asset.text.Split('\n'))
                {
                    int split = line.IndexOf('=');
                    if (split <= 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).TrimEnd('\r').Replace("\\n", "\n");
                }
            }
            files[path] = texts;
            return texts;
        }
    }
}
