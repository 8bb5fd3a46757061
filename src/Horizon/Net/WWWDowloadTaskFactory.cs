/*
 * Factory that DownloadMgr uses to create WWWDownloadTask instances.
 */
namespace Horizon.Net {
    public class WWWDowloadTaskFactory : DownloadTaskFactory {
        public DownloadTask CreateTask() {
            return new WWWDownloadTask();
        }
    }
}
