/*
 * Downloads one resource with Unity's WWW, which is polled. Start opens the request, and each
 * Update call from DownloadMgr checks for an error, reports progress, and on completion fires the
 * finish event with the bytes. A failed request is reopened until RetryCount is used up. The WWW
 * object is disposed on Release or when the task finishes, and a null www or a set finished flag
 * stops further polling.
 */
using System;
using System.IO;
using System.Net;
using UnityEngine;

namespace Horizon.Net {
    public class WWWDownloadTask : DownloadTask {
        private WebClient client = new WebClient();

        private int retry = 0;
        private bool finished = false;
        private float progress = 0;
        private WWW www;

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
            this.retry = 0;
            // The URL is always RemoteUrl + "/" + ResName; unlike HttpDownloadTask, there is no
            // case for an empty RemoteUrl.
            this.www = new WWW(this.RemoteUrl + "/" + this.ResName);
        }

        public override void Release() {
            // The null check lets Release run after Update has already disposed the request.
            if (this.www != null) {
                this.www.Dispose();
                this.www = null;
            }
        }

        public override void Update() {
            if (this.www == null || this.finished) {
                return;
            }

            if (this.www.error != null) {
                // With RetryCount 3 the request is reopened three times, and the next error
                // reports ST_ERROR with the WWW error text.
                if (retry < RetryCount) {
                    retry++;
                    this.www = new WWW(this.RemoteUrl + "/" + this.ResName);
                }
                else {
                    DownloadStatus st = new DownloadStatus();
                    st.status = DownloadStatus.ST_ERROR;
                    st.error = new DownloadException(this.www.error);

                    FireFinishEvent(st);
                    this.finished = true;
                    this.www.Dispose();
                    this.www = null;
                }

                // Returning here keeps progress from being read off a failed request.
                return;
            }

            this.progress = this.www.progress;

            // Listeners get a progress event on every Update, even when the value has not changed.
            FireProgressEvent(this.progress);

            if (this.www.isDone) {
                DownloadStatus st = new DownloadStatus();
                st.status = DownloadStatus.ST_OK;
                // The bytes are read before Dispose, which releases the request's data.
                st.result = this.www.bytes;

                FireFinishEvent(st);
                this.finished = true;
                this.www.Dispose();
                this.www = null;
            }
        }

        /// <summary>
        /// Maps a WebClient completion to the same statuses as HttpDownloadTask: cancel, error
        /// after retries, or OK with the bytes.
        /// </summary>
        void OnCompleted(object sender, DownloadDataCompletedEventArgs e) {
            if (e.Cancelled) {
                DownloadStatus st = new DownloadStatus();
                st.status = DownloadStatus.ST_CANCEL;

                FireFinishEvent(st);
                this.finished = true;
            }
            else if (e.Error != null) {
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

                FireFinishEvent(st);
                this.finished = true;
            }
        }

        void OnProgress(object sender, DownloadProgressChangedEventArgs e) {
            this.progress = e.ProgressPercentage / 100.0f;
        }
    }
}
