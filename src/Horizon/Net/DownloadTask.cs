/*
 * Base for one resource download: subclasses override Start, Update, Release, IsDone and Progress
 * and report through FireFinishEvent and FireProgressEvent, while DownloadMgr polls IsDone to
 * decide when to release the task. The defaults do nothing and report IsDone as false, so a
 * subclass that does not override IsDone is never removed by DownloadMgr.
 */
namespace Horizon.Net {
    public abstract class DownloadTask {
        public int RetryCount { get; set; }
        public string RemoteUrl { get; set; }
        public string ResName { get; set; }

        public virtual float Progress {
            get {
                return 0;
            }
        }

        public virtual bool IsDone {
            get {
                return false;
            }
        }

        protected event DownloadFinishCallback finishEvent;
        protected event DownloadProgressCallback progressEvent;

        /// <summary>
        /// Null callbacks are ignored, and adding the same callback twice makes it run twice per
        /// event.
        /// </summary>
        public void AddListener(DownloadFinishCallback cb) {
            if (cb == null) return;
            finishEvent += cb;
        }

        public void RemoveListener(DownloadFinishCallback cb) {
            if (cb == null) return;
            finishEvent -= cb;
        }

        public void AddListener(DownloadProgressCallback cb) {
            if (cb == null) return;
            progressEvent += cb;
        }

        public void RemoveListener(DownloadProgressCallback cb) {
            if (cb == null) return;
            progressEvent -= cb;
        }

        public virtual void Start() {

        }

        public virtual void Release() {

        }

        public virtual void Update() { }


        /// <summary>
        /// Listeners run synchronously inside this call and receive ResName, not the URL.
        /// </summary>
        protected void FireFinishEvent(DownloadStatus st) {
            if (this.finishEvent != null) {
                this.finishEvent(this.ResName, st);
            }
        }

        protected void FireProgressEvent(float progress) {
            if (progressEvent != null) {
                progressEvent(this.ResName, progress);
            }
        }
    }
}
