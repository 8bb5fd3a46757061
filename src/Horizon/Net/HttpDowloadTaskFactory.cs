/*
 * Factory that DownloadMgr uses to create HttpDownloadTask instances.
 */
namespace Horizon.Net {
    public class HttpDowloadTaskFactory : DownloadTaskFactory {
        public DownloadTask CreateTask() {
            return new HttpDownloadTask();
        }
    }
}
