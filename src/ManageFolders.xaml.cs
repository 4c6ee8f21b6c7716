/*
 * Edits the font folder list in a dialog that works on its own settings instance and records what
 * changed for the owner. Each add or delete updates the list box, the settings list and
 * AddedFolders or DeletedFolders together. OK saves the settings and returns true; Cancel clears
 * both records and returns false without saving. The owner reads the records after ShowDialog
 * returns.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Forms;

namespace TheSharpFontViewer
{
    /// <summary>
    /// Interaction logic for ManageFolders.xaml
    /// </summary>
    public partial class ManageFolders : Window
    {
        private readonly Properties.Settings AppSettings = new Properties.Settings();
        /// <summary>
        /// Public so the owner can read them once the dialog closes; a folder added and then
        /// deleted appears in both lists.
        /// </summary>
        public StringCollection AddedFolders = new StringCollection();
        public StringCollection DeletedFolders = new StringCollection();


        public ManageFolders()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (String fol in AppSettings.Folders)
            {
                Folders_ListBox.Items.Add(fol);
            }
            return;
        }

        private void AddFolder_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            FolderBrowserDialog objFolderDialog = new FolderBrowserDialog
            {
                ShowNewFolderButton = false,
            };
            if (objFolderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Exact string match, so the same folder is not listed twice.
                if (!Folders_ListBox.Items.Contains(objFolderDialog.SelectedPath))
                {
                    Folders_ListBox.Items.Add(objFolderDialog.SelectedPath);
                    AppSettings.Folders.Add(objFolderDialog.SelectedPath);
                    AddedFolders.Add(objFolderDialog.SelectedPath);
                }
            }
            return;
        }

        private void AddFolder_System_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (!Folders_ListBox.Items.Contains("$SystemFolder"))
            {
                Folders_ListBox.Items.Add("$SystemFolder");
                AppSettings.Folders.Add("$SystemFolder");
                AddedFolders.Add("$SystemFolder");
            }
            return;
        }

        private void DeleteFolder_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (Folders_ListBox.SelectedItems.Count != 0)
            {
                // Only SelectedItem, the first of the selection, is removed per click.
                object DeletingItem = Folders_ListBox.SelectedItem;
                Folders_ListBox.Items.Remove(DeletingItem);
                // StringCollection.Remove drops only the first matching entry.
                AppSettings.Folders.Remove(DeletingItem.ToString());
                DeletedFolders.Add(DeletingItem.ToString());
            }
            return;
        }

        private void Default_button_Click(object sender, RoutedEventArgs e)
        {
            // Saving here is what makes the owner's Reload see the edited list.
            AppSettings.Save();
            DialogResult = true;
            Close();
        }

        private void Cancel_button_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the records keeps the owner from acting on changes that were never saved.
            AddedFolders.Clear();
            DeletedFolders.Clear();
            DialogResult = false;
            Close();
        }
    }
}
