using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using ComplianceTool.Properties;
using log4net;

namespace ComplianceTool
{
    /// <summary>
    /// MRU - "recent file list" - Manager
    /// 1) LoadMRUList - from the persistent store
    /// 2) UpdateMRUList - update the "recent file list" when a new file is opened/saved
    /// 3) UpdateMRUDropDowns - update the drop-down list in the "File" menu
    /// 4) SaveMRUList - save the updated "recent file list" into the persistent store
    /// </summary>
    public class MRUManager
    {
        /// <summary>
        /// Upper bound on remembered paths; UpdateMRUList trims the oldest entry to keep the list
        /// at this size.
        /// </summary>
        private const int MAX_MRUS = 10;
        /// <summary>
        /// Number of trailing characters kept when a long path is shortened for display.
        /// </summary>
        private const int DEFAULT_MAX_LENGTH = 80;

        private LinkedList<string> _mruList;
        private ToolStripMenuItem _mruMenuItem;
        private ToolStripMenuItem _ownerMenuItem;
        private Form _ownerForm;
        private EventHandler _mruClickedHandler;
        private bool _listChanged;
        private bool _onTestRun;

        private static ILog _logger = LogManager.GetLogger(typeof(MRUManager));

        /// <summary>
        /// Constructor
        /// </summary>
        public MRUManager()
        {
            _mruList = new LinkedList<string>();
        }

        /// <summary>
        /// Initialization. Called after the construction of the object. It is separated from the constructor due to GUI lifecycle (where everything is ready to be attached & updated e.g MenuItem) 
        /// </summary>
        internal void Init(ToolStripMenuItem mruMenuItem, Form ownerForm, EventHandler clickedHandler)
        {
            _ownerForm = ownerForm;
            _mruMenuItem = mruMenuItem;
            _ownerMenuItem = _mruMenuItem.OwnerItem as ToolStripMenuItem;

            // Without a parent menu there is nothing to hook the popups on, so the item stays
            // disabled and the list is never loaded or saved.
            if (_ownerMenuItem == null)
            {
                _mruMenuItem.Enabled = false;
                return;
            }

            // Attach event handler for the dynamic sub-item click
            _mruClickedHandler = clickedHandler;
            _listChanged = false;

            // Attach event handlers for the drop downs
            _ownerMenuItem.DropDownOpening += OwnerMenuPopup;
            _mruMenuItem.DropDownOpening += MRUMenuPopup;

            // Attach event handler for exit actions - flush the updated MRU list
            _ownerForm.Closing += OwnerFormClosing;

            // Loading must come before building the drop-down, or the menu would start empty.
            LoadMRUList();
            UpdateMRUDropDowns();
        }

        /// <summary>
        /// Disable MRU menu item
        /// </summary>
        public void DisableOwnerMenuItem()
        {
            _mruMenuItem.Enabled = false;
            // Tells OwnerMenuPopup to leave the item disabled until the run ends.
            _onTestRun = true;
        }

        /// <summary>
        /// Enable MRU menu item
        /// </summary>
        public void EnableOwnerMenuItem()
        {
            _mruMenuItem.Enabled = true;
            _onTestRun = false;
        }

        /// <summary>
        /// Update the "recent file list"
        /// </summary>
        public void UpdateMRUList(string filePath)
        {
            // We don't want duplications
            _mruList.Remove(filePath);

            // Do not exceed maximum capacity
            if (_mruList.Count >= MAX_MRUS)
            {
                // The old copy of the path was removed above, so this only trims when the path is
                // new. For example, with 10 stored paths and a new one, the oldest is dropped and
                // 10 remain.
                _mruList.RemoveLast();
            }

            // The newest path goes to the front, so the menu lists paths from most to least
            // recent.
            _mruList.AddFirst(filePath);

            // Mark that the list has been changed
            _listChanged = true;
        }

        /// <summary>
        /// Load the "recent file list" from the persistent store
        /// </summary>
        private void LoadMRUList()
        {
            // Load from the persistent store. (e.g. window Property Setting etc.)
            try
            {
                ArrayList recentList = Settings.Default.MRUList;
                // If the stored setting is missing or holds a non-string item, the exception is
                // logged and the empty list from the constructor is kept.
                _mruList = new LinkedList<string>((string[])recentList.ToArray(typeof(string)));
            }
            catch (Exception e)
            {
                _logger.Error(e.ToString());
            }
        }

        /// <summary>
        /// Save the updated "recent file list" to the persistent store
        /// </summary>
        private void SaveMRUList()
        {
            // Entries are saved in list order, most recent first, so the order is kept the next
            // time the list loads.
            Settings.Default.MRUList = new ArrayList(_mruList);
            Settings.Default.Save(); // you must call this to save the settings info to a file
        }

        private static string GetMenuItemText(string filePath)
        {
            // A path that contains neither folder name falls back to "Packages", gets -1 here and
            // goes on to the length check.
            var folderName = filePath.Contains("ProjectsXmls") ? "ProjectsXmls" : "Packages";
            var idx = filePath.LastIndexOf(folderName);
            if (idx != -1)
            {
                // For example, "C:\w\ProjectsXmls\a\p.xml" is shown as "..a\p.xml"; the +1 skips
                // the path separator.
                return ".." + filePath.Substring(idx + folderName.Length + 1);
            }

            if (filePath.Length - DEFAULT_MAX_LENGTH > 0)
            {
                // For example, a 100-character path is shown as ".." followed by its last 80
                // characters.
                return ".." + filePath.Substring(filePath.Length - DEFAULT_MAX_LENGTH);
            }

            return filePath;
        }

        /// <summary>
        /// Update the drop-down list
        /// </summary>
        private void UpdateMRUDropDowns()
        {
            // Clearing first means rebuilding never produces duplicate sub-items.
            _mruMenuItem.DropDownItems.Clear();
            foreach (string filePath in _mruList)
            {
                try
                {
                    // The display text may be shortened, so the full path goes in Name for the
                    // click handler to read.
                    var mruSubItem = new ToolStripMenuItem(GetMenuItemText(filePath)) { Name = filePath };
                    mruSubItem.Click += _mruClickedHandler;
                    _mruMenuItem.DropDownItems.Add(mruSubItem);
                }
                catch (Exception e)
                {
                    _logger.Error(e.ToString());
                }
            }
        }

        /// <summary>
        /// Called just before the MRU menu is dropped by _mruMenuItem
        /// </summary>
        private void MRUMenuPopup(object sender, EventArgs e)
        {
            // Delay managing the list until the user app wants to see it (i.e. expand the menu)
            // Once all MRU sub-menu items are created, don't have to recreate them (i.e. known as ~update menu)
            // Only if the list is changed.
            if (_listChanged)
            {
                UpdateMRUDropDowns();
                // Reset so the next opening reuses the items until UpdateMRUList marks a change
                // again.
                _listChanged = false;
            }
        }

        /// <summary>
        /// Called just before the _ownerMenuItem is dropped by _ownerForm.
        /// It Enables & Disables the _mruMenuItem with "child" size check.
        /// </summary>
        private void OwnerMenuPopup(object sender, EventArgs e)
        {
            // During a test run the item must stay disabled, so the re-enable logic below is
            // skipped.
            if (_onTestRun)
            {
                return;
            }

            // Check for size to determine Enable / Disable
            if (_mruList.Count == 0)
            {
                _mruMenuItem.DropDownItems.Clear();
                _mruMenuItem.Enabled = false;
                return;
            }

            _mruMenuItem.Enabled = true;
        }

        /// <summary>
        /// Called when _ownerForm is exiting. Updated list is persisted. 
        /// </summary>
        private void OwnerFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The list is only written to the settings file here, so changes are lost if the form
            // never raises Closing.
            SaveMRUList();
        }
    }
}
