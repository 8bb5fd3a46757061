/*
 * Downloads one resource asynchronously with a WebClient: Start subscribes to its completion and
 * progress events and issues the request, and those events set progress and finished and raise the
 * base-class events. Update does nothing here, so DownloadMgr sees the result only through IsDone
 * once OnCompleted has run.
 */
using System;
using System.IO;
using System.Net;
using UnityEngine;

namespace Horizon.Net {
    public class HttpDownloadTask : DownloadTask {
        private WebClient client = new WebClient();

        private int retry = 0;
        private bool finished = false;
        private float progress = 0;

        public override bool IsDone {
            get {
                return this.finished;
            }
        }

        public override float Progress {
            get {
                return this.progress;
            }
        }

        public override void Start() {
            Debug.Log("DEBUG:HttpDownloadTask.Start, start " + this.RemoteUrl + "/" + this.ResName);
            this.retry = 0;
            client.DownloadDataCompleted += OnCompleted;
            client.DownloadProgressChanged += OnProgress;
            // An empty RemoteUrl means ResName is already a full URL, which is how
            // SimpleDownloader uses it; otherwise "base" and "a.bin" become "base/a.bin".
            string url = string.IsNullOrEmpty(this.RemoteUrl) ? this.ResName : this.RemoteUrl + "/" + this.ResName;
            client.DownloadDataAsync(new Uri(url));
        }

        public override void Release() {
            // CancelAsync makes a request still in progress complete as cancelled, which
            // OnCompleted reports as ST_CANCEL.
            this.client.CancelAsync();
        }

        void OnCompleted(object sender, DownloadDataCompletedEventArgs e) {
            Debug.Log("DEBUG:HttpDownloadTask.OnCompleted, download file " + this.RemoteUrl + "/" + this.ResName);
            if (e.Cancelled) {
                DownloadStatus st = new DownloadStatus();
                st.status = DownloadStatus.ST_CANCEL;

                FireFinishEvent(st);
                this.finished = true;
            }
            else if (e.Error != null) {
                // retry starts at 0, so with RetryCount 3 the request is repeated three times and
                // the fourth error reports ST_ERROR.
                if (retry < RetryCount) {
                    retry++;
                    client.DownloadDataAsync(new Uri(Path.Combine(this.RemoteUrl, this.ResName)));
                }
                else {
                    DownloadStatus st = new DownloadStatus();
                    st.status = DownloadStatus.ST_ERROR;
                    st.error = new DownloadException("Http Download Task Exception", e.Error);

                    FireFinishEvent(st);
                    this.finished = true;
                }
            }
            else {
                DownloadStatus st = new DownloadStatus();
                st.status = DownloadStatus.ST_OK;
                st.result = e.Result;

                // finished is set after the listeners run, so IsDone is still false inside a
                // finish callback.
                FireFinishEvent(st);
                this.finished = true;
            }
        }

        void OnProgress(object sender, DownloadProgressChangedEventArgs e) {
            Debug.Log("DEBUG:HttpDownloadTask.OnProgress, progress = " + e.ProgressPercentage);
            // ProgressPercentage runs from 0 to 100, so 45 becomes 0.45.
            this.progress = e.ProgressPercentage / 100.0f;
            FireProgressEvent(this.progress);
        }
    }
}
