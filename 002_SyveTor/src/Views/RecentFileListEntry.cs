/*
 * Holds one recent-file path; the constructor stores it unchanged as FileName.
 */
namespace SyveTor.Views
{
    public class RecentFileListEntry
    {
        public string FileName { get; set; }

        public RecentFileListEntry(string filePath)
        {
            FileName = filePath;
        }
    }
}
