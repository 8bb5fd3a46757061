/*
 * Throttles named downloads: each resource name maps to one DownloadTask, kept in downloadMap
 * while running (at most taskLimit) or in waitMap while queued. Start must run first, since
 * Download creates tasks through the factory it picks. Update must then be called repeatedly: it
 * moves waiting tasks into free slots, then releases finished tasks and ticks the rest. A second
 * request for a known name adds its callbacks to the existing task instead of starting another
 * download.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Horizon.Net {
    public class DownloadMgr {
        /// <summary>
        /// Maximum number of tasks in downloadMap at once; Start sets it and defaults it to 4.
        /// </summary>
        private int taskLimit;
        private int downloadRetryCount;
        /// <summary>
        /// Running tasks keyed by resource name; each one was started when it entered this map.
        /// </summary>
        private Dictionary<string, DownloadTask> downloadMap = new Dictionary<string, DownloadTask>();
        /// <summary>
        /// Tasks created while downloadMap was full; they are not started until UpdateWaitMap moves
        /// them.
        /// </summary>
        private Dictionary<string, DownloadTask> waitMap = new Dictionary<string, DownloadTask>();
        private DownloadTaskFactory factory;

        /// <summary>
        /// Base URL given to tasks made by the name-only Download overload; Start sets it per
        /// platform.
        /// </summary>
        private string resServer = "";
        public string Server {
            get {
                return this.resServer;
            }
            set {
                this.resServer = value;
            }
        }

        public void Start(DownloadMgrConfig conf) {
            if (conf == null) {
                Debug.LogError("download config is null");
                return;
            }

            // Any type other than the two named ones falls back to the WWW factory.
            if (conf.type == DownloadTaskType.HttpDownload) {
                factory = new HttpDowloadTaskFactory();
            }
            else if (conf.type == DownloadTaskType.WWWDownlad) {
                factory = new WWWDowloadTaskFactory();
            }
            else {
                factory = new WWWDowloadTaskFactory();
            }

            if (conf.task_limit > 0) {
                taskLimit = conf.task_limit;
            }
            else {
                taskLimit = 4;
            }

            if (conf.download_retry_count > 0) {
                downloadRetryCount = conf.download_retry_count;
            }
            else {
                downloadRetryCount = 3;
            }

            // Platforms other than iPhone and Android, such as the editor, use the mac URL.
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
                resServer = conf.iphone_res_server_url;
            }
            else if (Application.platform == RuntimePlatform.Android) {
                resServer = conf.android_res_server_url;
            }
            else {
                resServer = conf.mac_res_server_url;
            }

            // A factory supplied in the config overrides the one chosen from type.
            if (conf.fact != null) {
                factory = conf.fact;
            }
        }

        public void Shutdown() {
            // Only running tasks get Release; waiting tasks were never started and are dropped
            // along with their listeners.
            foreach (DownloadTask item in this.downloadMap.Values) {
                item.Release();
            }
            this.downloadMap.Clear();
            this.waitMap.Clear();
        }

        public void Update() {
            // Waiting tasks are promoted before finished ones are removed, so a slot freed by a
            // finished task is refilled only on the next Update, while newly promoted tasks are
            // ticked in this same call.
            UpdateWaitMap();
            UpdateDownloadMap();
        }

        public void Download(string name, DownloadFinishCallback func) {
            if (string.IsNullOrEmpty(name)) {
                return;
            }
            // Both maps are checked first, so a name is downloaded once however many callers ask
            // for it.
            DownloadTask task = null;
            if (this.downloadMap.ContainsKey(name)) {
                task = this.downloadMap[name];
            }
            else if (this.waitMap.ContainsKey(name)) {
                task = this.waitMap[name];
            }
            else {
                task = this.factory.CreateTask();
                AddTask(name, task);
            }

            task.AddListener(func);
        }

        /// <summary>
        /// When the name already has a task, that task keeps its own URL and remoteUrl is ignored;
        /// AddListener skips a null progressFunc.
        /// </summary>
        public void Download(string name, string remoteUrl, DownloadFinishCallback func, DownloadProgressCallback progressFunc = null) {
            if (string.IsNullOrEmpty(name)) {
                return;
            }
            DownloadTask task = null;
            if (this.downloadMap.ContainsKey(name)) {
                task = this.downloadMap[name];
            }
            else if (this.waitMap.ContainsKey(name)) {
                task = this.waitMap[name];
            }
            else {
                task = this.factory.CreateTask();
                AddTask(name, remoteUrl, task);
            }

            task.AddListener(func);
            task.AddListener(progressFunc);
        }

        public float GetProgress(string name) {
            if (string.IsNullOrEmpty(name)) {
                return 0;
            }

            // Waiting and unknown names report 0, and so do names whose task was removed after
            // finishing.
            if (false == this.downloadMap.ContainsKey(name)) {
                return 0;
            }

            return this.downloadMap[name].Progress;
        }


        private void UpdateWaitMap() {
            if (waitMap.Count == 0) {
                return;
            }

            // Keys are removed after the loop because changing a Dictionary while enumerating it
            // throws. Example: with taskLimit 4, three running and two waiting, one task starts
            // and one stays queued, in dictionary enumeration order.
            List<string> removeKeys = new List<string>();
            foreach (var p in waitMap) {
                if (downloadMap.Count >= taskLimit) {
                    break;
                }
                AddDownloadTask(p.Key, (p.Value));
                removeKeys.Add(p.Key);
            }

            foreach (var key in removeKeys) {
                waitMap.Remove(key);
            }
        }

        private void UpdateDownloadMap() {
            if (downloadMap.Count == 0) {
                return;
            }

            // The map is split into lists first, because Release, removal, and task callbacks that
            // call Download would otherwise change downloadMap during enumeration.
            List<DownloadTask> removes = new List<DownloadTask>();
            List<DownloadTask> updates = new List<DownloadTask>();

            foreach (var p in downloadMap) {
                if (p.Value.IsDone) {
                    removes.Add(p.Value);
                }
                else {
                    updates.Add(p.Value);
                }
            }

            foreach (var task in removes) {
                task.Release();
                // Removal is by task.ResName, which AddTask set to the same string as the map key.
                downloadMap.Remove(task.ResName);
            }

            foreach (var task in updates) {
                task.Update();
            }
        }

        private void AddTask(string name, DownloadTask task) {
            // The task is fully configured before AddDownloadTask calls Start, which reads
            // RemoteUrl and ResName.
            task.RetryCount = downloadRetryCount;
            task.ResName = name;
            task.RemoteUrl = resServer;
            if (downloadMap.Count < taskLimit) {
                AddDownloadTask(name, task);
            }
            else {
                AddWaitTask(name, task);
            }
        }

        private void AddTask(string name, string remoteUrl, DownloadTask task) {
            task.RetryCount = downloadRetryCount;
            task.ResName = name;
            task.RemoteUrl = remoteUrl;
            if (downloadMap.Count < taskLimit) {
                AddDownloadTask(name, task);
            }
            else {
                AddWaitTask(name, task);
            }
        }

        private void AddDownloadTask(string name, DownloadTask task) {
            // A duplicate name is ignored, so a task is never started twice under one key.
            if (downloadMap.ContainsKey(name)) {
                return;
            }
            downloadMap.Add(name, task);
            task.Start();
        }

        private void AddWaitTask(string name, DownloadTask task) {
            if (waitMap.ContainsKey(name)) {
                return;
            }
            waitMap.Add(name, task);
        }
    }
}
