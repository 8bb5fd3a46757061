/*
 * Starts a one-off HttpDownloadTask for a full URL outside DownloadMgr, so nothing polls or
 * releases it, and the returned task is the caller's only handle for cancelling it.
 */
using UnityEngine;

namespace Horizon.Net {
	public class SimpleDownloader {
		public static HttpDownloadTask Download(string url, DownloadFinishCallback cb) {
			if (string.IsNullOrEmpty(url)) {
				Debug.LogWarning("url is invalid: " + url);
				return null;
			}
			if (cb == null) {
				Debug.LogWarning("cb is invalid");
				return null;
			}
			HttpDownloadTask task = new HttpDownloadTask();
			task.RetryCount = 3;
			task.ResName = url;
			task.RemoteUrl = "";

			task.AddListener(cb);
			task.Start();
            
			return task;
		}
	}
}
