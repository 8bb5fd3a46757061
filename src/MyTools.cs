/*
 * Gathers unrelated static helpers used across the game: device ID, a key/value Hashtable builder,
 * UTF-8 file reading and writing, reparenting variants, stat formulas, time and string formatting,
 * and rounding. The methods share no state. The equipment formulas appear twice: CalcRoleProperty
 * adds four equipment levels onto a role, and CalcEquipmentProperty returns the same numbers for
 * one equipment type. The two must be changed together to stay consistent. Every equipment curve
 * uses the same shape: a flat value at level 0, doubling every five levels with linear steps up to
 * level 21, then linear growth.
 */
using System;
using System.Text;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Globalization;


public static class MyTools
{
    // 数据库目录
    public static string dbFolder = "dbFolder";

    /// <summary>
    /// 获取设备唯一标识
    /// </summary>
    /// <returns></returns>
    public static string GetDeviceID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// 创建哈希表
    /// </summary>
    /// <param name="parmList"></param>
    /// <returns></returns>
    public static Hashtable CreateHash(params object[] parmList)
    {
        // Arguments are read as alternating key and value; the key is turned into a string.
        Hashtable hash = new Hashtable();
        for (int i = 0; i < parmList.Length; i += 2)
        {
            // An odd argument count throws at parmList[i + 1], a repeated key makes Hashtable.Add
            // throw, and a null key throws on ToString.
            hash.Add(parmList[i].ToString(), parmList[i + 1]);
        }
        return hash;
    }

    /// <summary>
    /// 文件相关
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string ReadStringFromFile(string path)
    {
        try
        {
            // A missing file is reported as an IOException, the same type as the other read
            // failures, so callers can catch one exception type.
            if (!File.Exists(path))
            {
                throw new IOException("File not exists!");
            }
            // Any IOException here reaches the caller; the catch below only passes it on.
            using (FileStream readStream = new FileStream(path, FileMode.Open))
            {
                StreamReader readWriter = new StreamReader(readStream, Encoding.UTF8);
                string content = readWriter.ReadToEnd();
                readWriter.Close();
                readWriter.Dispose();
                readStream.Close();
                readStream.Dispose();
                return content;
            }
        }
        catch (IOException ioExp)
        {
            throw ioExp;
        }
    }

    public static string ReadDecryptStringFromFile(string path)
    {
        try
        {
            if (!File.Exists(path))
            {
                throw new IOException("File not exists!");
            }
            using (FileStream readStream = new FileStream(path, FileMode.Open))
            {
                StreamReader readWriter = new StreamReader(readStream, Encoding.UTF8);
                string content = readWriter.ReadToEnd();
                readWriter.Close();
                readWriter.Dispose();
                readStream.Close();
                readStream.Dispose();
                return content;
            }
        }
        catch (IOException ioExp)
        {
            throw ioExp;
        }
    }

    /// <summary>
    /// FileMode.Create replaces an existing file or creates a new one. Encoding.UTF8 makes the
    /// writer put a byte-order mark at the start.
    /// </summary>
    public static void WriteStringToFile(string path, string text)
    {
        try
        {
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                StreamWriter readWriter = new StreamWriter(stream, Encoding.UTF8);
                readWriter.Write(text);
                readWriter.Flush();
                readWriter.Close();
                readWriter.Dispose();
                stream.Close();
                stream.Dispose();
            }
        }
        catch (IOException ioExp)
        {
            throw ioExp;
        }
    }

    public static void WriteEncryptStringToFile(string path, string text)
    {
        try
        {
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                StreamWriter readWriter = new StreamWriter(stream, Encoding.UTF8);
                // Only the EncryptTool.Encrypt result of the text is written; the raw text never
                // reaches the file.
                readWriter.Write(EncryptTool.Encrypt(text));
                readWriter.Flush();
                readWriter.Close();
                readWriter.Dispose();
                stream.Close();
                stream.Dispose();
            }
        }
        catch (IOException ioExp)
        {
            throw ioExp;
        }
    }

    /// <summary>
    /// 父子关系相关
    /// </summary>
    /// <param name="child"></param>
    /// <param name="parent"></param>
    /// <param name="enable"></param>
    public static void AddChild_ClearAll(Transform child, Transform parent, bool enable)
    {
        // Setting Transform.parent keeps the world pose, so the local values are reset afterwards
        // to place the child at the parent's origin with identity rotation and unit scale.
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
        child.gameObject.SetActive(enable);
    }
    /// <summary>
    /// Declared with this, so it can also be called as child.AddChild_ClearPos(parent, enable);
    /// rotation and scale keep the values computed during reparenting.
    /// </summary>
    public static void AddChild_ClearPos(this Transform child, Transform parent, bool enable)
    {
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.gameObject.SetActive(enable);
    }
    public static void AddChild_ClearRot(Transform child, Transform parent, bool enable)
    {
        child.parent = parent;
        child.localEulerAngles = Vector3.zero;
        child.gameObject.SetActive(enable);
    }
    public static void AddChild_ClearPosRot(Transform child, Transform parent, bool enable)
    {
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.gameObject.SetActive(enable);
    }
    public static void AddChild_ClearPosScale(Transform child, Transform parent, bool enable)
    {
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localScale = Vector3.one;
        child.gameObject.SetActive(enable);
    }
    public static void AddChild_ClearPosScaleAndKeepRot(Transform child, Transform parent, bool enable)
    {
        // The local rotation is saved before reparenting because assigning parent recomputes local
        // values to keep the world pose. Restoring it keeps the same rotation relative to the new
        // parent.
        Vector3 originRot = child.localEulerAngles;
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localEulerAngles = originRot;
        child.localScale = Vector3.one;
        child.gameObject.SetActive(enable);
    }
    public static void AddChild_ClearNothing(Transform child, Transform parent, bool enable)
    {
        child.parent = parent;
        child.gameObject.SetActive(enable);
    }


    /// <summary>
    /// 战力相关计算
    /// </summary>
    /// <param name="lefthandatk"></param>
    /// <param name="righthandatk"></param>
    /// <param name="def"></param>
    /// <param name="hp"></param>
    /// <param name="cri"></param>
    /// <param name="evd"></param>
    /// <param name="atkspeed"></param>
    /// <returns></returns>
    public static int CalcFightPoint(float lefthandatk, float lefthandatkratio, float righthandatk, float righthandatkratio, float def, float hp, float cri, float evd, float atkspeed)
    {
        // Weighted sum truncated down: left-hand attack counts fully times its ratio, right-hand
        // only 0.3 of its product. Defence weighs 200, evasion 300, speed 50, crit 25 and hp 1;
        // e.g. def 10 alone contributes 2000.
        return Mathf.FloorToInt(lefthandatk * lefthandatkratio * 1f + righthandatk * righthandatkratio * 0.3f + def * 200f + hp * 1 + cri * 25 + evd * 300 + atkspeed * 50);
    }

    /// <summary>
    /// 根据装备属性计算角色属性
    /// </summary>
    /// <returns></returns>
    public static DyRole CalcRoleProperty()
    {
        // Equipment levels come from the role with static ID 1, while the bonuses are added onto
        // the role of the currently chosen character.
        DyRole role = LocalDataService.GetDyRoleByStId(UIManager.playerInfo.character);
        DyRole playerRole = LocalDataService.GetDyRoleByStId(1);
        // equipment1
        {
            // Level 0 gives a flat base value. Levels 1 to 21 double every 5 levels with linear
            // steps in between. Levels above 21 grow linearly from the 16320 of level 21.
            if (playerRole.equipment1 == 0)
            {
                role.hp += 800;
            }
            else if (playerRole.equipment1 <= 21)
            {
                if (playerRole.equipment1 == 1 || playerRole.equipment1 == 6 || playerRole.equipment1 == 11 || playerRole.equipment1 == 16 || playerRole.equipment1 == 21)
                {
                    // Milestone levels 1, 6, 11, 16 and 21 are exact powers: level 6 gives 1020 *
                    // 2 = 2040, level 21 gives 1020 * 16 = 16320.
                    role.hp += (int)(1020 * Mathf.Pow(2, (playerRole.equipment1 - 1f) / 5f));
                }
                else
                {
                    // Level 3: floor(2/5) = 0, so 1020 * 1.4 = 1428. Level 8: floor(7/5) = 1, so 2
                    // * 1020 * 1.4 = 2856. At a milestone the fraction is 0, so this also gives
                    // the milestone values.
                    role.hp += (int)(Mathf.Pow(2, Mathf.Floor((playerRole.equipment1 - 1f) / 5f)) * 1020 * ((playerRole.equipment1 - 1f) / 5f - Mathf.Floor((playerRole.equipment1 - 1f) / 5f) + 1));
                }
            }
            else
            {
                // e.g. level 26 gives 16320 * 2 = 32640.
                role.hp += (int)(16320 * ((playerRole.equipment1 - 21f) / 5f + 1));
            }
        }
        // equipment2
        {
            // Same curve as equipment1 with a base of 100 instead of 1020: level 0 gives 80, level
            // 1 gives 100, level 21 gives 1600.
            if (playerRole.equipment2 == 0)
            {
                role.def += 80;
            }
            else if (playerRole.equipment2 <= 21)
            {
                if (playerRole.equipment2 == 1 || playerRole.equipment2 == 6 || playerRole.equipment2 == 11 || playerRole.equipment2 == 16 || playerRole.equipment2 == 21)
                {
                    role.def += (int)(100 * Mathf.Pow(2, (playerRole.equipment2 - 1f) / 5f));
                }
                else
                {
                    role.def += (int)(Mathf.Pow(2, Mathf.Floor((playerRole.equipment2 - 1f) / 5f)) * 100 * ((playerRole.equipment2 - 1f) / 5f - Mathf.Floor((playerRole.equipment2 - 1f) / 5f) + 1));
                }
            }
            else
            {
                // Level 26 adds 1600 * 2 = 3200.
                role.def += 1600 * ((playerRole.equipment2 - 21f) / 5f + 1);
            }
        }
        // equipment3
        {
            // Evasion grows by 0.5 per level, e.g. level 10 adds 5; the hp part below is one fifth
            // of the equipment1 curve, so level 0 gives 160.
            role.evd += 0.5f * playerRole.equipment3;;
            if (playerRole.equipment3 == 0)
            {
                role.hp += 160;
            }
            else if (playerRole.equipment3 <= 21)
            {
                if (playerRole.equipment3 == 1 || playerRole.equipment3 == 6 || playerRole.equipment3 == 11 || playerRole.equipment3 == 16 || playerRole.equipment3 == 21)
                {
                    role.hp += (int)(1020 * Mathf.Pow(2, (playerRole.equipment3 - 1f) / 5f) * 0.2f);
                }
                else
                {
                    role.hp += (int)((Mathf.Pow(2, Mathf.Floor((playerRole.equipment3 - 1f) / 5f)) * 1020 * ((playerRole.equipment3 - 1f) / 5f - Mathf.Floor((playerRole.equipment3 - 1f) / 5f) + 1)) * 0.2f);
                }
            }
            else
            {
                role.hp += (int)(16320 * ((playerRole.equipment3 - 21f) / 5f + 1) * 0.2f);
            }
        }
        // equipment4
        {
            // Each level adds one bullet; the defence part below is one fifth of the equipment2
            // curve, so level 0 gives 16 and level 6 gives 40.
            role.bullet += playerRole.equipment4;
            if (playerRole.equipment4 == 0)
            {
                role.def += 16;
            }
            else if (playerRole.equipment4 <= 21)
            {
                if (playerRole.equipment4 == 1 || playerRole.equipment4 == 6 || playerRole.equipment4 == 11 || playerRole.equipment4 == 16 || playerRole.equipment4 == 21)
                {
                    role.def += (int)(100 * Mathf.Pow(2, (playerRole.equipment4 - 1f) / 5f) * 0.2f);
                }
                else
                {
                    role.def += (int)(Mathf.Pow(2, Mathf.Floor((playerRole.equipment4 - 1f) / 5f)) * 100 * ((playerRole.equipment4 - 1f) / 5f - Mathf.Floor((playerRole.equipment4 - 1f) / 5f) + 1) * 0.2f);
                }
            }
            else
            {
                role.def += (int)(1600 * ((playerRole.equipment4 - 21f) / 5f + 1) * 0.2f);
            }
        }
        return role;
    }

    /// <summary>
    /// Returns two values whose meaning depends on type. Types 1 and 2 put hp or def in slot 0 and
    /// 0 in slot 1. Type 3 puts evasion in slot 0 and hp in slot 1. Type 4 puts bullets in slot 0
    /// and def in slot 1. Any other type returns both slots as 0.
    /// </summary>
    public static float[] CalcEquipmentProperty(int type, int level)
    {
        float[] property = new float[2];

        switch (type)
        {
            case 1:// +hp
                {
                    if (level == 0)
                    {
                        property[0] = 800;
                    }
                    else if (level <= 21)
                    {
                        if (level == 1 || level == 6 || level == 11 || level == 16 || level == 21)
                        {
                            property[0] = (int)(1020 * Mathf.Pow(2, (level - 1f) / 5f));
                        }
                        else
                        {
                            property[0] = (int)(Mathf.Pow(2, Mathf.Floor((level - 1f) / 5f)) * 1020 * ((level - 1f) / 5f - Mathf.Floor((level - 1f) / 5f) + 1));
                        }
                    }
                    else
                    {
                        property[0] = (int)(16320 * ((level - 21f) / 5f + 1));
                    }

                    property[1] = 0;
                }
                break;
            case 2:// +def
                {
                    if (level == 0)
                    {
                        property[0] = 80;
                    }
                    else if (level <= 21)
                    {
                        if (level == 1 || level == 6 || level == 11 || level == 16 || level == 21)
                        {
                            property[0] = (int)(100 * Mathf.Pow(2, (level - 1f) / 5f));
                        }
                        else
                        {
                            property[0] = (int)(Mathf.Pow(2, Mathf.Floor((level - 1f) / 5f)) * 100 * ((level - 1f) / 5f - Mathf.Floor((level - 1f) / 5f) + 1));
                        }
                    }
                    else
                    {
                        property[0] = (int)(1600 * ((level - 21f) / 5f + 1));
                    }
                    
                    property[1] = 0;
                }
                break;
            case 3:// +hp +evd
                {
                    // E.g. level 1 returns {0.5, 204}: 0.5 evasion and one fifth of 1020 hp.
                    property[0] = 0.5f * level;

                    if (level == 0)
                    {
                        property[1] = 160;
                    }
                    else if (level <= 21)
                    {
                        if (level == 1 || level == 6 || level == 11 || level == 16 || level == 21)
                        {
                            property[1] = (int)(1020 * Mathf.Pow(2, (level - 1f) / 5f) * 0.2f);
                        }
                        else
                        {
                            property[1] = (int)(Mathf.Pow(2, Mathf.Floor((level - 1f) / 5f)) * 1020 * ((level - 1f) / 5f - Mathf.Floor((level - 1f) / 5f) + 1) * 0.2f);
                        }
                    }
                    else
                    {
                        property[1] = (int)(16320 * ((level - 21f) / 5f + 1) * 0.2f);
                    }
                }
                break;
            case 4:// +def +bullet
                {
                    // E.g. level 6 returns {6, 40}: six bullets and one fifth of 200 defence.
                    property[0] = level;

                    if (level == 0)
                    {
                        property[1] = 16;
                    }
                    else if (level <= 21)
                    {
                        if (level == 1 || level == 6 || level == 11 || level == 16 || level == 21)
                        {
                            property[1] = (int)(100 * Mathf.Pow(2, (level - 1f) / 5f) * 0.2f);
                        }
                        else
                        {
                            property[1] = (int)(Mathf.Pow(2, Mathf.Floor((level - 1f) / 5f)) * 100 * ((level - 1f) / 5f - Mathf.Floor((level - 1f) / 5f) + 1) * 0.2f);
                        }
                    }
                    else
                    {
                        property[1] = (int)(1600 * ((level - 21f) / 5f + 1) * 0.2f);
                    }
                }
                break;
        }

        return property;
    }
    
    /// <summary>
    /// 根据武器当前的Lv和武器阶数，返回当前Lv到下一Lv所需的经验
    /// </summary>
    /// <returns></returns>
    public static int GetWeaponExpByLevelAndIndex(int level, int index)
    {
        // Level enters through a cubic term softened by the 0.35 power, and index scales the
        // result by index^0.6. Level 1, index 1: (0.02 + 0.04) * 10 = 0.6, 0.6^0.35 ≈ 0.836, times
        // 33 ≈ 27.6, floored to 27. Level 0 gives 0.
        return Mathf.FloorToInt(Mathf.Pow((0.02f * Mathf.Pow(level, 3) + 0.04f * Mathf.Pow(level, 2)) * 10, 0.35f) * 33 * Mathf.Pow(index, 0.6f));
    }

    /// <summary>
    /// 时间相关
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    public static string FormatSecondsToMMSS(int seconds)
    {
        // Minutes are not capped at 59 and are zero-padded only below 10: 125 gives "02:05", 3725
        // gives "62:05".
        string formatMinutes = (seconds / 60) >= 0 && (seconds / 60) < 10 ? ("0" + (seconds / 60).ToString()) : (seconds / 60).ToString();
        string formatSeconds = (seconds % 60) >= 0 && (seconds % 60) < 10 ? ("0" + (seconds % 60).ToString()) : (seconds % 60).ToString();
        return formatMinutes + ":" + formatSeconds;
    }

    public static string ParseSecondsToHHMMSS(int seconds)
    {
        string HH = (seconds / 3600) >= 10 ? (seconds / 3600).ToString() : "0" + (seconds / 3600).ToString();
        // Minutes are taken from what remains after the hours parsed back from HH: 3725 gives HH
        // "01", MM (3725 - 3600) / 60 = 2 as "02", SS "05", so "01:02:05".
        string MM = ((seconds - 3600 * int.Parse(HH)) / 60) >= 10 ? ((seconds - 3600 * int.Parse(HH)) / 60).ToString() : "0" + ((seconds - 3600 * int.Parse(HH)) / 60).ToString();
        string SS = (seconds % 60) >= 10 ? (seconds % 60).ToString() : "0" + (seconds % 60).ToString();

        return HH + ":" + MM + ":" + SS;
    }

    public static Color ParseStringToColor(string s)
    {
        string[] ss = s.Split(',');
        // Expects "r,g,b" on a 0 to 255 scale. Fewer than three parts throws.
        return new Color(float.Parse(ss[0], CultureInfo.InvariantCulture) / 255, float.Parse(ss[1], CultureInfo.InvariantCulture) / 255, float.Parse(ss[2], CultureInfo.InvariantCulture) / 255);
    }

    public static Vector3 ParseStringToVector3(string s)
    {
        string[] ss = s.Split(',');
        // Parsing with the invariant culture means "1.5,2,3" reads the same whatever the device's
        // decimal separator is. Fewer than three parts throws.
        return new Vector3(float.Parse(ss[0], CultureInfo.InvariantCulture), float.Parse(ss[1], CultureInfo.InvariantCulture), float.Parse(ss[2], CultureInfo.InvariantCulture));
    }

    public static string FormatMaterialName(int id)
    {
        // Builds a three-character code from 100 - id: id 95 gives "005", id 80 gives "020".
        if ((100 - id) < 10)
        {
            return string.Concat("00", 100 - id);
        }
        else
        {
            return string.Concat("0", 100 - id);
        }
    }

    public static string FormatMaterialName(StMaterial stMaterial)
    {
        if ((100 - stMaterial.id) < 10)
        {
            // Prefixes the three-character code with 5 - quality: quality 3 and id 95 give "2005".
            return string.Concat(5 - stMaterial.quality, "00", 100 - stMaterial.id);
        }
        else
        {
            return string.Concat(5 - stMaterial.quality, "0", 100 - stMaterial.id);
        }
    }

    public static string FormatWeaponName(StGun stGun)
    {
        if ((100 - stGun.id) < 10)
        {
            // Same scheme as materials: quality 4 and id 80 give "1020".
            return string.Concat(5 - stGun.quality, "00", 100 - stGun.id);
        }
        else
        {
            return string.Concat(5 - stGun.quality, "0", 100 - stGun.id);
        }
    }


    public static double Round(double value, int digit)
    {
        double vt = Math.Pow(10, digit);

        // Adding 0.5 and flooring rounds halves upward: Round(1.236, 2) gives floor(124.1) / 100 =
        // 1.24, and Round(-1.5, 0) gives -1.
        double vx = Math.Floor((value * vt) + 0.5);

        return vx / vt;
    }
    
}
