/*
 * Imports player progress and settings once from XML files found near the app's data directory
 * into the PlayerData and CommonSetting singletons. RetrieveDataFromOldVersion returns at once
 * when CommonSetting says no restore is needed; otherwise it sets that flag, derives a directory
 * from Application.persistentDataPath and scans every XML file below it. From files whose name
 * contains 'UserDefault', it pulls single values out with regular expressions rather than an XML
 * parser. GameRoot.Instance.DataSave is called after the scan. CheckDirectory and CheckFiles walk
 * a directory tree recursively and log the text of each file they find.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.IO;

namespace Assets.Scripts.Data
{
    public static class OldDataConfig
    {
        const string FilterPattern = "xmlns(:\\w+)?=\"([^\"]+)\"|xsi(:\\w+)?=\"([^\"]+)\"";
        private const string KeyPatternPrefix = @"__AEData\\[\d\.]+\\__Shared\\";
        const string Key = "YOUR_KEY_HERE";

        /// <summary>
        /// Order matters here. The flag is set before any file is read, so the import is not
        /// attempted again while the flag holds, even if every file fails. Each file has its own
        /// try, so a bad file loses only the values after its first failing conversion.
        /// </summary>
        public static void RetrieveDataFromOldVersion()
        {
            if (CommonSetting.Instance.NotNeedRestoreFromOldVersion)
            {
                return;
            }
            CommonSetting.Instance.NotNeedRestoreFromOldVersion = true;
            UnityUtilities.Debugger.Warn("Start retrieve data from old version ####");
            string pa = Application.persistentDataPath;
            // Drops the last six characters of the persistent data path to get the directory to
            // scan. A path shorter than six characters throws ArgumentOutOfRangeException here,
            // outside any try.
            pa = pa.Substring(0, pa.Length - 6);//计算旧的位置
            if (Directory.Exists(pa))
            {
                DirectoryInfo di = new DirectoryInfo(pa);
                // Searches all subdirectories, so a matching file is read at any depth.
                FileInfo[] files = di.GetFiles("*.xml", SearchOption.AllDirectories);
                UnityUtilities.Debugger.Debug("Find files " + files.Length);
                for (int i = 0; i < files.Length; i++)
                {

                    try
                    {
                        string fileStr = string.Empty;
                        // Case-sensitive substring test on the file name. Every matching file is
                        // processed, so when several match, values from a later file in the array
                        // overwrite earlier ones.
                        if (Regex.IsMatch(files[i].Name, "UserDefault"))
                        {
                            UnityUtilities.Debugger.Debug("match success !");
                            fileStr = File.ReadAllText(files[i].FullName);
                            string pattern = @"<coins>(.*?)</coins>";
                            // The non-greedy group captures the text between the first pair of
                            // opening and closing tags; later occurrences are ignored.
                            // Convert.ToInt32 throws FormatException on text such as '12a' or an
                            // empty value. The catch below then skips every remaining tag of this
                            // file and keeps only the values already assigned.
                            Match m = Regex.Match(fileStr, pattern);
                            if (m.Success)
                            {
                                PlayerData.Instance.Coins = Convert.ToInt32(m.Groups[1].Value);
                                UnityUtilities.Debugger.Debug(String.Format("coins {0}", m.Groups[1].Value));
                            }
                            string pattern1 = @"<maxLevel>(.*?)</maxLevel>";
                            m = Regex.Match(fileStr, pattern1);
                            if (m.Success)
                            {
                                PlayerData.Instance.MaxLevel = Convert.ToInt32(m.Groups[1].Value);
                                UnityUtilities.Debugger.Debug(String.Format("maxLevel {0}", m.Groups[1].Value));
                            }
                            // The same capture-and-convert step repeats: first play, win and both
                            // high-score counts for the one-suit keys, then the same four for the
                            // three-suit keys, each into its own PlayerData property.
                            string pattern2 = @"<onesuit_game_states_played>(.*?)</onesuit_game_states_played>";
                            m = Regex.Match(fileStr, pattern2);
                            if (m.Success)
                            {
                                PlayerData.Instance.OneCardPlayCounts = Convert.ToInt32(m.Groups[1].Value);
                                UnityUtilities.Debugger.Warn(String.Format("OneCardPlayCounts {0}", m.Groups[1].Value));
                            }
                            string pattern3 = @"<onesuit_game_states_won>(.*?)</onesuit_game_states_won>";
                            m = Regex.Match(fileStr, pattern3);
                            if (m.Success)
                            {
                                PlayerData.Instance.OneCardWonCounts = Convert.ToInt32(m.Groups[1].Value);
                                UnityUtilities.Debugger.Debug(String.Format("OneCardWonCounts {0}", m.Groups[1].Value));
                            }
                            string pattern4 = @"<onesuit_game_states_standhighscore>(.*?)</onesuit_game_states_standhighscore>";
                            m = Regex.Match(fileStr, pattern4);
                            if (m.Success)
                            {
                                PlayerData.Instance.OneCardStandardHighScore = Convert.ToInt32(m.Groups[1].Value);
                                UnityUtilities.Debugger.Debug(String.Format("OneCardStandardHighScore {0}", m.Groups[1].Value));
                            }
                            string pattern5 = @"<onesuit_game_states_vegashighscore>(.*?)</onesuit_game_states_vegashighscore>";
                            m = Regex.Match(fileStr, pattern5);
                            if (m.Success)
                            {
                                PlayerData.Instance.OneCardVegasHighScore = Convert.ToInt32(m.Groups[1].Value);
                                UnityUtilities.Debugger.Debug(String.Format("OneCardVegasHighScore {0}", m.Groups[1].Value));
                            }
                            string pattern6 = @"<threesuit_game_states_played>(.*?)</threesuit_game_states_played>";
                            m = Regex.Match(fileStr, pattern6);
                            if (m.Success)
                            {
                                PlayerData.Instance.ThreeCardsPlayCounts = Convert.ToInt32(m.Groups[1].Value);
                                UnityUtilities.Debugger.Debug(String.Format("ThreeCardsPlayCounts {0}", m.Groups[1].Value));
                            }
                            string pattern7 = @"<threesuit_game_states_won>(.*?)</threesuit_game_states_won>";
                            m = Regex.Match(fileStr, pattern7);
                            if (m.Success)
                            {
                                PlayerData.Instance.ThreeCardsWonCounts = Convert.ToInt32(m.Groups[1].Value);
                                UnityUtilities.Debugger.Debug(String.Format("ThreeCardsWonCounts {0}", m.Groups[1].Value));
                            }
                            string pattern8 = @"<threesuit_game_states_standhighscore>(.*?)</threesuit_game_states_standhighscore>";
                            m = Regex.Match(fileStr, pattern8);
                            if (m.Success)
                            {
                                PlayerData.Instance.ThreeCardsStandardHighScore = Convert.ToInt32(m.Groups[1].Value);
                                UnityUtilities.Debugger.Debug(String.Format("ThreeCardsStandardHighScore {0}", m.Groups[1].Value));
                            }
                            string pattern9 = @"<threesuit_game_states_vegashighscore>(.*?)</threesuit_game_states_vegashighscore>";
                            m = Regex.Match(fileStr, pattern9);
                            if (m.Success)
                            {
                                PlayerData.Instance.ThreeCardsVegasHighScore = Convert.ToInt32(m.Groups[1].Value);
                                UnityUtilities.Debugger.Debug(String.Format("ThreeCardsVegasHighScore {0}", m.Groups[1].Value));
                            }
                            string pattern10 = @"<IsPlayMusic>(.*?)</IsPlayMusic>";
                            m = Regex.Match(fileStr, pattern10);
                            if (m.Success)
                            {
                                // Convert.ToBoolean accepts only 'True' or 'False', in any letter
                                // case. Other text, such as '1', throws and ends this file's
                                // import.
                                CommonSetting.Instance.IsMusic = Convert.ToBoolean(m.Groups[1].Value);
                                UnityUtilities.Debugger.Debug(String.Format("IsPlayMusic {0}", m.Groups[1].Value));
                            }
                            string pattern11 = @"<IsPlaySounds>(.*?)</IsPlaySounds>";
                            m = Regex.Match(fileStr, pattern11);
                            if (m.Success)
                            {
                                CommonSetting.Instance.IsSound = Convert.ToBoolean(m.Groups[1].Value);
                                UnityUtilities.Debugger.Debug(String.Format("IsPlaySounds {0}", m.Groups[1].Value));
                            }
                        }
                        else
                        {
                            // XML files whose name does not match are only logged, with their
                            // position counted from one.
                            UnityUtilities.Debugger.Debug(String.Format("####{0} {1}", i + 1, files[i].Name));
                        }
                    }
                    catch (Exception e)
                    {
                        UnityUtilities.Debugger.Debug(String.Format("Retrieve old data from {0} failed by {1}", files[i].Name, e.Message));
                    }


                }
            }
            else
            {
                UnityUtilities.Debugger.Debug("Path not exists");
            }

            UnityUtilities.Debugger.Debug("#######################################################");
            // Called whether or not the directory existed or any value was found.
            GameRoot.Instance.DataSave(string.Empty);
        }

        /// <summary>
        /// Depth-first walk: every subdirectory is handled before the files of the directory
        /// itself. Each recursive call has its own try, so an exception stops only the call where
        /// it surfaces, and the parent continues with its remaining subdirectories and files.
        /// </summary>
        static void CheckDirectory(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    string[] dirs = Directory.GetDirectories(path);
                    for (int i = 0; i < dirs.Length; i++)
                    {
                        CheckDirectory(dirs[i]);
                    }
                    CheckFiles(path);
                }
            }
            catch (Exception e)
            {
                Debug.Log("20:" + e.Message.ToString());
            }

        }

        /// <summary>
        /// Logs the full text of each file directly in dir, not in its subfolders. The first
        /// unreadable file ends the loop for this directory, and the error is logged with the '21:'
        /// prefix.
        /// </summary>
        static void CheckFiles(string dir)
        {
            try
            {
                if (Directory.Exists(dir))
                {
                    string[] fileNames = Directory.GetFiles(dir);
                    for (int i = 0; i < fileNames.Length; i++)
                    {
                        string encryptString = File.ReadAllText(fileNames[i]);
                        Debug.Log(encryptString);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log("21:" + e.Message.ToString());
            }
        }
    }
}
