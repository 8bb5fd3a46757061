/*
 * Declares the factory for download tasks, the two download kinds, and the callback shapes for a
 * resource's finish status and its progress.
 */
namespace Horizon.Net {
    /// <summary>
    /// Makes the tasks DownloadMgr runs.
    /// </summary>
    public interface DownloadTaskFactory {
        DownloadTask CreateTask();
    }

    public enum DownloadTaskType {
        HttpDownload,
        WWWDownlad
    }

    public delegate void DownloadFinishCallback(string resName, DownloadStatus st);

    public delegate void DownloadProgressCallback(string resName, float progress);
}
