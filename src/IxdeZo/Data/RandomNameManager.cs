/**
 * C#脚本：RandomNameManager.cs
 * 类名：RandomNameManager
 * 用途：随机数据生成管理
 */

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

namespace IxdeZo.Data
{
    /// <summary>
    /// Singleton. The part tables and the forbidden list are only filled by InitLocalData, so it
    /// must run before any name is generated or checked. Every generator picks keys from 1 to Count
    /// in a table, so each table's IDs must run without gaps from 1. For example, a table of 3
    /// entries needs IDs 1, 2 and 3.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RandomNameManager : Singleton<RandomNameManager>
    {
        /// <summary>
        /// 上一次生成的模式
        /// </summary>
        int lastGenerateMode;
        /// <summary>
        /// 西方名字包含
        /// </summary>
        public Dictionary<int, string> WesternPart = new Dictionary<int, string>();

        /// <summary>
        /// 东方男包含
        /// </summary>
        public Dictionary<int, string> EasternMalePart = new Dictionary<int, string>();

        /// <summary>
        /// 东方女包含
        /// </summary>
        public Dictionary<int, string> EasternFemalePart = new Dictionary<int, string>();

        /// <summary>
        /// 英文名姓
        /// </summary>
        public Dictionary<int, string> EngNPart = new Dictionary<int, string>();

        /// <summary>
        /// 英文名字
        /// </summary>
        public Dictionary<int, string> EngAPart = new Dictionary<int, string>();

        //=====================================================================

        /// <summary>
        /// 禁止使用的单词
        /// </summary>
        public List<string> ForbiddenString = new List<string>();

        public RandomNameManager()
        {

        }

        /// <summary>
        /// Loads name parts first and forbidden words second; neither step depends on the other.
        /// The part dictionaries are added to without being cleared, so a second call with the same
        /// data throws ArgumentException on the repeated IDs.
        /// </summary>
        public override void InitLocalData()
        {
            InitializeAllRandomNameInfo();
            InitializeAllForbiddenStrings();
        }

        /// <summary>
        /// 初始化所有随机名字信息
        /// </summary>
        void InitializeAllRandomNameInfo()
        {
            string tempName;
            // Each row goes to one table by Type, and IDs must be unique within a type. Type 4
            // fills EngAPart and type 5 fills EngNPart.
            foreach (RandomNameData randomData in MonoSingleton<LocalData>.Instance.RandomNameDataList)
            {
                tempName = randomData.Name;
                switch (randomData.Type)
                {
                    // 西方姓
                    case 1:
                        WesternPart.Add(randomData.ID, tempName);
                        break;
                    // 东方男
                    case 2:
                        EasternMalePart.Add(randomData.ID, tempName);
                        break;
                    // 东方女
                    case 3:
                        EasternFemalePart.Add(randomData.ID, tempName);
                        break;
                    // 英文别名
                    case 4:
                        EngAPart.Add(randomData.ID, tempName);
                        break;
                    // 英文正名
                    case 5:
                        EngNPart.Add(randomData.ID, tempName);
                        break;
                    // Rows with any other Type are dropped without error.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 初始化各种非法字符串信息
        /// </summary>
        private void InitializeAllForbiddenStrings()
        {
            // Reads the ForbiddenNamesInfo text asset from Resources and splits it on commas only,
            // so spaces or line breaks next to a word stay part of that entry. The result replaces
            // the whole list rather than adding to it.
            TextAsset mytxtData = Resources.Load<TextAsset>("ForbiddenNamesInfo");
            string[] wordList = mytxtData.text.Split(',');
            ForbiddenString = wordList.ToList();
        }

        //=======================================================

        /// <summary>
        /// 生成一个随机的名字(随机算法)
        /// </summary>
        public string GenerateARandomName()
        {
            // The integer overload of Random.Range excludes its upper bound, so mode is 0 to 5.
            // Because lastGenerateMode starts at 0, the first call never uses mode 0: a first draw
            // of 0 becomes 3. Mode 3 therefore gets extra weight.
            int mode = UnityEngine.Random.Range(0, 6);
            // A draw equal to the previous mode is moved to the mode below it, or to 3 when it
            // is 0, so the same mode is not used twice in a row.
            if (mode == lastGenerateMode)
            {
                if (mode == 0)
                {
                    mode = 3;
                }
                else
                {
                    mode = lastGenerateMode - 1;
                }
            }
            // Stores the adjusted mode, so the next call compares against the mode that was
            // actually used.
            lastGenerateMode = mode;
            switch (mode)
            {
                // 西方 姓+名 格式 
                case 0:
                    return GenerateInMode0();
                // 东方 名+姓 or 姓名 格式 
                case 1:
                    return GenerateInMode1();
                // 东方 名+名 男+男
                case 2:
                    return GenerateInMode2();
                // 东方 名+名 女+女
                case 3:
                    return GenerateInMode3();
                // 欧氏名前+姓后
                case 4:
                    return GenerateInMode4();
                // 欧氏名后+姓前
                case 5:
                    return GenerateInMode5();
                default:
                    return "一个错误";
            }

        }

        /// <summary>
        /// 西方 姓+名 格式 
        /// </summary>
        public string GenerateInMode0()
        {
            // Two independent draws from WesternPart joined by a middle dot. Both halves can be
            // the same part; for example, with 3 entries, n and a each range from 1 to 3 and may
            // match.
            string name_N = string.Empty;
            string name_A = string.Empty;
            int n = UnityEngine.Random.Range(1, WesternPart.Count + 1);
            int a = UnityEngine.Random.Range(1, WesternPart.Count + 1);
            name_N = WesternPart[n];
            name_A = WesternPart[a];
            return name_N + "·" + name_A;
        }

        /// <summary>
        /// 东方 名+姓 or 姓名 格式 
        /// </summary>
        public string GenerateInMode1()
        {
            // Both index branches draw one WesternPart entry and one EasternMalePart entry.
            int index = UnityEngine.Random.Range(0, 2);
            int n = 0, a = 0;
            string name_N = string.Empty;
            string name_A = string.Empty;
            if (index == 0)
            {
                n = UnityEngine.Random.Range(1, WesternPart.Count + 1);
                a = UnityEngine.Random.Range(1, EasternMalePart.Count + 1);
                name_N = WesternPart[n];
                name_A = EasternMalePart[a];
            }
            else if (index == 1)
            {
                n = UnityEngine.Random.Range(1, WesternPart.Count + 1);
                a = UnityEngine.Random.Range(1, EasternMalePart.Count + 1);
                name_N = WesternPart[n];
                name_A = EasternMalePart[a];
            }
            // Values 0 to 3. A 0 gives the western part then the eastern part, and a 1 gives the
            // reverse. A 2 or 3 gives the dotted form, so that form comes up half the time.
            int randomType = UnityEngine.Random.Range(0, 4);
            if (randomType == 0)
            {
                return name_N + name_A;
            }
            else if (randomType == 1)
            {
                return name_A + name_N;
            }
            else if (randomType == 2 || randomType == 3)
            {
                return name_N + "·" + name_A;
            }
            else
                return "一个错误";
        }
        /// <summary>
        /// 东方 名+名 男+男
        /// </summary>
        public string GenerateInMode2()
        {
            // Two independent draws from the male table, joined with no separator. The same part
            // may appear twice.
            int n = UnityEngine.Random.Range(1, EasternMalePart.Count + 1);
            int a = UnityEngine.Random.Range(1, EasternMalePart.Count + 1);
            string name_N = EasternMalePart[n];
            string name_A = EasternMalePart[a];
            return name_N + name_A;
        }
        /// <summary>
        /// 东方 名+名 女+女
        /// </summary>
        public string GenerateInMode3()
        {
            // Same as the male version, but it draws both parts from EasternFemalePart.
            int n = UnityEngine.Random.Range(1, EasternFemalePart.Count + 1);
            int a = UnityEngine.Random.Range(1, EasternFemalePart.Count + 1);
            string name_N = EasternFemalePart[n];
            string name_A = EasternFemalePart[a];
            return name_N + name_A;
        }
        /// <summary>
        /// 欧氏名前+姓后
        /// </summary>
        public string GenerateInMode4()
        {
            // Seven pairings. Each one uses EngAPart, so an empty EngAPart throws
            // KeyNotFoundException whichever pairing is drawn.
            int index = UnityEngine.Random.Range(0, 7);
            int n = 0, a = 0;
            string name_N = string.Empty;
            string name_A = string.Empty;
            switch (index)
            {
                //东方女名+西方别名
                case 0:
                    n = UnityEngine.Random.Range(1, EasternFemalePart.Count + 1);
                    a = UnityEngine.Random.Range(1, EngAPart.Count + 1);
                    name_N = EasternFemalePart[n];
                    name_A = EngAPart[a];
                    break;
                //西方别名+东方女名
                case 1:
                    a = UnityEngine.Random.Range(1, EasternFemalePart.Count + 1);
                    n = UnityEngine.Random.Range(1, EngAPart.Count + 1);
                    name_A = EasternFemalePart[a];
                    name_N = EngAPart[n];
                    break;
                //东方男名+西方别名
                case 2:
                    n = UnityEngine.Random.Range(1, EasternMalePart.Count + 1);
                    a = UnityEngine.Random.Range(1, EngAPart.Count + 1);
                    name_N = EasternMalePart[n];
                    name_A = EngAPart[a];
                    break;
                //西方别名+东方男名
                case 3:
                    a = UnityEngine.Random.Range(1, EasternMalePart.Count + 1);
                    n = UnityEngine.Random.Range(1, EngAPart.Count + 1);
                    name_A = EasternMalePart[a];
                    name_N = EngAPart[n];
                    break;
                //西方名+西方别名
                case 4:
                    n = UnityEngine.Random.Range(1, WesternPart.Count + 1);
                    a = UnityEngine.Random.Range(1, EngAPart.Count + 1);
                    name_N = WesternPart[n];
                    name_A = EngAPart[a];
                    break;
                //西方别名+西方名
                case 5:
                    a = UnityEngine.Random.Range(1, WesternPart.Count + 1);
                    n = UnityEngine.Random.Range(1, EngAPart.Count + 1);
                    name_A = WesternPart[a];
                    name_N = EngAPart[n];
                    break;
                //西方别名+西方正名
                case 6:
                    a = UnityEngine.Random.Range(1, EngNPart.Count + 1);
                    n = UnityEngine.Random.Range(1, EngAPart.Count + 1);
                    name_A = EngNPart[a];
                    name_N = EngAPart[n];
                    break;
            }
            // The result is always name_N followed by name_A. Cases 1, 3, 5 and 6 fill name_N from
            // EngAPart so that part comes first.
            return name_N + name_A;
        }
        /// <summary>
        /// 欧氏名后+姓前
        /// </summary>
        public string GenerateInMode5()
        {
            // Mirrors the EngAPart version, but every pairing uses EngNPart instead, and an empty
            // EngNPart throws. Case 6 puts EngNPart before EngAPart.
            int index = UnityEngine.Random.Range(0, 7);
            int n = 0, a = 0;
            string name_N = string.Empty;
            string name_A = string.Empty;
            switch (index)
            {
                //东方女名+西方正名
                case 0:
                    n = UnityEngine.Random.Range(1, EasternFemalePart.Count + 1);
                    a = UnityEngine.Random.Range(1, EngNPart.Count + 1);
                    name_N = EasternFemalePart[n];
                    name_A = EngNPart[a];
                    break;
                //西方正名+东方女名
                case 1:
                    a = UnityEngine.Random.Range(1, EasternFemalePart.Count + 1);
                    n = UnityEngine.Random.Range(1, EngNPart.Count + 1);
                    name_A = EasternFemalePart[a];
                    name_N = EngNPart[n];
                    break;
                //东方男名+西方正名
                case 2:
                    n = UnityEngine.Random.Range(1, EasternMalePart.Count + 1);
                    a = UnityEngine.Random.Range(1, EngNPart.Count + 1);
                    name_N = EasternMalePart[n];
                    name_A = EngNPart[a];
                    break;
                //西方正名+东方男名
                case 3:
                    a = UnityEngine.Random.Range(1, EasternMalePart.Count + 1);
                    n = UnityEngine.Random.Range(1, EngNPart.Count + 1);
                    name_A = EasternMalePart[a];
                    name_N = EngNPart[n];
                    break;
                //西方名+西方正名
                case 4:
                    n = UnityEngine.Random.Range(1, WesternPart.Count + 1);
                    a = UnityEngine.Random.Range(1, EngNPart.Count + 1);
                    name_N = WesternPart[n];
                    name_A = EngNPart[a];
                    break;
                //西方正名+西方名
                case 5:
                    a = UnityEngine.Random.Range(1, WesternPart.Count + 1);
                    n = UnityEngine.Random.Range(1, EngNPart.Count + 1);
                    name_A = WesternPart[a];
                    name_N = EngNPart[n];
                    break;
                //西方正名+西方别名
                case 6:
                    a = UnityEngine.Random.Range(1, EngAPart.Count + 1);
                    n = UnityEngine.Random.Range(1, EngNPart.Count + 1);
                    name_A = EngAPart[a];
                    name_N = EngNPart[n];
                    break;
            }
            // Cases 1, 3, 5 and 6 fill name_N from EngNPart so that part comes first in the joined
            // string.
            return name_N + name_A;
        }


        /// <summary>
        /// 判断指定的字符串是否包含了指定的字符(非法字符)
        /// </summary>
        /// <param name="s">需要判断的字符串</param>
        public bool IsNameContainForbiddenWord(string s)
        {
            // Ordinal, case-sensitive substring test against each list entry; an empty list
            // returns false. For example, with an entry "ab", "xaby" is flagged but "xABy" is not.
            bool result = false;
            for (int i = 0; i < ForbiddenString.Count; i++)
            {
                if (s.Contains(ForbiddenString[i]))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 判断名字是否包含空格或其他符号
        /// </summary>
        public bool IsNameContainBlankOrSomeOhterSymbol(string s)
        {

            // Checks for only the space and seven symbols: ! % & # @ ( ). The else-if chain stops
            // at the first one found, and any other character, such as a tab or a full-width
            // space, passes.
            bool result = false;
            if (s.Contains(" "))
            {
                result = true;
            }
            else if (s.Contains("!"))
            {
                result = true;
            }
            else if (s.Contains("%"))
            {
                result = true;
            }
            else if (s.Contains("&"))
            {
                result = true;
            }
            else if (s.Contains("#"))
            {
                result = true;
            }
            else if (s.Contains("@"))
            {
                result = true;
            }
            else if (s.Contains("("))
            {
                result = true;
            }
            else if (s.Contains(")"))
            {
                result = true;
            }


            return result;
        }


        /// <summary>
        /// 将非法字符全部转换为自定义字符(我们自己的需求)
        /// </summary>
        /// <param name="s">需要换的字符串</param>
        /// <returns>换的结果</returns>
        public string CopeWithForbiddenWord(string s)
        {
            // Entries are applied in list order, and each one replaces every occurrence, matching
            // case exactly. An earlier replacement can hide a later entry: with "ab" listed before
            // "abc", "abcd" becomes "***cd" and "abc" no longer matches.
            for (int i = 0; i < ForbiddenString.Count; i++)
            {
                if (s.Contains(ForbiddenString[i]))
                {
                    s = s.Replace(ForbiddenString[i], "***");
                }
            }
            return s;
        }
    }


    /// <summary>
    /// 序列化类型:随机数据
    /// </summary>
    [System.Serializable]
    public class RandomNameData
    {
        /// <summary>
        /// ID is the key within the table chosen by Type, and within that type it must count up
        /// from 1 with no gaps. Type values 1 to 5 pick the table, and any other value is ignored.
        /// </summary>
        public int ID;
        public string Name;
        public int Type;
    }

    /// <summary>
    /// 序列化类型:违禁词汇数据
    /// </summary>
    [System.Serializable]
    public class ForbiddenNameData
    {
        /// <summary>
        /// Serializable record of an ID and a word.
        /// </summary>
        public int ID;
        public string Name;
    }
}
