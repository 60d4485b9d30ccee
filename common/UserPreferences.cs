using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

/// <summary>
/// A program's window preferences and last choices, loaded on construction and written by Save()
/// to UserPreferences.ini in the user's local application data, one folder per program (the
/// assembly that creates the object).
/// </summary>
public class UserPreferences
{
    private const string Section = "UserPreferences";
    private readonly string _path;
    private readonly IniFile _iniFile = new IniFile();

    // By default each program's designed window shows whole in its Windows frame: 004 and 005
    // are 1655 wide, 002 is 991 high.
    public double WindowWidth { get; set; } = 1672;
    public double WindowHeight { get; set; } = 1031;
    public double WindowLeft { get; set; }
    public double WindowTop { get; set; }
    public FormWindowState WindowState { get; set; } = FormWindowState.Normal;
    public int SplitterDistance { get; set; } = 400;
    public int SearchType { get; set; } = 2;
    public int SyntheseType { get; set; } = 1;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public UserPreferences()
    {
        string program = Assembly.GetCallingAssembly().GetName().Name;
        _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), program, "UserPreferences.ini");
        foreach (PropertyInfo property in GetType().GetProperties())
        {
            string value = _iniFile.IniReadValue(Section, property.Name, _path);
            if (value.Length > 0)
            {
                property.SetValue(this, property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, value) : Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
            }
        }
    }

    public void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(_path));
        foreach (PropertyInfo property in GetType().GetProperties())
        {
            _iniFile.IniWriteValue(Section, property.Name, Convert.ToString(property.GetValue(this), CultureInfo.InvariantCulture), _path);
        }
    }
}
