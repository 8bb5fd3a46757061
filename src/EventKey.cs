/// <summary>
/// Gathers string constants that name updater events; each value begins with "Updater.", matching
/// the nested class holding it.
/// </summary>
public static class EventKey
{
    /// <summary>
    /// Being const, these strings are copied into calling code when it compiles.
    /// </summary>
    public class Updater
    {
        /// <summary>资源下载事件</summary>
        public const string DownloadEvent = "Updater.onDownloadEvent";
        /// <summary>多线程解压进度事件</summary>
        public const string MultiThreadUnZipProgress = "Updater.OnMultiThreadUnZipProgress";
        /// <summary>更新完成事件</summary>
        public const string UpdateCompleted = "Updater.UpdateCompleted";
    }
}
