using System.Collections.Specialized;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace WeldaTix.Properties
{
    /// <summary>
    /// The user's settings: window and tablet placement, last font and colours, recent files.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        // Mono writes a setting that was not set during the session as an empty value: each is
        // set to its own value first, so that an unchanged setting keeps its default.
        public override void Save()
        {
            foreach (SettingsProperty property in Properties)
                this[property.Name] = this[property.Name];
            base.Save();
        }

        [UserScopedSetting, DefaultSettingValue("10")]
        public int RecentFilesMaxItemCount
        {
            get => (int)this[nameof(RecentFilesMaxItemCount)];
            set => this[nameof(RecentFilesMaxItemCount)] = value;
        }

        [UserScopedSetting, DefaultSettingValue("1024, 768")]
        public Size LastWindowSize
        {
            get => (Size)this[nameof(LastWindowSize)];
            set => this[nameof(LastWindowSize)] = value;
        }

        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Point LastWindowPos
        {
            get => (Point)this[nameof(LastWindowPos)];
            set => this[nameof(LastWindowPos)] = value;
        }

        [UserScopedSetting, DefaultSettingValue("Normal")]
        public FormWindowState LastWindowState
        {
            get => (FormWindowState)this[nameof(LastWindowState)];
            set => this[nameof(LastWindowState)] = value;
        }

        [UserScopedSetting, DefaultSettingValue("1024, 768")]
        public Size LastTabletteSize
        {
            get => (Size)this[nameof(LastTabletteSize)];
            set => this[nameof(LastTabletteSize)] = value;
        }

        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Point LastTablettePos
        {
            get => (Point)this[nameof(LastTablettePos)];
            set => this[nameof(LastTablettePos)] = value;
        }

        [UserScopedSetting]
        public StringCollection RecentFiles
        {
            get => (StringCollection)this[nameof(RecentFiles)];
            set => this[nameof(RecentFiles)] = value;
        }

        [UserScopedSetting, DefaultSettingValue("Black")]
        public Color LastUsedTextColor
        {
            get => (Color)this[nameof(LastUsedTextColor)];
            set => this[nameof(LastUsedTextColor)] = value;
        }

        [UserScopedSetting, DefaultSettingValue("Blue")]
        public Color PreferredTextColor
        {
            get => (Color)this[nameof(PreferredTextColor)];
            set => this[nameof(PreferredTextColor)] = value;
        }

        [UserScopedSetting, DefaultSettingValue("Arial, 12pt")]
        public Font LastUsedFont
        {
            get => (Font)this[nameof(LastUsedFont)];
            set => this[nameof(LastUsedFont)] = value;
        }
    }
}
