/*
 * Holds a three-part integer version "major.sub.subres", read from text or from the first line of
 * a file, written back with ToString, and compared field by field. Ver keeps the text as parsed,
 * while the three numbers drive comparison, and the upgrade methods only ever raise them.
 */
using System;
using System.IO;
using UnityEngine;

namespace Horizon.Resource {
    public class ResVersion {
        public const String RES_VERSION = "ResVersion";

        /// <summary>
        /// Ver is the trimmed parsed text, so it can differ from ToString: parsing "01.2.3" keeps
        /// Ver as "01.2.3", while ToString gives "1.2.3".
        /// </summary>
        public String Ver { get; set; }
        public int MajorVerNo { get; set; }
        public int SubVerNo { get; set; }
        public int SubResVerNo { get; set; }

        public ResVersion() {
        }

        public void Clear() {
            MajorVerNo = 0;
            SubVerNo = 0;
            SubResVerNo = 0;
            Ver = "";
        }

        /// <summary>
        /// Only the first line is read; an empty file yields a null line and Parse returns false,
        /// while a missing file makes StreamReader throw.
        /// </summary>
        public bool Load(string filePath) {
            if (string.IsNullOrEmpty(filePath)) {
                return false;
            }
            string content = string.Empty;

            using (StreamReader sr = new StreamReader(filePath)) {
                if (sr == null) {
                    return false;
                }
                content = sr.ReadLine();
                sr.Close();
            }

            return Parse(content);
        }

        /// <summary>
        /// Writes ToString rather than Ver, replacing any existing file content.
        /// </summary>
        public bool Save(string filePath) {
            using (StreamWriter sw = new StreamWriter(filePath)) {
                if (sw == null) {
                    return false;
                }

                sw.WriteLine(this.ToString());
                sw.Flush();
                sw.Close();
            }

            return true;
        }

        public bool Parse(string text) {
            if (string.IsNullOrEmpty(text)) {
                return false;
            }
            string[] subs = text.Trim().Split('.');
            if (subs.Length != 3) {
                return false;
            }
            int val = 0;
            int subVal = 0;
            int subResVal = 0;
            if (!int.TryParse(subs[0], out val)) {
                return false;
            }

            if (!int.TryParse(subs[1], out subVal)) {
                return false;
            }

            if (!int.TryParse(subs[2], out subResVal)) {
                return false;
            }
            // Fields change only after all three parts parse, so a failed Parse leaves the old
            // version intact.
            MajorVerNo = val;
            SubVerNo = subVal;
            SubResVerNo = subResVal;

            Ver = text.Trim();

            return true;
        }

        public override string ToString() {
            return MajorVerNo + "." + SubVerNo + "." + SubResVerNo;
        }

        /// <summary>
        /// Compares raw text, so "01.2.3" is not equal to "1.2.3", even though neither is LessThan
        /// the other.
        /// </summary>
        public bool Equals(string ver) {
            return string.Equals(Ver, ver);
        }

        /// <summary>
        /// Unparsable text returns false. The comparison is numeric per field: 1.2.3 against
        /// "1.10.0" ties on major, then 2 &lt; 10 gives true, unlike a string comparison.
        /// </summary>
        public bool LessThan(string ver) {
            ResVersion cmpVer = new ResVersion();
            if (!cmpVer.Parse(ver)) {
                return false;
            }
            if (MajorVerNo < cmpVer.MajorVerNo) {
                return true;
            }
            if (MajorVerNo > cmpVer.MajorVerNo) {
                return false;
            }
            if (SubVerNo < cmpVer.SubVerNo) {
                return true;
            }
            if (SubVerNo > cmpVer.SubVerNo) {
                return false;
            }
            if (SubResVerNo < cmpVer.SubResVerNo) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null ver throws NullReferenceException.
        /// </summary>
        public bool LessThan(ResVersion ver) {
            if (this.MajorVerNo < ver.MajorVerNo) {
                return true;
            }
            if (this.MajorVerNo > ver.MajorVerNo) {
                return false;
            }
            if (this.SubVerNo < ver.SubVerNo) {
                return true;
            }
            if (this.SubVerNo > ver.SubVerNo) {
                return false;
            }
            if (this.SubResVerNo < ver.SubResVerNo) {
                return true;
            }
            return false;
        }

        public bool EqualsMajor(string ver) {
            ResVersion cmpVer = new ResVersion();
            if (!cmpVer.Parse(ver)) {
                return false;
            }
            if (MajorVerNo != cmpVer.MajorVerNo) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Moves forward only: an older or unparsable version leaves this one unchanged, and Ver is
        /// rebuilt from the numbers.
        /// </summary>
        public void Upgrade(string ver) {
            ResVersion cmpVer = new ResVersion();
            if (!cmpVer.Parse(ver)) {
                return;
            }

            if (LessThan(cmpVer)) {
                MajorVerNo = cmpVer.MajorVerNo;
                SubVerNo = cmpVer.SubVerNo;
                SubResVerNo = cmpVer.SubResVerNo;
                Ver = cmpVer.ToString();
            }
        }

        public void UpgradeSubResVerNo(int val) {
            // Only raises SubResVerNo and leaves Ver unchanged, so afterwards Ver and ToString can
            // differ.
            if (val > this.SubResVerNo) {
                this.SubResVerNo = val;
            }
        }
    }
}
