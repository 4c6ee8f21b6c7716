/*
 * Lists fonts from saved folders and previews a test text in the chosen font, size, weight, style
 * and underline, keeping the size index and test text in application settings. Window_Loaded
 * starts one BackgroundWorker per saved folder through AddFolder; each worker enumerates font
 * families and hands every name to AddFont, which posts the work to the UI thread with
 * Dispatcher.BeginInvoke, so FontCollection, FolderCollection and the list box are only changed
 * there. FontCollection maps a shown name to its family and decides duplicates by name, while
 * FolderCollection links each list item back to the folder that added it, so RemoveFolder can take
 * those items out. After the folder dialog closes with OK, its deleted and added lists drive
 * RemoveFolder and AddFolder.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace TheSharpFontViewer
{
    /// <summary>
    /// Interaction logic for MainForm.xaml
    /// </summary>
    public partial class MainForm : Window
    {
        /// <summary>
        /// Read at load and saved on every test text or size change; ManageFolders saves the folder
        /// list through its own settings instance, so Reload is needed to see it here.
        /// </summary>
        private readonly Properties.Settings AppSettings = new Properties.Settings();//Contains Folder List
        /// <summary>
        /// Keyed by shown name, so the first family to arrive with a name wins and later ones with
        /// the same name are skipped, whichever folder they come from.
        /// </summary>
        private readonly Dictionary<string, FontFamily> FontCollection = new Dictionary<string, FontFamily>();//Name of Font , FontFamily
        /// <summary>
        /// Keys are "folder#n", where n counts every item added so far and never goes back down, e.g.
        /// the third font listed, from C:\Fonts, gets "C:\Fonts#3".
        /// </summary>
        private readonly Dictionary<string, ListBoxItem> FolderCollection = new Dictionary<string, ListBoxItem>(); //Path of Font, Font
        /// <summary>
        /// Not lowered when a folder is removed, so a scan still running never repeats a key.
        /// </summary>
        private int AddedFontCount = 0;

        public MainForm()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // On first run there is no folder list, so the system font set is seeded as the only
            // entry and saved, and the next start finds it.
            if (AppSettings.Folders == null)
            {
                AppSettings.Folders = new StringCollection();
                AppSettings.Folders.Add("$SystemFolder");
                AppSettings.Save();
            }

            // Each folder gets its own worker, so scans run at the same time and fonts from
            // different folders can interleave in the list.
            foreach (String fol in AppSettings.Folders)
            {
                AddFolder(fol);
            }

            //Adding Items to Font_Size_ComboBox
            for (int i = 1; i != 301; ++i)
            {
                // The list holds sizes 1 to 300, so index n is size n+1 and the saved FontSize is
                // an index, e.g. a saved 11 restores size 12; setting SelectedIndex below raises
                // the size handler when it changes the selection.
                Font_Size_ComboBox.Items.Add(i);
            }
            //Reloading Font Size
            Font_Size_ComboBox.SelectedIndex = AppSettings.FontSize;
            //Reloading Test Text
            Text_textBox.Text = AppSettings.TestText;
            return;
        }

        private void Fonts_listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Fonts_listBox.SelectedItem != null)
            {
                // ListBoxItem.ToString gives the type name, a colon and a space, then the content;
                // stripping that prefix leaves the font name used as the key. An unknown name
                // leaves selectedfont null.
                FontCollection.TryGetValue(Fonts_listBox.SelectedItem.ToString().Remove(0, "System.Windows.Controls.ListBoxItem: ".Length), out FontFamily selectedfont);
                Text_textBox.FontFamily = selectedfont;
            }
        }

        private void Text_textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Saves on every keystroke, and also when Window_Loaded restores the saved text.
            AppSettings.TestText = Text_textBox.Text;
            AppSettings.Save();
        }

        private void Font_Size_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the index, not the size; the items are boxed ints, so SelectedValue casts
            // straight back to the size.
            AppSettings.FontSize = Font_Size_ComboBox.SelectedIndex;
            AppSettings.Save();

            Text_textBox.FontSize = (int)Font_Size_ComboBox.SelectedValue;
        }

        private void Font_Bold_Button_Click(object sender, RoutedEventArgs e)
        {
            if (Text_textBox.FontWeight != FontWeights.Bold)
                Text_textBox.FontWeight = FontWeights.Bold;
            else
                Text_textBox.FontWeight = FontWeights.Normal;
        }

        private void Font_Italic_Button_Click(object sender, RoutedEventArgs e)
        {
            if (Text_textBox.FontStyle != FontStyles.Italic)
                Text_textBox.FontStyle = FontStyles.Italic;
            else
                Text_textBox.FontStyle = FontStyles.Normal;
        }

        private void Font_Underline_Button_Click(object sender, RoutedEventArgs e)
        {
            // Compares by reference with the shared Underline collection; to turn it off, a clone
            // is cleared, since that shared collection is frozen and cannot be cleared in place.
            if (Text_textBox.TextDecorations != TextDecorations.Underline)
                Text_textBox.TextDecorations = TextDecorations.Underline;
            else
            {
                TextDecorationCollection tdCollection = Text_textBox.TextDecorations.Clone();
                tdCollection.Clear();

                Text_textBox.TextDecorations = tdCollection;
            }
        }

        private void ManageFolders_Button_Click(object sender, RoutedEventArgs e)
        {
            ManageFolders objManageFolders = new ManageFolders
            {
                Owner = this
            };
            objManageFolders.ShowDialog();
            if (objManageFolders.DialogResult != null)
            {
                // Only an OK result applies changes, after Reload fetches the list the dialog
                // saved.
                if (objManageFolders.DialogResult.Value)
                {
                    AppSettings.Reload();
                    // Removals run before additions, so a folder deleted and then added again in
                    // one session is cleared and then scanned anew.
                    if (objManageFolders.DeletedFolders.Count != 0)
                    {
                        foreach (string delfol in objManageFolders.DeletedFolders)
                        {
                            RemoveFolder(delfol);
                        }
                    }
                    if (objManageFolders.AddedFolders.Count != 0)
                    {
                        foreach (string addfol in objManageFolders.AddedFolders)
                        {
                            // A folder added and deleted again in the same session is not
                            // in the saved list, and is not scanned.
                            if (AppSettings.Folders.Contains(addfol))
                                AddFolder(addfol);
                        }
                    }
                }
            }
            return;
        }

        private void AddFolder(string path)
        {
            // A new worker per call; nothing keeps a reference to it or cancels it.
            BackgroundWorker AddFolder_BackgroundWorker = new BackgroundWorker();
            AddFolder_BackgroundWorker.DoWork += AddFolder_BackgroundWorker_DoWork;
            AddFolder_BackgroundWorker.RunWorkerCompleted += AddFolder_BackgroundWorker_RunWorkerCompleted;
            AddFolder_BackgroundWorker.RunWorkerAsync(path);
            return;
        }
        private void AddFolder_BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The "$SystemFolder" entry stands for the installed system families, each listed
            // under its Source.
            if (e.Argument.ToString() == "$SystemFolder")
            {
                foreach (FontFamily currentfontfamily in System.Windows.Media.Fonts.SystemFontFamilies)
                {
                    AddFont(currentfontfamily, currentfontfamily.Source, "$SystemFolder");
                }
            }
            else
            {
                // A folder that no longer exists is skipped without a message.
                if (Directory.Exists(e.Argument.ToString()))
                {
                    //Getting Font Files
                    string[] fontfiles = Directory.GetFiles(e.Argument.ToString(), "*.*", SearchOption.AllDirectories);
                    foreach (string fontfile in fontfiles)
                    {
                        foreach (FontFamily currentfontfamily in System.Windows.Media.Fonts.GetFontFamilies(fontfile))//Getting Font Family
                        {
                            // One entry per localized name, so a family with names in several
                            // languages can appear several times.
                            foreach (string fontname in currentfontfamily.FamilyNames.Values)//Getting Name of the Font in different languages
                            {
                                AddFont(currentfontfamily, fontname, e.Argument.ToString());
                            }
                        }
                    }
                }
            }
            return;
        }
        /// <summary>
        /// Runs on the UI thread when a scan ends, and shows why a scan stopped early, as the
        /// worker only stores the exception.
        /// </summary>
        private void AddFolder_BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show(this, e.Error.Message, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            return;
        }
        private void RemoveFolder(string path)
        {
            StringCollection DeletedFontPaths = new StringCollection();
            // Keys are only collected here and removed after the loop, because removing from
            // FolderCollection while enumerating it would break the enumeration.
            foreach (KeyValuePair<string, ListBoxItem> FontPath in FolderCollection)
            {
                string actualpath = FontPath.Key;//Gets the key, eg: C:\Windows\Fonts#1
                // Cutting at the last '#' keeps paths that contain '#' intact, e.g. "C:\A#B#4"
                // gives "C:\A#B".
                actualpath = actualpath.Remove(actualpath.LastIndexOf('#'));//To remove # and the number
                if (actualpath == path)
                {
                    // Freeing the name lets a font of the same name from another folder be listed
                    // later.
                    FontCollection.Remove(FontPath.Value.Content.ToString());
                    Fonts_listBox.Items.Remove(FontPath.Value);
                    DeletedFontPaths.Add(FontPath.Key);
                }
            }
            foreach (string delfont in DeletedFontPaths)
            {
                FolderCollection.Remove(delfont);
            }
            Fonts_listBox.Items.Refresh();

            return;
        }
        private void AddFont(FontFamily fontfamily, string fontname, string path)
        {
            // Called from worker threads; the duplicate check runs inside the posted delegate, so
            // checks and adds happen on the UI thread one at a time, in posting order.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
            {
                ListBoxItem fontitem = new ListBoxItem
                {
                    Content = fontname,
                    ToolTip = fontname,
                    FontFamily = fontfamily,
                };

                // The item built above is dropped when the name is taken.
                if (!FontCollection.ContainsKey(fontname))//Checks if the Font is already Added according to Name
                {
                    FontCollection.Add(fontname, fontfamily);
                    Fonts_listBox.Items.Add(fontitem);
                    FolderCollection.Add(path + '#' + (++AddedFontCount), fontitem);//Not just adding, but for multiple items the number will Increment
                }
                return;
            }));
        }

    }
}
