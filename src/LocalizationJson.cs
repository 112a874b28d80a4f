/*
 * Loads the localized text table for the current language from a JSON file in StreamingAssets into
 * an id-to-text dictionary, and offers Levenshtein-based fuzzy lookup helpers. The language choice
 * lives in ES3 under "currentLanguage"; StartLoadConfigs uses the saved value or, when that fails,
 * maps Steam's game language to a Language value, and each language set pushes the new value
 * through OnLanguageChange. LoadConfigs replaces the whole table and empties three static
 * collections in other classes, and GetConfig loads lazily when the table is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Doozy.Engine.UI;
using LitJson;
using Mgr;
using Steamworks;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Random = UnityEngine.Random;
using FPS_Counter_System;

public class LocalizationJsons :MonoSingleton<LocalizationJsons>
{
    public Dictionary<int, string> configs = new Dictionary<int, string>();
    private ReactiveProperty<int> onLanguageChange;
    private Language currentLanguage;

    protected override void Awake()
    {
        // A second instance destroys its own GameObject and stops, keeping the first.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        Initialize();
        Instance.name = typeof(LocalizationJsons).ToString();
    }
    public ReactiveProperty<int> OnLanguageChange
    {
        get
        {
            if (onLanguageChange == null)
            {
                // Created on first access, so subscribers and the language setter share one
                // property.
                onLanguageChange = new ReactiveProperty<int>();
            }

            return onLanguageChange;
        }
    }

    public Language CurrentLanguage
    {
        get
        {
            // Reads ES3 on every access, defaulting to 0, so a value saved directly to ES3
            // elsewhere is seen at once.
            currentLanguage=(Language)(int)ES3.Load<int>("currentLanguage",0);
            return currentLanguage;
        }
        set
        {
            ES3.Save<int>("currentLanguage", (int)value);
            currentLanguage = value;
            // UniRx ReactiveProperty only publishes changed values, so reassigning the same
            // language notifies no one.
            OnLanguageChange.Value =(int)value;
        }
    }

    public void StartLoadConfigs()
    {
        if (!SteamManager.Initialized)
        {
            Debug.LogError("Steamworks not initialized. Make sure Steam is running and you are logged in.");
            return;
        }

        try
        {
          // The Load without a default throws when no language was saved, sending control to the
          // Steam fallback; an exception from LoadConfigs lands there too.
          Language languae=  (Language)(int)ES3.Load<int>("currentLanguage");
          CurrentLanguage = languae;
            LoadConfigs();
        }
        catch (Exception)
        {
            Debug.LogError("没有语言配置");

            string currentLanguage = SteamApps.GetCurrentGameLanguage();
            Debug.Log("Current user language: " + currentLanguage);

            if (currentLanguage == "schinese")
            {
                CurrentLanguage = Language.cn;
            }
            else if (currentLanguage == "tchinese")
            {
                CurrentLanguage = Language.tc;
            }
            else if (currentLanguage == "english")
            {
                CurrentLanguage = Language.en;
            }
            else if (currentLanguage == "japanese")
            {
                CurrentLanguage = Language.jp;
            }
            else if (currentLanguage == "koreana")
            {
                CurrentLanguage = Language.ko;
            }
            else
            {
                // Any Steam language name not listed falls back to Language.en.
                CurrentLanguage = Language.en;
            }
            LoadConfigs();
        }
    }
    [ContextMenu("ResetTest")]
    public void LoadConfigs()
    {
        configs.Clear();
        // The enum name forms the file name, e.g. Language.en reads Localization_en.json.
        JsonData jd = JsonMapper.ToObject(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Localization_"+CurrentLanguage+".json")));
        foreach (JsonData temp in jd)
        {
            string id = temp["id"].ToString();
            JsonData text = temp["text"];
            // Entries whose text is null are skipped.
            if (text != null)
                try
                {
                    // A duplicate id makes Add throw; the id is logged and the exception rethrown,
                    // aborting the load with the table partly filled.
                    configs.Add(id.CTInt(), text.ToString());
                }
                catch (Exception)
                {
                    Debug.LogError(id);
                    throw;
                }
        }
        PropTips.regexMatchs.Clear();
        StringMgr.attribtuePropitesText.Clear();
        CharacterBattleCtrl.tips.Clear();
    }

    /// <summary>
    /// 获取本地化配置
    /// </summary>
    public string GetConfig(int id)
    {
        // If the file yields no entries, every call rereads it.
        if (configs.Count==0)
        {
            LoadConfigs();
        }
        if (configs.ContainsKey(id))
        {
            return configs[id];
        }
        Debug.Log("丢失文字"+id);
        return "";
    }

    
    
    public static bool IsStringSimilarInDictionary(string targetString, Dictionary<string, int> dictionary, int maxDistance)
    {
        foreach (var kvp in dictionary)
        {
            string key = kvp.Key;
            int distance = ComputeLevenshteinDistance(targetString, key);
            if (distance <= maxDistance)
            {
                return true;
            }
        }
        return false;
    }
    
    public static int ComputeLevenshteinDistance(string source, string target)
    {
        if (string.IsNullOrEmpty(source))
        {
            // An empty or null side costs the other's full length.
            return string.IsNullOrEmpty(target) ? 0 : target.Length;
        }

        if (string.IsNullOrEmpty(target))
        {
            return string.IsNullOrEmpty(source) ? 0 : source.Length;
        }

        // 初始化二维矩阵
        int sourceLength = source.Length;
        int targetLength = target.Length;

        int[,] matrix = new int[sourceLength + 1, targetLength + 1];

        for (int i = 0; i <= sourceLength; i++)
        {
            matrix[i, 0] = i;
        }

        for (int j = 0; j <= targetLength; j++)
        {
            matrix[0, j] = j;
        }

        // 计算最小编辑距离
        for (int i = 1; i <= sourceLength; i++)
        {
            for (int j = 1; j <= targetLength; j++)
            {
                int cost = (target[j - 1] == source[i - 1]) ? 0 : 1;
                // Each cell is the cheapest of deletion, insertion or substitution; e.g. kitten to
                // sitting gives 3, two substitutions and one insertion.
                matrix[i, j] = Mathf.Min(Mathf.Min(matrix[i - 1, j] + 1, matrix[i, j - 1] + 1), matrix[i - 1, j - 1] + cost);
            }
        }

        return matrix[sourceLength, targetLength];
    }

    public static int FindSimilarValueInDictionary(string targetString, Dictionary<string, int> dictionary, int maxDistance)
    {
        foreach (var kvp in dictionary)
        {
            string key = kvp.Key;
            int distance = ComputeLevenshteinDistance(targetString, key);
            if (distance <= maxDistance)
            {
                // Returns the value of the first key within maxDistance in dictionary enumeration
                // order, or -1 when none is close enough.
                return kvp.Value;
            }
        }
        return -1; // 如果没有找到与目标字符串相似的值，返回一个特殊值来表示未找到
    }

}

public class LocalizationConfig
{
    public int id;
    public string text;
    

}
