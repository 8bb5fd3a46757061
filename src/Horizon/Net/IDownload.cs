/*
 * Result types passed to finish listeners: DownloadStatus carries a status code, with result bytes
 * on success or a DownloadException on error, and DownloadException wraps the underlying failure.
 */
using System;

namespace Horizon.Net {
    public class DownloadStatus {
        public const int ST_OK = 0;
        public const int ST_CANCEL = -1;
        public const int ST_ERROR = -2;

        public int status;
        public DownloadException error;
        public byte[] result;
    }

    public class DownloadException : Exception {
        public DownloadException() {
        }

        public DownloadException(string msg)
            : base(msg) {
        }

        public DownloadException(string msg, Exception innerEx) : base(msg, innerEx) {
        }
    }
}
