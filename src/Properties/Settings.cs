using System.Collections.Specialized;
using System.Configuration;

namespace TheSharpFontViewer.Properties
{
    /// <summary>
    /// User-scoped settings kept between runs in the .NET per-user settings file: the folder list,
    /// the sample text and the font size index.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Folders whose fonts are listed; null until the first run seeds "$SystemFolder".
        /// </summary>
        [UserScopedSetting]
        public StringCollection Folders
        {
            get { return (StringCollection)this["Folders"]; }
            set { this["Folders"] = value; }
        }

        /// <summary>
        /// Index into the size list 1..300, so 11 is size 12.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("11")]
        public int FontSize
        {
            get { return (int)this["FontSize"]; }
            set { this["FontSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("The quick brown fox jumps over the lazy dog")]
        public string TestText
        {
            get { return (string)this["TestText"]; }
            set { this["TestText"] = value; }
        }
    }
}
