namespace SyveTor.Views
{
    using System;
    using System.Windows.Controls;


    /// <summary>
    /// Encapsulates a file name and sets the visibility of menu entries.
    /// </summary>
    public class RecentFileListEntry
    {
        /// <summary>
        /// Gets the file name of the file.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Gets the menu entry for this file name in the recent file list.
        /// </summary>
        /// <param name="recentFileMenu">The menu where the entry is in.</param>
        /// <returns>The according MenuItem, or null when no item has this file name.</returns>
        public MenuItem GetMenuItem(MenuItem recentFileMenu)
        {
            string fileName = this.FileName;

            MenuItem result = null;
            foreach (object item in recentFileMenu.Items)
            {
                var menu = item as MenuItem;

                if (menu != null)
                {
                    // A MenuItem with a null Header throws here.
                    if (fileName.Equals(menu.Header.ToString(), StringComparison.Ordinal))
                    {
                        result = menu;
                        break;
                    }
                }
            }
            
            return result;
        }


        public RecentFileListEntry(string path)
        {
            this.FileName = path;
        }

        /// <summary>
        /// Sets the visibility of this entry's menu item; the other entries' items are left as
        /// they are.
        /// </summary>
        /// <param name="recentFileMenu">The menu where the entries are in.</param>
        /// <param name="numberOfRecentFilesDisplayed">The number of recent files displayed in the file menu.</param>
        public void SetMenuEntryVisibility(MenuItem recentFileMenu, int numberOfRecentFilesDisplayed)
        {
            foreach (object item in recentFileMenu.Items)
            {
                var menu = item as MenuItem;

                if (menu != null && (string)menu.Header == this.FileName)
                {
                    // A count of zero or less collapses the item.
                    menu.Visibility = numberOfRecentFilesDisplayed > 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                }
            }
        }
    }
}
