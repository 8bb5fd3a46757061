/*
 * Static helpers shared across the game: turning second counts into clock or day strings,
 * converting between Unix seconds and DateTime, GZip decompression through SharpZipLib, NGUI
 * widget setup (layer, texture, alpha, label text), character checks on names, request logging and
 * an MD5 hex digest. The methods keep no state of their own. The only internal reuse is that the
 * countdown formatters share _getFormatTimeString for zero padding, IsInToday and UnixTimeToString
 * build on FromUnixTime, and DecompressToStr decodes as UTF-8 the bytes that Decompress returns.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System.IO;
using ICSharpCode.SharpZipLib;
using System.Globalization;

namespace CommonUtilities
{
    //////////////////////////utils///////////////////////////////////////
    public static class Utils
    {
        /// <summary>
        /// Builds H:MM:SS from seconds. Hours wrap at 24, so 90061 gives 1:01:01 and the day is
        /// dropped; only minutes and seconds are zero padded.
        /// </summary>
        public static string ts2HMS(long ts)
        {
            var hour = ts / 3600 % 24;
            ts = ts % 3600;
            var minute = ts / 60;
            var se = ts % 60;
            return string.Format("{0}:{1:00}:{2:00}", hour, minute, se);
        }
        /// <summary>
        /// Hours are not wrapped, and sp is placed after the H and M units. With 3725 and sp " "
        /// this gives 1H 02M 05S, or 1H 2M 5S when fixzero is false.
        /// </summary>
        public static string ts2HSMWithUnit(long ts, string sp = "", bool fixzero = true)
        {
            var hour = ts / 3600;
            ts = ts % 3600;
            var minute = ts / 60;
            var se = ts % 60;

            if (fixzero)
            {
                return string.Format("{0}H{3}{1:00}M{4}{2:00}S", hour, minute, se, sp, sp);
            }
            else
            {
                return string.Format("{0}H{3}{1}M{4}{2}S", hour, minute, se, sp, sp);
            }
        }

        /// <summary>
        /// Hours are not wrapped and seconds are dropped by integer division, so 3725 gives 1h 02m.
        /// </summary>
        public static string ts2HM(long ts)
        {
            var hour = ts / 3600;
            ts = ts % 3600;
            var minute = ts / 60;
            return string.Format("{0}h {1:00}m", hour, minute);
        }

        /// <summary>
        /// Splits seconds into days, hours within the day and minutes, and leaves seconds off. For
        /// example, 90061 gives 1d 1h 1m with no padding.
        /// </summary>
        public static string ts2DHM(long ts)
        {
            var hour = ts / 3600;
            var day = hour / 24;
            hour = hour % 24;
            ts = ts % 3600;
            var minute = ts / 60;
            return string.Format("{0}d {1}h {2}m", day, hour, minute);
        }

        /// <summary>
        /// Uses the same split as ts2DHM, but also hands back each part through the out parameters.
        /// </summary>
        public static string ts2SeperateDHM(long ts, out int d, out int h, out int m)
        {
            var hour = (int)(ts / 3600);
            var day = hour / 24;
            hour = hour % 24;
            ts = ts % 3600;
            var minute = (int)ts / 60;
            // A negative minute is raised to 0 here, while day and hour are left as computed.
            minute = Mathf.Clamp(minute, 0, minute);
            d = day;
            h = hour;
            m = minute;

            return string.Format("{0}d {1}h {2}m", day, hour, minute);
        }

        /// <summary>
        /// Extension that treats the int as seconds since the Unix epoch and returns a DateTime of
        /// UTC kind.
        /// </summary>
        public static System.DateTime FromUnixTime(this int unixTime)
        {
            System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            return epoch.AddSeconds(unixTime);
        }

        /// <summary>
        /// Compares year, month and day in UTC, so near midnight the answer can differ from the
        /// local calendar day.
        /// </summary>
        public static bool IsInToday(this int unixTime)
        {
            var now = System.DateTime.UtcNow;
            var date = FromUnixTime(unixTime);
            return now.Year == date.Year &&
                   now.Month == date.Month &&
                   now.Day == date.Day;
        }

        /// <summary>
        /// DateTime subtraction ignores Kind, so a local time is counted as if it were UTC.
        /// Convert.ToInt32 rounds the seconds to the nearest integer and throws OverflowException
        /// outside the int range.
        /// </summary>
        public static int ToUnixTime(this System.DateTime date)
        {
            System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            return System.Convert.ToInt32((date - epoch).TotalSeconds);
        }

        /// <summary>
        /// Inflates the first length bytes of gzip and decodes the whole result as UTF-8.
        /// </summary>
        public static string DecompressToStr(byte[] gzip, int length)
        { 
            byte[] decompressBytes = Decompress(gzip, length);
            return Encoding.UTF8.GetString(decompressBytes, 0, decompressBytes.Length); 
        }
        /// <summary>
        /// Reads the GZip stream in 4096-byte chunks into a growing MemoryStream until Read returns
        /// 0, then returns a copy of what was collected. Only the first length bytes of gzip are
        /// used as input.
        /// </summary>
        public static byte[] Decompress(byte[] gzip, int length)
        {
            Stream stream = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(new MemoryStream(gzip, 0, length));
            byte[] buffer = new byte[4096];
            MemoryStream memStream = new MemoryStream();
            int rdLength = 0;
            do
            {
                // A read failure is logged with its stack trace and then rethrown unchanged, so
                // callers still receive the original exception.
                try
                {
                    rdLength = stream.Read(buffer, 0, 4096);

                }
                catch(System.Exception ex)
                {
                    Debug.Log("Exception: " + ex.ToString()); 
                    Debug.Log(ex.StackTrace.ToString());
                    throw;
                }
                if (rdLength > 0)
                {
                    memStream.Write(buffer, 0, rdLength);
                }

            } while (rdLength > 0);
            return memStream.ToArray();
        }

        /// <summary>
        /// Sets the layer on go itself and on each object below it that has a UIWidget. Children
        /// without a widget keep their layer, and because GetComponentsInChildren skips inactive
        /// objects by default, inactive widgets keep theirs too.
        /// </summary>
        public static void SetLayerRecursively(GameObject go, int layer)
        {
            go.layer = layer;
            var components = go.GetComponentsInChildren<UIWidget>();
            foreach (var i in components) 
            {
                i.gameObject.layer = layer;
            }
        }

        /// <summary>
        /// Loads a texture from Resources and shows it on an NGUI UITexture. A null widget is
        /// ignored, and an empty path or a failed load clears the material instead.
        /// </summary>
        public static void SetTexture(UITexture ut, string path, bool topLeft = true, bool makePixelPerfect = true)
        {
            if (ut == null) return;

            Texture2D tex = null;
            if (!string.IsNullOrEmpty(path))
            {
                tex = Resources.Load(path, typeof(Texture)) as Texture2D;
            }

            if (tex == null)
            {
                ut.material = null;
                return;
            }

            // A material is created only when the widget has none; an existing material is reused
            // and only its main texture is swapped.
            if (ut.material == null)
            {
                Shader shader = Shader.Find("Unlit/Transparent Colored");
                ut.material = new Material(shader);
            }
            ut.material.mainTexture = tex;
            if (makePixelPerfect)
            {
                ut.MakePixelPerfect();
            }
            if (topLeft)
            {
                ut.pivot = UIWidget.Pivot.TopLeft;
            }
        }

        /// <summary>
        /// Applies the same alpha to every active UITexture, UISprite and UILabel on go and below
        /// it. Other widget types are left alone.
        /// </summary>
        public static void SetAlpha(GameObject go, float v)
        {
            var textures = go.GetComponentsInChildren<UITexture>();
            foreach (var i in textures)
            {
                i.alpha = v;
            }

            var sprites = go.GetComponentsInChildren<UISprite>();
            foreach ( var i in sprites )
            {
                i.alpha = v;
            }

            var labels = go.GetComponentsInChildren<UILabel>();
            foreach (var i in labels)
            {
                i.alpha = v;
            }
        } 

        /// <summary>
        /// Joins the ints with commas and no spaces, so [1, 2, 3] gives "1,2,3" and an empty list
        /// gives an empty string.
        /// </summary>
        public static string IntArrayToStr(List<int> arr)
        {
            string str = "";
            for (int i = 0, l = arr.Count; i < l; ++i)
            {
                str += arr[i].ToString();
                if (i != (l - 1))
                    str += ",";
            }
            return str;
        }

        /// <summary>
        /// Shows ctx.ToString() on the label, or an empty string when ctx is null. A null label is
        /// ignored.
        /// </summary>
        public static void SetLabel(UILabel lb, object ctx)
        {
            if (lb != null)
            {
                lb.text = (ctx != null ? ctx.ToString() : "");
            }
        }

        /// <summary>
        /// Cuts str to its first n characters and appends "...", so ("abcdef", 3) gives "abc...". A
        /// null string, or one of length n or less, comes back unchanged.
        /// </summary>
        public static string dotString(string str, int n)
        {
            if (str != null)
            {
                if (str.Length > n)
                {
                    str = str.Substring(0, n) + "...";
                }
            }
            return str;
        }

        //发送请求时log
        public static void LogRequest(IDictionary<string, string> dic)
        {
            // The action entry is logged on its own line first. The remaining pairs follow as
            // key=value joined by &, in the dictionary's enumeration order; with no other pairs
            // only a newline is logged.
            if (dic.ContainsKey("action"))
            {
                Debug.Log("====== action: " + dic["action"] + " =====\n");
            }
            string reqdata = "";
            foreach (KeyValuePair<string, string> p in dic)
            {
                if (p.Key != "action")
                {
                    if (!string.IsNullOrEmpty(reqdata))
                        reqdata += "&";
                    reqdata += p.Key;
                    reqdata += "=";
                    reqdata += p.Value;
                }
            }

            Debug.Log(reqdata + "\n");
        }

        public static bool IsOldIos()
        {
            return false;
        }


        /// <summary>
        /// Serves as the converter delegate for intArrayToStrArr.
        /// </summary>
        public static string IntToString(int i)
        {
            return i.ToString();
        }

        /// <summary>
        /// Converts each element through IntToString into a new array of the same length.
        /// </summary>
        public static string[] intArrayToStrArr(int[] int_array)
        {
            return System.Array.ConvertAll<int, string>(int_array, new System.Converter<int, string>(IntToString));
        }

        /// <summary>
        /// The cast to long drops fractional seconds.
        /// </summary>
        public static long getUnixTime_UTC_NOW()
        {
            return (long)((System.DateTime.UtcNow - System.DateTime.Parse("1970.1.1")).TotalSeconds);
        }

        /// <summary>
        /// Unlike FromUnixTime, the result here has DateTimeKind.Unspecified.
        /// </summary>
        public static System.DateTime fromUnixTime_UTC(int d)
        {
            var ori = new System.DateTime(1970, 1, 1);
            return ori.AddSeconds(d);
        }

        /// <summary>
        /// Parses utcTime with informat under the invariant culture, converts it to local time and
        /// formats it with outformat. A parsed value has Unspecified kind, which ToLocalTime treats
        /// as UTC.
        /// </summary>
        public static string UTCTimeToLocalTime(string utcTime, string informat = "d", string outformat = "d")
        {
            CultureInfo provider = CultureInfo.InvariantCulture;
            DateTime dateToLocalTime = default(DateTime);
            try
            {
                dateToLocalTime = DateTime.ParseExact(utcTime, informat, provider);
            }
            catch (FormatException)
            {
                Debug.LogError("Time format exception!" + utcTime);
                // On a bad format the current local time is used instead. Its kind is Local, so
                // the ToLocalTime call below leaves it unchanged.
                dateToLocalTime = DateTime.Now;
            }
            dateToLocalTime = dateToLocalTime.ToLocalTime();
            return dateToLocalTime.ToString(outformat);
        }

        /// <summary>
        /// Formats the Unix time as local time using the current culture's default pattern.
        /// </summary>
        public static string UnixTimeToString(int seconds)
        {
            var utcTime = FromUnixTime(seconds);
            utcTime = utcTime.ToLocalTime();
            return utcTime.ToString();
        }

        //国服和平版账号全只能包含字母数字下划线
        public static bool IsValidGuildString(string name)
        {
            // Accepts underscores and any Unicode letter or digit, so CJK characters pass. An
            // empty string returns true, and name must not be null.
            char[] cs = name.ToCharArray();
            for (int i = 0; i < cs.Length; i++)
            {
                if (cs[i] == '_')
                    continue;
                if (!char.IsLetterOrDigit(cs[i]))
                    return false;
            }
            return true;
        }

        public static bool IsValidGuildTitleName(string name)
        {
            // Only letters pass, so digits, underscores and spaces are rejected; an empty string
            // returns true.
            char[] cs = name.ToCharArray();
            for (int i = 0; i < cs.Length; i++)
            {
                //字母包括中文
                if (!char.IsLetter(cs[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Splits a countdown in seconds into days plus zero-padded hours, minutes and seconds. For
        /// 90061 this gives "1 01:01", or "1 01:01:01" when withSeconds is true; days are not
        /// padded.
        /// </summary>
        public static string FormatDowncount(int dc, bool withSeconds = false)
        {
            string day = "" + (dc / 86400);
            string hour = _getFormatTimeString(dc / 3600 % 24);
            string minute = _getFormatTimeString(dc / 60 % 60);
            string second = _getFormatTimeString(dc % 60);
            if (withSeconds)
            {
                return day + " " + hour + ":" + minute + ":" + second;
            }
            else
            {
                return day + " " + hour + ":" + minute;
            }
        }

        //文档格式： 小时：分钟：秒
        public static string FormatDowncountByHour(int dc)
        {
            // Hours are not wrapped into days, so 90061 gives 25:01:01.
            string hour = _getFormatTimeString(dc / 3600);
            string minute = _getFormatTimeString(dc / 60 % 60);
            string second = _getFormatTimeString(dc % 60);
            return hour + ":" + minute + ":" + second;
        }

        /// <summary>
        /// Pads values below 10 with one leading zero, so 5 gives "05" and 12 gives "12".
        /// </summary>
        private static string _getFormatTimeString(int t)
        {
            if (t >= 10)
                return "" + t;
            else
                return "0" + t;
        }

        /// <summary>
        /// Walks from t up through its parents, inserting each name at the front, so the result
        /// reads from the highest collected ancestor down to t, joined by "--&gt;". At most
        /// maxLevel nodes are collected, so on deeper chains the top of the hierarchy is left out.
        /// </summary>
        public static string DumpNodePath(Transform t, int maxLevel = 10)
        {
            int cnt = 0;
            List<string> names = new List<string>();
            while (t != null && cnt++ < maxLevel)
            {
                names.Insert(0, t.gameObject.name);
                t = t.parent;
            }
            return string.Join("-->", names.ToArray());
        }


        //计算字符串的MD5值
        public static string GetMd5Hash(MD5 md5Hash, string input)
        {

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // The "x2" format yields two lowercase hex digits per byte, so a 16-byte MD5
                // digest becomes 32 characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

    }
}
