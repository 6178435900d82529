/*
 * Event data that reports the progress of loading objects: status bar text, a total count, a
 * current count, a finished flag, and whether object identifiers are being loaded. The constructor
 * sets each of these, and the last one defaults to false.
 */
using System;

namespace SyveTor.Model {
    public class BACeyeLoadingObjectsEventArgs : EventArgs {
        public string StatusBarText { get; set; }
        public int TotalCount { get; set; }
        public int Count { get; set; }
        public bool Finished { get; set; }
        public bool LoadinObjectIds { get; set; }
        public BACeyeLoadingObjectsEventArgs(string statusBarText, int totalCount, int count, bool finished, bool loadingObjectIds = false) {
            StatusBarText = statusBarText;
            TotalCount = totalCount;
            Count = count;
            Finished = finished;
            LoadinObjectIds = loadingObjectIds;
        }
    }
}
