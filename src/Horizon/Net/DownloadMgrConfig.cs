/*
 * Plain settings read once by DownloadMgr.Start.
 */
namespace Horizon.Net {
    public class DownloadMgrConfig {
        public string iphone_res_server_url = "";
        public string android_res_server_url = "";
        public string mac_res_server_url = "";

        public DownloadTaskType type;
        /// <summary>
        /// Zero or less means 4 running tasks; download_retry_count likewise falls back to 3.
        /// </summary>
        public int task_limit;
        public int download_retry_count;
        public DownloadTaskFactory fact;
    }
}
