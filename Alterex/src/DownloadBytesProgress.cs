/*
 * Holds the received and total byte counts of one named file's download and derives a percentage
 * and a finished flag from them.
 */
using System.Net.Http;

namespace Alterex
{
    public class DownloadBytesProgress
    {
        public DownloadBytesProgress(
            string fileName,
            int bytesReceived,
            int totalBytes)
        {
            Filename = fileName;
            BytesReceived = bytesReceived;
            TotalBytes = totalBytes;
        }

        public int TotalBytes { get; private set; }

        public int BytesReceived { get; private set; }

        public float PercentComplete
        {
            get
            {
                // The float cast keeps fractions, so 512 of 2048 bytes gives 25. A zero TotalBytes
                // gives NaN or infinity rather than an exception.
                return ((float)BytesReceived * 100) / TotalBytes;
            }
        }

        public string Filename { get; private set; }

        public bool IsFinished
        {
            get { return BytesReceived == TotalBytes; }
        }
    }
}
