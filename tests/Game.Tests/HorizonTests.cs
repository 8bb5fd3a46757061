/*
 * Unit tests for standalone helpers, each test building its own input and checking the result with
 * no scene: word filtering, query strings, resource versions, small collections, value wrappers
 * and callbacks tied to a component's life, settings stored through prefs, time formatting,
 * hashing, gzip and string encryption. Only the settings test touches shared engine state,
 * pointing Application.persistentDataPath at a temporary directory that it deletes at the end.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using CommonUtilities;
using Horizon;
using Horizon.Collections;
using Horizon.Resource;
using UnityEngine;
using Xunit;

public class HorizonTests
{
    [Fact]
    public void ProfanityFilterFindsAndStarsWords()
    {
        // The list is split on both "\r\n" and "\n". The asserts below require matching to ignore
        // case and the space inside a listed phrase, since "bad word" catches "BADWORD".
        ProfanityFilter.Init("darn\r\nbad word\n");
        Assert.False(ProfanityFilter.IsOk("a BADWORD here"));
        Assert.True(ProfanityFilter.IsOk("all good"));
        // A match is replaced by one star per letter (four for "Darn") and the surrounding text is
        // kept.
        Assert.Equal("oh **** it", ProfanityFilter.Filter("oh Darn it"));
    }

    [Fact]
    public void QueryStringParsesAndStringifies()
    {
        // As asserted, a later "b=4" overwrites "b=2 3", a bare "a" gets an empty value, and
        // "c=1=2", which has two '=' signs, is dropped.
        Hashtable q = QueryString.Parse("http://x/y?b=2%203&a&c=1=2&b=4");
        Assert.Equal("4", q["b"]);
        Assert.Equal("", q["a"]);
        Assert.False(q.ContainsKey("c"));
        var data = new Hashtable { { "z", "1" }, { "a", "x y" } };
        // Keys come out sorted and the space is encoded as '+'.
        Assert.Equal("a=x+y&z=1", QueryString.StringifySorted(data));
        Assert.Equal(data.Count, QueryString.Parse(QueryString.Stringify(data)).Count);
    }

    [Fact]
    public void ResVersionParsesComparesSavesAndLoads()
    {
        var v = new ResVersion();
        // A two-part version is rejected, and the failed parse leaves no value equal to it.
        Assert.False(v.Parse("1.2"));
        Assert.False(v.Equals("1.2"));
        Assert.True(v.Parse("1.4.9"));
        Assert.True(v.LessThan("1.5.0"));
        Assert.False(v.LessThan("1.4.9"));
        // Upgrading to a lower version keeps 1.4.9, while the higher 2.0.1 below replaces it.
        v.Upgrade("1.3.0");
        Assert.Equal("1.4.9", v.ToString());
        v.Upgrade("2.0.1");
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        Assert.True(v.Save(path));
        var loaded = new ResVersion();
        Assert.True(loaded.Load(path));
        Assert.True(loaded.Equals("2.0.1"));
        // Only the first part is compared, so 2.0.1 and 2.9.9 match.
        Assert.True(loaded.EqualsMajor("2.9.9"));
        File.Delete(path);
    }

    [Fact]
    public void CollectionsKeepTheirOrder()
    {
        var ring = new CircularBuffer(4);
        for (int i = 1; i <= 5; i++) ring.Push(i);
        // Five pushes into a buffer built with 4 leave three items, oldest first, so the two
        // oldest were dropped.
        Assert.Equal(new object[] { 3, 4, 5 }, ring.ToArray());
        var queue = new Horizon.Collections.Queue<int>();
        queue.Enqueue(1); queue.Enqueue(2);
        Assert.Equal(1, queue.Dequeue());
        Assert.Equal(2, queue.Peek());
        var stack = new Horizon.Collections.Stack<int>();
        stack.Push(1); stack.Push(2);
        Assert.Equal(2, stack.Pop());
        Assert.Equal(1, stack.Peek());
    }

    /// <summary>
    /// An empty component that serves only as the owner whose destruction SafeAction.Wrap watches.
    /// </summary>
    private class Owner : MonoBehaviour { }

    [Fact]
    public void SafeTypesHoldValuesAndSafeActionStopsAfterDestroy()
    {
        // The wrappers convert implicitly from and back to their plain types and support ++.
        SafeInt i = 41;
        i++;
        SafeFloat f = 1.5f;
        SafeBool b = true;
        Assert.Equal(42, (int)i);
        Assert.Equal(1.5f, (float)f);
        Assert.True((bool)b);
        Assert.False((bool)default(SafeBool));

        var owner = new GameObject("owner").AddComponent<Owner>();
        int calls = 0;
        Action act = SafeAction.Wrap(owner, () => calls++);
        act();
        UnityEngine.Object.DestroyImmediate(owner.gameObject);
        // The owner is gone, so this call is skipped and the count stays at 1.
        act();
        Assert.Equal(1, calls);
    }

    [Fact]
    public void OptionsKeepValuesThroughSecurePrefs()
    {
        // Options persists through prefs under persistentDataPath, so the test points it at a
        // fresh directory.
        string dir = Directory.CreateTempSubdirectory().FullName;
        Application.persistentDataPath = dir;
        bool changed = false;
        Options.SettingsChanged += () => changed = true;
        Options.Music = 0.25f;
        Options.UseImperial = true;
        Assert.True(changed);
        Assert.Equal(0.25f, Options.Music);
        Assert.True(Options.UseImperial);
        // SFX was never set and reads its default of 1.
        Assert.Equal(1f, Options.SFX);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void UtilsFormatTimeAndHash()
    {
        // 3661 s is 1 h 1 min 1 s, and 90060 s is 86400 + 3600 + 60, one day, one hour and one
        // minute.
        Assert.Equal("1:01:01", Utils.ts2HMS(3661));
        Assert.Equal("1d 1h 1m", Utils.ts2DHM(90060));
        Assert.Equal("1 01:01:01", Utils.FormatDowncount(90061, true));
        Assert.Equal(86400, new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc).ToUnixTime());
        Assert.Equal(new DateTime(1970, 1, 2), 86400.FromUnixTime());
        using (MD5 md5 = MD5.Create())
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Utils.GetMd5Hash(md5, "abc"));
        }
    }

    [Fact]
    public void UtilsDecompressesTheGivenLengthOfAGzip()
    {
        var zipped = new MemoryStream();
        // The stream is left open so bytes can still be appended after the gzip data is finished.
        using (var gz = new System.IO.Compression.GZipStream(zipped, System.IO.Compression.CompressionMode.Compress, true))
        {
            gz.Write(System.Text.Encoding.UTF8.GetBytes("城市已经沦陷 ok"));
        }
        // The gzip length is taken before three trailing bytes are added, which must be ignored
        // when only that length is read; a length of 3 cuts the data short and must throw.
        int length = (int)zipped.Length;
        zipped.Write(new byte[] { 1, 2, 3 });
        Assert.Equal("城市已经沦陷 ok", Utils.DecompressToStr(zipped.ToArray(), length));
        Assert.ThrowsAny<Exception>(() => Utils.DecompressToStr(zipped.ToArray(), 3));
    }

    [Fact]
    public void EncryptToolRoundTripsDesAndHashesMd5()
    {
        string secret = EncryptTool.Encrypt("coins=100");
        Assert.NotEqual("coins=100", secret);
        Assert.Equal("coins=100", EncryptTool.Decrypt(secret));
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", EncryptTool.Md5Encrypt("abc"));
    }
}
