/*
 * Loads a practice's licence state and shows each licensable option, numbered 50 to 103, as a
 * checkbox coloured by a default tier table. On activation it writes new licence codes back.
 * MainForm_Load finds the install root, reads DefaultLicence.json and Activation_info.json, then
 * reads user 1's binary "param" file. InitAllOptions then fills the combos and calls
 * UpdateGidOptions. The selection handlers re-read user data and recompute the checkboxes; the
 * _doRefresh flag stops programmatic control changes from re-entering them. btnActivate_Click
 * captures the window, sums the checked option numbers and builds a name-based code through
 * GetPsCodes; once ValidateForm returns OK, ActivateLicence writes licence.dat, gidconfig.ini and
 * each param file, then starts ConfigClients.exe.
 */
using GalvaVo.Models;
using GalvaVo.Tools;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace GalvaVo
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Highest option number. Options run from 50 to this value, so 54 checkboxes and 54
        /// entries per default tier are expected.
        /// </summary>
        private const Int32 MAX_OPTIONS = 103;
        private string _assemblyPath = "";
        private LicenceInfoObject _licenceInfoObj = new LicenceInfoObject();
        private DefaultLicenceObject _defaultLicence = new DefaultLicenceObject();
        /// <summary>
        /// Fills the padding buffers that UpdateLicenceInfo writes into the param file.
        /// </summary>
        private BinaryArray _bArr = new BinaryArray();
        private UserPreferences _userPrefs;

        /// <summary>
        /// Public; btnActivate_Click sets emailConfig.subject on it before handing this form to
        /// ValidateForm.
        /// </summary>
        public SaveInfoObject _saveInfoObj;
        /// <summary>
        /// Practitioner name read, trimmed, from record 30 of the current user's param file.
        /// </summary>
        public string _psName = "";
        /// <summary>
        /// Appended after an underscore to the Gid value that ActivateLicence writes to
        /// gidconfig.ini.
        /// </summary>
        public string _serialnb = "";
        /// <summary>
        /// GetNewPsCodes resets both names on each call and sets them when a new name is typed.
        /// UpdateLicenceInfo keeps the old name in the userinfo.ini history and writes the new
        /// "first last" name into the param file.
        /// </summary>
        private string _oldPsName = "";
        private string _newPsName = "";
        /// <summary>
        /// Used for every INI-style read and write here: licence.dat, gidconfig.ini, fparams.ini,
        /// userinfo.ini and ConfigClient.ini.
        /// </summary>
        private IniFile _iniFileHandler = new IniFile();
        /// <summary>
        /// While false, the radio and combo handlers return at once; code clears it around
        /// programmatic control changes.
        /// </summary>
        private bool _doRefresh;
        /// <summary>
        /// Holds 1 or 0 per option, indexed by option number minus 50, as computed in
        /// UpdateGidOptions. Only the first 54 slots are used.
        /// </summary>
        private Int32[] _actualLicence = new Int32[MAX_OPTIONS];

        public MainForm()
        {
            // Must run before the size and location lines below, which read _userPrefs.
            LoadUserPreferences();
            InitializeComponent();
            // Sized one pixel smaller here; MainForm_Load then applies the stored size itself.
            Size = new Size((int)_userPrefs.WindowWidth - 1, (int)_userPrefs.WindowHeight - 1);
            Location = new Point((int)_userPrefs.WindowLeft, (int)_userPrefs.WindowTop);
        }

        // Event handler on form loading
        private void MainForm_Load(object sender, EventArgs e)
        {
            Size = new Size((int)_userPrefs.WindowWidth, (int)_userPrefs.WindowHeight);
            string assemblyPath = AssemblyDirectory();
            if (assemblyPath.Length < 3)
            {
                MessageBox.Show($"Le lecteur de l'application est non detecté => {assemblyPath} ", "Avertissement", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                Close();
            }
            else
            {
                // Lowercased, then cut just after the backslash before "wingid". For example,
                // "c:\apps\wingid\net6.0" gives index 7 and root "c:\apps\". Without a "\wingid"
                // segment the root is the first three characters, a drive root such as "c:\".
                // Every data path below is appended to this root.
                assemblyPath = assemblyPath.ToLower();
                int nPos = assemblyPath.IndexOf("\\wingid");
                if (nPos != -1)
                {
                    _assemblyPath = assemblyPath.Substring(0, nPos + 1);
                }
                else
                {
                    _assemblyPath = assemblyPath.Substring(0, 3);
                }
            }

            // Reset before any file is read. GetUserInfo only overwrites the licence types when
            // the stored value is in range, so these zeros otherwise remain.
            _licenceInfoObj.currentuser = 0;
            _licenceInfoObj.maxuser = 0;
            _licenceInfoObj.licencetype_gid = 0;
            _licenceInfoObj.licencetype_agenda = 0;
            _licenceInfoObj.is_licence_same = false;

            // Default expiry offered is three years from now; UpdateLicenceInfo writes this
            // picker's value.
            dtpLicenceDate.Value = DateTime.Now.AddYears(3);
            InitDefaultLicences();
            // Defaults, activation info and user 1 must all be loaded before InitAllOptions fills
            // the controls. Argument 0 also runs the all-user check; any failure closes the form.
            if (!LoadSaveInfo() || !GetUserInfo(0)) { Close(); return; }
            InitAllOptions();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves window geometry on every close.
            SaveUserPreferences();
        }

        private void InitDefaultLicences()
        {
            // The JSON is a list with one entry per option, in order from option 50. Each entry's
            // essentiel, pro and expert values are appended to the matching tier list, so list
            // index equals option number minus 50. Errors here are not caught by this method.
            string filepath = $"{_assemblyPath}wingid\\Net6.0\\Datas\\DefaultLicence.json";
            foreach (DefaultLicence option in JsonConvert.DeserializeObject<List<DefaultLicence>>(File.ReadAllText(filepath)))
            {
                _defaultLicence.essentiel.Add(option.essentiel);
                _defaultLicence.pro.Add(option.pro);
                _defaultLicence.expert.Add(option.expert);
            }
        }

        private bool LoadSaveInfo()
        {
            try
            {
                // Any read or parse error shows its message and returns false, which makes
                // MainForm_Load close the form.
                string filepath = $"{_assemblyPath}wingid\\Net6.0\\Datas\\Activation_info.json";
                string jsonString = File.ReadAllText(filepath);
                _saveInfoObj = JsonConvert.DeserializeObject<SaveInfoObject>(jsonString);
            }
            catch (Exception e)
            {
                MessageBox.Show($"{e.Message}", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return false;
            }
            return true;
        }

        private bool GetUserInfo(int nUser)
        {
            FileStream fichier = null;
            try
            {
                // nUser 0 is the start-up call: it reads user 1 and afterwards compares the
                // licence type of every user. Other values read only that user.
                string filepath = $"{_assemblyPath}gid\\user{((nUser == 0) ? 1 : nUser)}\\param";
                if (!File.Exists($"{filepath}")) return false;

                // The param file is read in 40-byte records; record n starts at byte 40 * n.
                byte[] _buffer = new byte[40];
                long lTmp;

                // Read the max PS
                lTmp = 14;
                fichier = new FileStream(filepath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                using (fichier)
                {
                    // Record 14 (byte 560) holds the user count as text. If it does not parse,
                    // maxuser becomes 0 and no user is listed.
                    fichier.Seek(40 * lTmp, SeekOrigin.Begin);
                    fichier.Read(_buffer, 0, 40);
                    string s = Encoding.Default.GetString(_buffer);
                    s = s.Trim();
                    int.TryParse(s, out Int32 val);
                    _licenceInfoObj.maxuser = val;
                    _licenceInfoObj.currentuser = (nUser == 0) ? 1 : nUser;

                    //Read the Ps Name
                    lTmp = 30;
                    // Record 30 (byte 1200) holds the practitioner name as windows-1252 text;
                    // UpdateLicenceInfo writes a new name at the same offset.
                    fichier.Seek(40 * lTmp, SeekOrigin.Begin);
                    fichier.Read(_buffer, 0, 40);
                    Encoding aWindows1252 = Encoding.GetEncoding("windows-1252");
                    _psName = aWindows1252.GetString(_buffer);
                    _psName = _psName.Trim();

                    // Read the Galvavo type
                    lTmp = 3;
                    fichier.Seek(40 * lTmp, SeekOrigin.Begin);
                    // Records 3 and 4 (bytes 120 and 160) start with a 32-bit integer. A value
                    // outside 1400 to 1600 is ignored and the previous licence type is kept.
                    Int32 nLicence = new BinaryReader(fichier).ReadInt32();
                    if (nLicence >= 1400 && nLicence <= 1600) _licenceInfoObj.licencetype_gid = nLicence;

                    // Read the Agenda licence type
                    lTmp = 4;
                    fichier.Seek(40 * lTmp, SeekOrigin.Begin);
                    nLicence = new BinaryReader(fichier).ReadInt32();
                    if (nLicence >= 1400 && nLicence <= 1600) _licenceInfoObj.licencetype_agenda = nLicence;
                }
                fichier.Close();

                // Without a valid GiD licence type the user cannot be shown, so the call fails.
                if (_licenceInfoObj.licencetype_gid == 0)
                {
                    MessageBox.Show("La configuration de GiD est erroné dans le fichier \"param\".", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // check if the licence type are the same for all user
                if (nUser == 0)
                {
                    // Reads record 3 of every user from 1 to maxuser and stops at the first value
                    // that differs from this user's GiD type. Here the raw value is compared
                    // without the range filter. Only when all match can chkAllUser be enabled.
                    lTmp = 3;
                    bool is_lt_same = true;
                    for (int i = 1; i <= _licenceInfoObj.maxuser; ++i)
                    {
                        filepath = $"{_assemblyPath}gid\\user{i}\\param";
                        fichier = new FileStream(filepath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                        fichier.Seek(40 * lTmp, SeekOrigin.Begin);
                        Int32 nLicence = new BinaryReader(fichier).ReadInt32();
                        fichier.Close();
                        if (_licenceInfoObj.licencetype_gid != nLicence)
                        {
                            is_lt_same = false;
                            break;
                        }
                    }
                    _licenceInfoObj.is_licence_same = is_lt_same;
                }
            }
            catch (System.Exception e)
            {
                // Any exception returns false. At start-up this closes the form;
                // cmbNumPs_SelectedIndexChanged ignores the result.
                MessageBox.Show($"{e.Message}", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private void InitAllOptions()
        {
            // Runs with handlers silenced, so setting SelectedIndex and radio states below does
            // not trigger their reload logic.
            _doRefresh = false;

            chkAllUser.Enabled = _licenceInfoObj.is_licence_same;
            // Agenda is on when a valid agenda type was read, that is, when licencetype_agenda is
            // non-zero.
            radioAgendaOui.Checked = _licenceInfoObj.licencetype_agenda > 0 ? true : false;
            radioAgendaNo.Checked = _licenceInfoObj.licencetype_agenda > 0 ? false : true;

            string s = _psName.ToLower();

            // Adds "Dr " to the label unless the name already starts with "docteur " or "dr " in
            // any case. cmbNumPs_SelectedIndexChanged repeats this rule.
            if (s.StartsWith("docteur ") || s.StartsWith("dr "))
            {
                labelPsName.Text = "Cabinet dentaire du " + _psName;
            }
            else
            {
                labelPsName.Text = "Cabinet dentaire du Dr " + _psName;
            }

            // fill numPs combobox
            for (int i = 1; i <= _licenceInfoObj.maxuser; ++i)
            {
                s = $"PS {i}";
                cmbNumPs.Items.Add(s);
            }

            // fill version combobox
            foreach (string v in _saveInfoObj.version)
            {
                cmbVersion.Items.Add(v);
            }

            // fill licence combobox
            foreach (string l in _saveInfoObj.configuration)
            {
                cmbConfig.Items.Add(l);
            }

            if (_licenceInfoObj.maxuser > 0)
            {
                   cmbNumPs.SelectedIndex = 0;
            }

            if (_saveInfoObj.version.Count > 0)
            {
                // The last version entry is preselected.
                cmbVersion.SelectedIndex = _saveInfoObj.version.Count - 1;
            }
            if (_saveInfoObj.configuration.Count > 0)
            {
                int nIdx = -1;
                // Maps the licence type to the config list order: Essentiel 0, Pro 1, Expert 2.
                // Any other value leaves the config unselected and the checkboxes not updated.
                switch ((LicenceType)_licenceInfoObj.licencetype_gid)
                {
                    case LicenceType.Essentiel: nIdx = 0; break;
                    case LicenceType.Pro: nIdx = 1; break;
                    case LicenceType.Expert: nIdx= 2; break;
                }
                if (nIdx != -1)
                {
                    cmbConfig.SelectedIndex = nIdx;
                    UpdateGidOptions();
                }
            }

            _doRefresh = true;
        }

        /// <summary>
        /// Re-encodes _oldPsName from the system default encoding to windows-1252 text, for the
        /// name history written by UpdateLicenceInfo.
        /// </summary>
        private string GetAnsiOldName()
        {
            // Let us get the bytes we want to convert...
            Encoding uniencd = Encoding.Default;
            Encoding ansiencd = Encoding.GetEncoding("windows-1252");
            byte[] bytes = uniencd.GetBytes(_oldPsName);

            byte[] ansibytes = Encoding.Convert(uniencd, ansiencd, bytes);
            string s = ansiencd.GetString(ansibytes);
            return s;
        }

        private string GetPsCodes(List<string> listPs)
        {
            FileStream fichier = null;
            string s = "";

            // The code is the sum of the byte values of each user's normalized name. It covers all
            // users when chkAllUser is checked, else only the current user. When listPs is given,
            // the normalized names are collected there in user order.
            int max = chkAllUser.Checked ? _licenceInfoObj.maxuser : _licenceInfoObj.currentuser;
            int min = chkAllUser.Checked ? 1 : _licenceInfoObj.currentuser;
            uint refval = 0;
            if (listPs != null) listPs.Clear();
            try
            {
                for (int i = min; i <= max; ++i)
                {
                    string filepath = $"{_assemblyPath}gid\\user{i}\\param";
                    if (!File.Exists($"{filepath}")) return s;

                    byte[] _buffer = new byte[40];

                    long lTmp = 30;
                    fichier = new FileStream(filepath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                    using (fichier)
                    {
                        fichier.Seek(40 * lTmp, SeekOrigin.Begin);
                        fichier.Read(_buffer, 0, 40);
                        Encoding aWindows1252 = Encoding.GetEncoding("windows-1252");
                        string filestring = aWindows1252.GetString(_buffer);
                        // Normalizes the prefix so every name begins with "Dr ": "Martin" and
                        // "DrMartin" both become "Dr Martin".
                        if (filestring.StartsWith("Docteur"))
                        {
                            filestring = "Dr " + filestring.Substring(7);
                        }
                        else if (filestring.StartsWith("Dr"))
                        {
                            filestring = "Dr " + filestring.Substring(2);
                        }
                        else
                        {
                            filestring = "Dr " + filestring;
                        }
                        filestring = filestring.Trim();
                        if (listPs != null) listPs.Add(filestring);
                        foreach (char c in filestring)
                        {
                            // Each char is cast to a byte and added. For example, "Dr A" gives
                            // 68+114+32+65 = 279.
                            byte b = (byte)c;
                            refval += (Convert.ToUInt32(b));
                        }

                        // Only in single-user mode can a new name be typed. GetNewPsCodes adds its
                        // byte sum and may replace listPs[0]; a validation failure makes the whole
                        // result empty, which stops activation.
                        if (min == max)
                        {
                            if (!GetNewPsCodes(ref refval, listPs))
                            {
                                fichier.Close();
                                return "";
                            }

                        }
                    }
                    fichier.Close();
                }
                s = refval.ToString();
            }
            catch (Exception e)
            {
                MessageBox.Show($"{e.Message}", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "";
            }
            return s;
        }

        #region User preferences

        private void LoadUserPreferences()
        {
            // Only constructs a UserPreferences; any stored values come from that class.
            _userPrefs = new UserPreferences();
        }

        private void SaveUserPreferences()
        {
            // Preferences are saved only when the form is visible and not minimized.
            if (!Visible || WindowState == FormWindowState.Minimized) return;
            UserPreferences UP = new UserPreferences();
            UP.WindowHeight = Height;
            UP.WindowWidth = Width;
            UP.WindowTop = Top;
            UP.WindowLeft = Left;
            UP.WindowState = WindowState;
            UP.Save();
        }

        #endregion

        #region Graphics

        private string AssemblyDirectory()
        {
            // Converts the assembly location through UriBuilder, unescapes it, then takes its
            // directory. An empty result triggers the drive error in MainForm_Load.
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().Location);
            string path = Uri.UnescapeDataString(uri.Path);
            if (path != null) path = Path.GetDirectoryName(path);
            if (path != null) return path;
            return "";
        }

        #endregion

        #region widget

        private void configPanel_Paint(object sender, PaintEventArgs e)
        {
            var panel = sender as Panel;
            // Draws a dark grey separator two pixels above the panel's bottom. The cell handlers
            // below do the same for row 2, row 21, and rows 0 and 3.
            Pen p = new Pen(Color.FromArgb(80, 80, 80));
            var rect = panel.DisplayRectangle;
            e.Graphics.DrawLine(p, rect.Left, rect.Bottom - 2, rect.Right, rect.Bottom - 2);
            p.Dispose();
        }

        private void titleLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            if (e.Row == 2)
            {
                Pen p = new Pen(Color.FromArgb(80, 80, 80));
                var rect = e.CellBounds;
                e.Graphics.DrawLine(p, rect.Left, rect.Bottom - 2, rect.Right, rect.Bottom - 2);
                p.Dispose();
            }
        }

        private void licenceLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            if (e.Row == 21)
            {
                Pen p = new Pen(Color.FromArgb(80, 80, 80));
                var rect = e.CellBounds;
                e.Graphics.DrawLine(p, rect.Left, rect.Bottom - 2, rect.Right, rect.Bottom - 2);
                p.Dispose();
            }
        }

        private void saveLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            if (e.Row == 0 || e.Row == 3)
            {
                Pen p = new Pen(Color.FromArgb(80, 80, 80));
                var rect = e.CellBounds;
                if (e.Row == 0)
                {
                    e.Graphics.DrawLine(p, rect.Left, rect.Top, rect.Right, rect.Top);
                }
                else
                {
                    e.Graphics.DrawLine(p, rect.Left, rect.Top + 10, rect.Right, rect.Top + 10);
                }
                p.Dispose();
            }
        }

        // Triggered when the agenda is activate
        private void radioAgendaOui_CheckedChanged(object sender, EventArgs e)
        {
            // Only switching agenda on recomputes the options; switching it off just clears and
            // disables the agenda option checkboxes.
            if (!_doRefresh) return;

            if (radioAgendaOui.Checked)
            {
                UpdateGidOptions();
            }
        }

        // Triggered when the agenda is deactivate
        private void radioAgendaNo_CheckedChanged(object sender, EventArgs e)
        {
            if (!_doRefresh) return;
            if (radioAgendaNo.Checked)
            {
                EnableAgendaOptions(false);
            }
        }

        // Triggered when the num PS dropdown value has changed 
        private void cmbNumPs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_doRefresh) return;
            // Index i maps to user i+1. The handler reloads that user's param data, selects the
            // matching tier and recomputes the checkboxes with the handlers silenced.
            int index = cmbNumPs.SelectedIndex;
            if (index >= 0 && index < _licenceInfoObj.maxuser)
            {
                _doRefresh = false;
                _licenceInfoObj.currentuser = index + 1;
                GetUserInfo(_licenceInfoObj.currentuser);

                index = -1;
                switch ((LicenceType)_licenceInfoObj.licencetype_gid)
                {
                    case LicenceType.Essentiel: index = 0; break;
                    case LicenceType.Pro: index = 1; break;
                    case LicenceType.Expert: index = 2; break;
                }
                if (index != -1)
                {
                    cmbConfig.SelectedIndex = index;
                    UpdateGidOptions();
                }

                string s = _psName.ToLower();
                if (s.StartsWith("docteur ") || s.StartsWith("dr "))
                {
                    labelPsName.Text = "Cabinet dentaire du " + _psName;
                }
                else
                {
                    labelPsName.Text = "Cabinet dentaire du Dr " + _psName;
                }
                _doRefresh = true;
            }
        }

        // Triggered when the config dropdown value has changed 
        private void cmbConfig_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_doRefresh) return;

            // Indexes 0, 1 and 2 map to Essentiel, Pro and Expert; any other index skips the
            // update. The new type is only written to disk by ActivateLicence.
            switch (cmbConfig.SelectedIndex)
            {
                case 0: _licenceInfoObj.licencetype_gid = (int)LicenceType.Essentiel; break;
                case 1: _licenceInfoObj.licencetype_gid = (int)LicenceType.Pro; break;
                case 2: _licenceInfoObj.licencetype_gid = (int)LicenceType.Expert; break;
                default: return;
            }
            UpdateGidOptions();
        }

        private void UpdateGidOptions()
        {
            // Always ends by setting _doRefresh to true, even when the caller had cleared the flag
            // itself.
            _doRefresh = false;
            var controls = licenceLayoutPanel.Controls;
            string appName;
            string datName;
            uint nIdValue = 0;

            // Get the ps licence Id & read the ini file
            nIdValue = GetPsLicenceCode(out appName, out datName);

            // Check the actual licence of user
            for (int nCol = 50; nCol <= MAX_OPTIONS; ++nCol)
            {
                string tagname = nCol.ToString();

                // An option counts as licensed when licence.dat holds exactly the value
                // IsLicenceOK expects for this user and option number.
                _actualLicence[nCol - 50] = IsLicenceOK(nIdValue, nCol, ref appName, ref datName) ? 1 : 0;

                // Checkboxes are found by their Tag, which holds the option number as text.
                var control = controls.Cast<Control>().FirstOrDefault(control => object.Equals(control.Tag, tagname)) as GidControls.GCCheckBox;
                if (control != null)
                {
                    if (_licenceInfoObj.licencetype_gid == (int)LicenceType.Essentiel)
                    {
                        // Tier values mean 1 included, 0 optional, -1 not available. A box is
                        // checked when included or already licensed, and disabled only when not
                        // available and not licensed. It shows red when licensed but not
                        // available, yellow when optional, white otherwise. The Pro and Expert
                        // branches apply the same rule to their own lists.
                        control.Checked = (_defaultLicence.essentiel[nCol - 50] == 1 || _actualLicence[nCol - 50] == 1) ? true : false;
                        control.Enabled = (_actualLicence[nCol - 50] == 1 ? true : (_defaultLicence.essentiel[nCol - 50] == -1) ? false : true);
                        if (_actualLicence[nCol - 50] == 1 && _defaultLicence.essentiel[nCol - 50] == -1)
                        {
                            control.ForeColor = System.Drawing.Color.Red;
                        }
                        else
                        {
                            if (_defaultLicence.essentiel[nCol - 50] == 0)
                            {
                                control.ForeColor = System.Drawing.Color.Yellow;
                            }
                            else
                            {
                                control.ForeColor = System.Drawing.Color.White;
                            }
                        }
                    }
                    else
                    {
                        if (_licenceInfoObj.licencetype_gid == (int)LicenceType.Pro)
                        {
                            control.Checked = (_defaultLicence.pro[nCol - 50] == 1 || _actualLicence[nCol - 50] == 1) ? true : false;
                            control.Enabled = (_actualLicence[nCol - 50] == 1 ? true : (_defaultLicence.pro[nCol - 50] == -1) ? false : true);
                            if (_actualLicence[nCol - 50] == 1 && _defaultLicence.pro[nCol - 50] == -1)
                            {
                                control.ForeColor = System.Drawing.Color.Red;
                            }
                            else
                            {
                                if (_defaultLicence.pro[nCol - 50] == 0)
                                {
                                    control.ForeColor = System.Drawing.Color.Yellow;
                                }
                                else
                                {
                                    control.ForeColor = System.Drawing.Color.White;
                                }
                            }
                        }
                        else
                        {
                            if (_licenceInfoObj.licencetype_gid == (int)LicenceType.Expert)
                            {
                                control.Checked = (_defaultLicence.expert[nCol - 50] == 1 || _actualLicence[nCol - 50] == 1) ? true : false;
                                control.Enabled = (_actualLicence[nCol - 50] == 1 ? true : (_defaultLicence.expert[nCol - 50] == -1) ? false : true);
                                if (_actualLicence[nCol - 50] == 1 && _defaultLicence.expert[nCol - 50] == -1)
                                {
                                    control.ForeColor = System.Drawing.Color.Red;
                                }
                                else
                                {
                                    if (_defaultLicence.expert[nCol - 50] == 0)
                                    {
                                        control.ForeColor = System.Drawing.Color.Yellow;
                                    }
                                    else
                                    {
                                        control.ForeColor = System.Drawing.Color.White;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // With agenda off, the agenda options are forced unchecked and disabled after the tier
            // rule has set them.
            if (radioAgendaNo.Checked)
            {
                EnableAgendaOptions(false);
            }

            _doRefresh = true;
        }

        private void EnableAgendaOptions(bool bEnable)
        {
            // These option numbers are the ones cleared when agenda is turned off. bEnable sets
            // both Checked and Enabled; missing tags or other control types are skipped.
            List<string> list = new List<string>();
            list.Add("63");
            list.Add("73");
            list.Add("69");
            list.Add("71");
            list.Add("79");
            list.Add("82");
            list.Add("92");

            var controls = licenceLayoutPanel.Controls;
            foreach (string tagname in list)
            {
                var control = controls.Cast<Control>().FirstOrDefault(control => object.Equals(control.Tag, tagname));
                if (control != null)
                {
                    GidControls.GCCheckBox ctrl = control as GidControls.GCCheckBox;
                    if (ctrl != null)
                    {
                        ctrl.Checked = bEnable;
                        ctrl.Enabled = bEnable;
                    }
                }
            }
        }

        public uint GetPsLicenceCode(out string appName, out string datName)
        {
            // Reads key Name from section LICENCE_USER{n} of licence.dat and returns the sum of
            // its byte values times 1007; an empty name gives 0. For example, "AB" gives
            // (65+66)*1007 = 131917.
            appName = $"LICENCE_USER{_licenceInfoObj.currentuser}";
            datName = $"{_assemblyPath}wingid\\licence.dat";
            string s = _iniFileHandler.IniReadValue(appName, "Name", datName);
            s.Trim();
            if (s.Length <= 0) return 0;

            uint nId = 0;
            foreach (char c in s)
            {
                byte b = (byte)c;
                nId += (Convert.ToUInt32(b) * 1007);
            }
            return nId;
        }

        private bool IsLicenceOK(uint nCode, Int32 nType, ref string appName, ref string datName)
        {
            // The expected value is the code divided by the option number, printed with five
            // decimals and the decimal separator replaced by "_" in any culture. For example,
            // 131917 and option 50 give "2638_34000". Only an exact string match counts.
            double dValue = (double)nCode / (double)nType;
            string s1 = $"{dValue:F5}".Replace('.', '_').Replace(',', '_');
            string s2 = $"{nType:D}";
            string s3 = _iniFileHandler.IniReadValue(appName, s2, datName);
            if (s1 != s3) return false;
            return true;
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            uint nTotal = 0;
            string s;

            // Capture this window
            if (!CaptureThisWindow()) return;
            
            // Calculate the licence
            for (Int32 i = 50; i <= MAX_OPTIONS; ++i)
            {
                // Checkboxes are looked up here by Name "chk" plus the number, not by Tag. nTotal
                // sums the numbers of checked options: chk50 and chk52 give 102.
                s = $"chk{i}";
                var control = licenceLayoutPanel.Controls[s] as GidControls.GCCheckBox;
                if (control != null)
                {
                    if (control.Checked)
                    {
                        nTotal = nTotal + (uint)i;
                    }
                }
            }

            _saveInfoObj.emailConfig.subject = "GiDActivation - " + labelPsName.Text;
            // Called without a list only to get the code and run the new-name check; an empty
            // string means that check or a read failed.
            s = GetPsCodes(null);
            if (s.Length <= 0) return;
            // Disabled while the dialog is open and re-enabled whatever the result.
            btnActivate.Enabled = false;

            ValidateForm frm = new ValidateForm(this, nTotal, labelPsName.Text, s); 
            if (frm.ShowDialog() == DialogResult.OK)
            {
                ActivateLicence();
            }
            btnActivate.Enabled = true;
        }

        private void ActivateLicence()
        {
            // Same user range as GetPsCodes. Name i comes from listPs[i - minUser], filled by that
            // call, which also sets _oldPsName and _newPsName.
            Int32 maxUser = chkAllUser.Checked ? _licenceInfoObj.maxuser : _licenceInfoObj.currentuser;
            Int32 minUser = chkAllUser.Checked ? 1 : _licenceInfoObj.currentuser;

            try
            {
                List<string> listPs = new List<string>();

                uint nIdValue = 0;
                string s;
                string datName = $"{_assemblyPath}wingid\\licence.dat";
                string fileName = "c:\\gprofile\\gidconfig.ini";
                string appName, appName1;
                string keyName;
                string iniString = "";
                string gidString = "";
                GidControls.GCCheckBox control;

                // Get the Ps
                GetPsCodes(listPs);

                // For each user
                for (int i = minUser; i <= maxUser; ++i)
                {

                    // Get the User Name
                    s = listPs[i - minUser];

                    // Calculate the IdValue for this user
                    nIdValue = 0;
                    // Same formula as GetPsLicenceCode, applied to the name about to be written,
                    // so IsLicenceOK matches after this write.
                    foreach (char c in s)
                    {
                        byte b = (byte)c;
                        nIdValue = nIdValue + Convert.ToUInt32(b) * 1007;
                    }

                    // Write ps name
                    appName = $"LICENCE_USER{i}";
                    _iniFileHandler.IniWriteValue(appName, "Name", s, datName);

                    // for each option check is the licence is agree in the ini file
                    for (int j = 50; j <= MAX_OPTIONS; ++j)
                    {
                        // Every option key from 50 to 103 is rewritten. Checked options get the
                        // encoded quotient as in IsLicenceOK; unchecked ones get an empty value,
                        // which never equals the non-empty string IsLicenceOK builds.
                        control = licenceLayoutPanel.Controls["chk" + j] as GidControls.GCCheckBox;
                        if (control != null && control.Checked)
                        {
                            double dValue = (double)nIdValue / (double)j;
                            iniString = $"{dValue:F5}";
                            iniString = iniString.Replace('.', '_');
                            iniString = iniString.Replace(',', '_');
                        }
                        else
                        {
                            iniString = "";
                        }
                        if (j == 50)
                        {
                            // The option 50 value is kept and written, joined to _serialnb by "_",
                            // to gidconfig.ini.
                            gidString = iniString;
                        }
                        keyName = $"{j}";
                        _iniFileHandler.IniWriteValue(appName, keyName, iniString, datName);
                    }

                    // The section name is prefixed by the root's first character: root "c:\" gives
                    // "c_LICENCE_USER1".
                    appName1 = $"{_assemblyPath.Substring(0,1)}_LICENCE_USER{i}";
                    keyName = $"Gid";
                    _iniFileHandler.IniWriteValue(appName1, keyName, gidString + "_" +  _serialnb, fileName);

                    // A failed param update stops the loop; later users are skipped and neither
                    // the confirmation nor LaunchProcess runs.
                    if (!UpdateLicenceInfo(i))
                    {
                        return;
                    }
                }
                if (chkAllUser.Checked)
                {
                    MessageBox.Show($"La licence de GiD est activée pour tous les praticiens", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show($"La licence de GiD est activée pour {listPs[0]}", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                LaunchProcess();
            }
            catch (System.Exception e)
            {
                MessageBox.Show($"{e.Message}", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void LaunchProcess()
        {
            string fileName = $"{_assemblyPath}wingid\\datas\\ConfigClient.ini";
            // Skips the launch when section CONFIG_CLIENT has DoNotLaunch=1. Otherwise it starts
            // ConfigClients.exe with argument SEND_SOFTONLY and does not wait.
            if (_iniFileHandler.IniReadValue("CONFIG_CLIENT", "DoNotLaunch", fileName) == "1") return;
            string path = $"{_assemblyPath}wingid\\ConfigClients.exe";
            Process proc = new Process();
            proc.StartInfo.FileName = path;
            proc.StartInfo.Arguments = "SEND_SOFTONLY";
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            proc.Start();
        }

        private bool UpdateLicenceInfo(int nUser)
        {
            try
            {
                FileStream fichier;
                Int32 lValue = 0;
                string appName;
                string filepath = $"{_assemblyPath}gid\\user{nUser}\\param";
                string keyPath = $"{_assemblyPath}gid\\user{nUser}\\fparams.ini";

                if (!File.Exists($"{filepath}")) return false;

                // Padding buffers, filled by _bArr, which blank or complete 40-byte records.
                byte[] _36Byte = new byte[36];
                byte[] _40Byte = new byte[40];
                _bArr.InitByteArray(ref _36Byte);
                _bArr.InitByteArray(ref _40Byte);

                long lTmp = 1200;
                fichier = new FileStream(filepath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);

                // We store the new name  
                if (_newPsName.Length > 0)
                {
                    // Offset 1200 is record 30, the name record read by GetUserInfo. It is blanked
                    // with 40 bytes, then the new name bytes are written from its start. The name
                    // parts also go to fparams.ini.
                    fichier.Seek(lTmp * sizeof(Byte), SeekOrigin.Begin);
                    new BinaryWriter(fichier).Write(_40Byte);

                    fichier.Seek(lTmp * sizeof(Byte), SeekOrigin.Begin);
                    BinaryWriter wName = new BinaryWriter(fichier);
                    Encoding uniencd = Encoding.Default;
                    Encoding ansiencd = Encoding.GetEncoding("windows-1252");
                    byte[] bytes = uniencd.GetBytes(_newPsName);

                    byte[] ansibytes = Encoding.Convert(uniencd, ansiencd, bytes);
                    wName.Write(ansibytes);

                    appName = tbPsLName.Text.Trim();
                    _iniFileHandler.IniWriteValue("EntetePS", "Lastname_Ps", appName, keyPath);

                    appName = tbPsFName.Text.Trim();
                    _iniFileHandler.IniWriteValue("EntetePS", "Firstname_Ps", appName, keyPath);
                }


                lTmp = 4000;
                lValue = 0;

                // Writes a 32-bit zero at byte 4000.
                fichier.Seek(lTmp * sizeof(Byte), SeekOrigin.Begin);
                new BinaryWriter(fichier).Write(lValue);

                lTmp = 120;
                lValue = _licenceInfoObj.licencetype_gid;

                // Records 3 and 4 (bytes 120 and 160) both receive the GiD licence type as a
                // 32-bit integer followed by 36 fill bytes, which fills each 40-byte record.
                fichier.Seek(lTmp * sizeof(Byte), SeekOrigin.Begin);
                BinaryWriter w1 = new BinaryWriter(fichier);
                w1.Write(lValue);
                w1.Write(_36Byte);

                lTmp = 160;
                fichier.Seek(lTmp * sizeof(Byte), SeekOrigin.Begin);
                BinaryWriter w2 = new BinaryWriter(fichier);
                w2.Write(lValue);
                w2.Write(_36Byte);

                DateTime curDate = dtpLicenceDate.Value;
                string strDate = $"{curDate:yyyyMMdd}";

                // The date is stored as an eight-digit yyyyMMdd integer.
                lValue = Convert.ToInt32(strDate);
                lTmp = 10000;

                fichier.Seek(lTmp * sizeof(Byte), SeekOrigin.Begin);
                // The record at byte 10000 is blanked, then filled with ten 32-bit integers: the
                // date, the version, 1000 and seven zeros, exactly 40 bytes.
                new BinaryWriter(fichier).Write(_40Byte);

                lTmp = 10000;
                lValue = Convert.ToInt32(strDate);

                fichier.Seek(lTmp * sizeof(Byte), SeekOrigin.Begin);
                BinaryWriter w = new BinaryWriter(fichier);
                w.Write(lValue);
                // The selected version text, with dots removed, must parse as an integer;
                // otherwise Convert throws and the method returns false.
                lValue = Convert.ToInt32(cmbVersion.GetItemText(cmbVersion.SelectedItem).Replace(".", ""));
                w.Write(lValue);
                lValue = 1000;
                w.Write(lValue);
                lValue = 0;
                for (int k = 0; k < 7; ++k) w.Write(lValue);

                fichier.Close();

                // We store the update to the user info ini file        
                if (_oldPsName.Length > 0)
                {
                    // Appends one history entry per name change under USER{n} in userinfo.ini.
                    // Counter nb is incremented; a missing or invalid value counts as 0, so the
                    // first entry is 1. Keys nom, fin and debut with that number get the old name,
                    // yesterday's date, and that date minus two years.
                    keyPath = $"{_assemblyPath}wingid\\userinfo.ini";
                    curDate = DateTime.Now;
                    curDate = curDate.AddDays(-1);
                    appName = $"USER{nUser}";
                    string s = _iniFileHandler.IniReadValue(appName, "nb", keyPath);
                    Int32 val = 0;
                    Int32.TryParse(s, out val);
                    val++;
                    s = $"{val}";
                    _iniFileHandler.IniWriteValue(appName, "nb", s, keyPath);
                    _iniFileHandler.IniWriteValue(appName, $"nom{s}", GetAnsiOldName(), keyPath);
                    strDate = $"{curDate:yyyyMMdd}";
                    _iniFileHandler.IniWriteValue(appName, $"fin{s}", strDate, keyPath);
                    curDate = curDate.AddYears(-2);
                    strDate = $"{curDate:yyyyMMdd}";
                    _iniFileHandler.IniWriteValue(appName, $"debut{s}", strDate, keyPath);
                }
            }
            catch (System.Exception e)
            {
                MessageBox.Show($"{e.Message}\nImpossible d'ouvrir le fichier.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private bool CaptureThisWindow()
        {
            try
            {
                // Copies the screen area under the form's bounds, so overlapping windows appear in
                // the image, and saves it as PNG to a fixed path. Any error returns false.
                Rectangle bounds = new Rectangle(Location, Size);
                using (Bitmap bmp = new Bitmap(bounds.Width, bounds.Height))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.CopyFromScreen(new Point(bounds.Left, bounds.Top), Point.Empty, bounds.Size);
                    }
                    bmp.Save("C://tmp//GidActivation.png", ImageFormat.Png);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show($"{e.Message}", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        #endregion

        private void tbPsLName_TextChanged(object sender, EventArgs e)
        {
            CheckAllUserCheckBox();
        }

        private void tbPsFName_TextChanged(object sender, EventArgs e)
        {
            CheckAllUserCheckBox();
        }

        private void CheckAllUserCheckBox()
        {
            // Typing a new name forces single-user mode: chkAllUser is disabled while either box
            // has text. With both empty it is enabled only if every user shares the licence type.
            // It is unchecked in every case.
            _doRefresh = false;
            string s1 = tbPsLName.Text.Trim();
            string s2 = tbPsFName.Text.Trim();

            if (s1.Length > 0 || s2.Length > 0)
            {
                chkAllUser.Checked = false;
                chkAllUser.Enabled = false;
            }
            else
            {
                if (s1.Length == 0 && s2.Length == 0 && _licenceInfoObj.is_licence_same)
                {
                    chkAllUser.Checked = false;
                    chkAllUser.Enabled = true;
                }
                else
                {
                    chkAllUser.Checked = false;
                    chkAllUser.Enabled = false;
                }
            }
            _doRefresh = true;
        }

        private bool GetNewPsCodes(ref uint nValue, List<string> listPs)
        {
            // Both name boxes must be filled or both empty; only one fails with a message. Both
            // empty returns true with nValue unchanged.
            string s1 = tbPsLName.Text.Trim();
            string s2 = tbPsFName.Text.Trim();
            _oldPsName = "";
            _newPsName = "";

            if ((s1.Length > 0 && s2.Length == 0) || (s1.Length == 0 && s2.Length > 0))
            {
                MessageBox.Show($"Veuillez renseigner le nom et le prénom du nouveau praticien.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // The new name is "Dr first last" and is rejected above 43 characters.
            if (s1.Length > 0 && s2.Length > 0)
            {
                // Create the new name
                string newName = "Dr " + s2 + " " + s1;

                // The name size must to less than 40 char (include \r & \n)
                if (newName.Length > 43)
                {
                    MessageBox.Show($"Le nom et le prénom du pratcien est limité à 40 caractères.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    // Update the id license
                    foreach (char c in newName)
                    {
                        // The new name's byte sum is added to the old name's sum already in
                        // nValue, so the code sent to ValidateForm covers both names.
                        byte b = (byte)c;
                        nValue = nValue + (Convert.ToUInt32(b));
                    }

                    if (listPs != null)
                    {
                        // The single current user's entry is replaced so ActivateLicence writes
                        // the new name. _newPsName keeps it without "Dr " for the param file.
                        _oldPsName = listPs[0];
                        listPs[0] = newName;
                        _newPsName = s2 + " " + s1;
                    }           
                }
            }
            return true;
        }


    }
}
