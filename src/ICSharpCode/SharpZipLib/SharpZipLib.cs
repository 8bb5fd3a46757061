/*
 * Plain data holders for zip work: one carries a status, names, an output path, a message and a
 * progress value; the other describes an entry with source and output paths and a completion
 * handler.
 */
using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;
using System.Runtime.Serialization.Formatters.Binary;


namespace ICSharpCode.SharpZipLib
{
    public class SharpZipResult
    {
        public ZipStatus zs;
        public string name;
        public string outPath;
        public string message;
        public float progress;
    }

    public class ZipFileEntry
    {
        public string name;
        public string fullPath;
        public int type;
        public string srcPath;
        public string outPath;

        public UnZipCompletedHandler handler;
    }
}
