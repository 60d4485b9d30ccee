using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GalvaVo;
using GidControls;
using Xunit;

public class GalvaVoTests : IDisposable
{
  static readonly IniFile Ini = new IniFile();
  static readonly string Licence = Host.C + "wingid/licence.dat";

  static MainForm Start()
  {
    var form = new MainForm();
    form.Show();
    Application.DoEvents();
    return form;
  }

  static GCCheckBox Option(MainForm form, int n) => (GCCheckBox)Ui.Get<TableLayoutPanel>(form, "licenceLayoutPanel").Controls["chk" + n];

  static string Record(int user, int offset, int length) =>
    Encoding.GetEncoding(1252).GetString(File.ReadAllBytes($"{Host.C}gid/user{user}/param").Skip(offset).Take(length).ToArray());

  static int Int(int user, int offset) => BitConverter.ToInt32(File.ReadAllBytes($"{Host.C}gid/user{user}/param"), offset);

  // No test leaves a licence that would pass the other programs' checks.
  public void Dispose() => File.WriteAllText(Licence, "");

  [Fact]
  public void Start_ShowsPreferencesSettingsPractitionersAndOptionsByTier()
  {
    Host.Reset();
    Directory.CreateDirectory(Path.GetDirectoryName(Host.Prefs("GalvaVo")));
    Ini.IniWriteValue("UserPreferences", "WindowWidth", "1000", Host.Prefs("GalvaVo"));
    Ini.IniWriteValue("UserPreferences", "WindowHeight", "800", Host.Prefs("GalvaVo"));
    using var form = Start();
    Assert.Equal(new Size(1000, 800), form.Size);
    Assert.Equal(new[] { "7.1", "7.2" }, Ui.Get<ComboBox>(form, "cmbVersion").Items.Cast<string>());
    Assert.Equal("7.2", Ui.Get<ComboBox>(form, "cmbVersion").Text);
    Assert.Equal(new[] { "PS 1", "PS 2" }, Ui.Get<ComboBox>(form, "cmbNumPs").Items.Cast<string>());
    Assert.Equal("Pro", Ui.Get<ComboBox>(form, "cmbConfig").Text);
    Assert.Equal("Cabinet dentaire du Dr Martin Dupont", Ui.Get<Label>(form, "labelPsName").Text);
    Assert.True(Ui.Get<GCRadioButton>(form, "radioAgendaOui").Checked);
    Assert.True(Ui.Get<GCCheckBox>(form, "chkAllUser").Enabled);
    // Pro: Pano 2D included, SMS optional, Pano 3D not allowed.
    Assert.True(Option(form, 53).Checked && Option(form, 53).ForeColor == Color.White);
    Assert.True(!Option(form, 65).Checked && Option(form, 65).Enabled && Option(form, 65).ForeColor == Color.Yellow);
    Assert.False(Option(form, 55).Enabled);
  }

  [Fact]
  public void SwitchPractitioner_ReadsThatPractitionersNameAndTier()
  {
    Host.Reset();
    using (var param = File.OpenWrite(Host.C + "gid/user2/param")) { param.Seek(120, SeekOrigin.Begin); param.Write(BitConverter.GetBytes(1400), 0, 4); }
    using var form = Start();
    Assert.False(Ui.Get<GCCheckBox>(form, "chkAllUser").Enabled);
    Ui.Get<ComboBox>(form, "cmbNumPs").SelectedIndex = 1;
    Assert.Equal("Cabinet dentaire du Dr Claire Petit", Ui.Get<Label>(form, "labelPsName").Text);
    Assert.Equal("Expert", Ui.Get<ComboBox>(form, "cmbConfig").Text);
    Assert.True(Option(form, 55).Checked);
  }

  [Fact]
  public void ChangeTier_UpdatesTheOptions()
  {
    Host.Reset();
    using var form = Start();
    Ui.Get<ComboBox>(form, "cmbConfig").SelectedIndex = 0;
    Assert.True(!Option(form, 53).Checked && Option(form, 53).ForeColor == Color.Yellow);
    Assert.False(Option(form, 59).Enabled);
    Ui.Get<ComboBox>(form, "cmbConfig").SelectedIndex = 2;
    Assert.True(Option(form, 55).Checked && Option(form, 59).Checked);
  }

  [Fact]
  public void AgendaOff_UnchecksAndDisablesTheAgendaOptions_OnBringsThemBack()
  {
    Host.Reset();
    using var form = Start();
    Ui.Get<GCRadioButton>(form, "radioAgendaNo").Checked = true;
    foreach (int n in new[] { 63, 73, 69, 71, 79, 82, 92 })
      Assert.False(Option(form, n).Checked || Option(form, n).Enabled);
    Ui.Get<GCRadioButton>(form, "radioAgendaOui").Checked = true;
    Assert.True(Option(form, 63).Checked && Option(form, 63).Enabled);
  }

  [Fact]
  public void ActivateOnePractitioner_WithRename_WritesLicenceConfigParamAndHistory()
  {
    Host.Reset();
    using var form = Start();
    Ui.Get<TextBox>(form, "tbPsLName").Text = "Durand";
    Ui.Get<TextBox>(form, "tbPsFName").Text = "Paul";
    Option(form, 65).Checked = true;
    form._serialnb = "SN42";
    using var dialogs = new Dialogs();
    Ui.Call(form, "ActivateLicence");
    Assert.Equal("La licence de GiD est activée pour Dr Paul Durand", dialogs.Last);

    Assert.Equal("Dr Paul Durand", Ini.IniReadValue("LICENCE_USER1", "Name", Licence));
    Assert.NotEmpty(Ini.IniReadValue("LICENCE_USER1", "65", Licence));
    Assert.Equal("", Ini.IniReadValue("LICENCE_USER1", "55", Licence));
    Assert.Equal("", Ini.IniReadValue("LICENCE_USER2", "Name", Licence));
    Assert.Equal(Ini.IniReadValue("LICENCE_USER1", "50", Licence) + "_SN42", Ini.IniReadValue("/_LICENCE_USER1", "Gid", Host.C + "gprofile/gidconfig.ini"));

    Assert.Equal("Paul Durand".PadRight(40), Record(1, 1200, 40));
    Assert.Equal(1500, Int(1, 120));
    Assert.Equal(1500, Int(1, 160));
    Assert.Equal(int.Parse($"{DateTime.Now.AddYears(3):yyyyMMdd}"), Int(1, 10000));
    Assert.Equal(72, Int(1, 10004));
    Assert.Equal(1000, Int(1, 10008));
    Assert.Equal("Durand", Ini.IniReadValue("EntetePS", "Lastname_Ps", Host.C + "gid/user1/fparams.ini"));
    Assert.Equal("Paul", Ini.IniReadValue("EntetePS", "Firstname_Ps", Host.C + "gid/user1/fparams.ini"));

    string history = Host.C + "wingid/userinfo.ini";
    Assert.Equal("1", Ini.IniReadValue("USER1", "nb", history));
    Assert.Equal("Dr Martin Dupont", Ini.IniReadValue("USER1", "nom1", history));
    Assert.Equal($"{DateTime.Now.AddDays(-1):yyyyMMdd}", Ini.IniReadValue("USER1", "fin1", history));
    Assert.Equal($"{DateTime.Now.AddDays(-1).AddYears(-2):yyyyMMdd}", Ini.IniReadValue("USER1", "debut1", history));
    for (int i = 0; i < 50 && !File.Exists(Host.C + "wingid/ConfigClients.calls"); ++i) System.Threading.Thread.Sleep(100);
    Assert.Equal("SEND_SOFTONLY\n", File.ReadAllText(Host.C + "wingid/ConfigClients.calls"));
  }

  [Fact]
  public void ActivateAllPractitioners_WritesEachOne_AndTheNextStartShowsTheLicence()
  {
    Host.Reset();
    using (var form = Start())
    {
      Ui.Get<ComboBox>(form, "cmbConfig").SelectedIndex = 2;
      Ui.Get<GCCheckBox>(form, "chkAllUser").Checked = true;
      using var dialogs = new Dialogs();
      Ui.Call(form, "ActivateLicence");
      Assert.Equal("La licence de GiD est activée pour tous les praticiens", dialogs.Last);
    }
    Assert.NotEmpty(Ini.IniReadValue("LICENCE_USER1", "55", Licence));
    Assert.NotEmpty(Ini.IniReadValue("LICENCE_USER2", "55", Licence));
    Assert.Equal(1400, Int(2, 120));
    Assert.False(File.Exists(Host.C + "wingid/userinfo.ini"));

    using var again = Start();
    Assert.Equal("Expert", Ui.Get<ComboBox>(again, "cmbConfig").Text);
    Ui.Get<ComboBox>(again, "cmbConfig").SelectedIndex = 1;
    // Licensed, but not allowed in Pro: shown in red.
    Assert.True(Option(again, 55).Checked && Option(again, 55).Enabled && Option(again, 55).ForeColor == Color.Red);
  }

  [Fact]
  public void ActivateButton_MailsTheRequestWithTheCapture_AndNoCodeIsAccepted()
  {
    Host.Reset();
    using var sink = new SmtpSink();
    string info = Host.C + "wingid/Net6.0/Datas/Activation_info.json";
    File.WriteAllText(info, File.ReadAllText(info).Replace("2525", sink.Port.ToString()));
    using var form = Start();
    DialogResult result = DialogResult.None;
    using var dialogs = new Dialogs(validate =>
    {
      validate.Controls.Find("tbSerialNb", true)[0].Text = "SN42";
      ((Button)validate.Controls.Find("btnSendRequest", true)[0]).PerformClick();
      validate.Controls.Find("tbValidationCode", true)[0].Text = "123456";
      ((Button)validate.Controls.Find("btnValidate", true)[0]).PerformClick();
      result = validate.DialogResult;
      ((Button)validate.Controls.Find("btnCancel", true)[0]).PerformClick();
    });
    Ui.Get<Button>(form, "btnActivate").PerformClick();

    Assert.Equal(new[] { "La demande d'activation a été envoyée.", "Le code de validation est incorrect." }, dialogs.Messages);
    Assert.Equal(DialogResult.None, result);
    Assert.Equal("SN42", form._serialnb);
    Assert.Equal("", File.ReadAllText(Licence));
    string mail = Assert.Single(sink.Messages);
    Assert.Contains("Subject: GiDActivation - Cabinet dentaire du Dr Martin Dupont", mail);
    Assert.Contains("To: activation@localhost", mail);
    Assert.Contains("Code praticien : 1499", mail);
    Assert.Contains("content-type: image/png", mail.ToLowerInvariant());
    Assert.Contains("content-id: <gidactivation>", mail.ToLowerInvariant());
    Assert.True(new Bitmap(Host.C + "tmp/GidActivation.png").Width == form.Width);
  }

  [Fact]
  public void Close_SavesTheWindowPreferences()
  {
    Host.Reset();
    var form = Start();
    form.Size = new Size(900, 700);
    form.Close();
    Assert.Equal("900", Ini.IniReadValue("UserPreferences", "WindowWidth", Host.Prefs("GalvaVo")));
    Assert.Equal("700", Ini.IniReadValue("UserPreferences", "WindowHeight", Host.Prefs("GalvaVo")));
    Assert.Equal("Normal", Ini.IniReadValue("UserPreferences", "WindowState", Host.Prefs("GalvaVo")));
  }

  [Theory]
  [InlineData("Durand", "", "Veuillez renseigner le nom et le prénom du nouveau praticien.")]
  [InlineData("Durand-Montmorency-Saint-Aubin", "Jean-Baptiste", "Le nom et le prénom du pratcien est limité à 40 caractères.")]
  public void ActivateButton_RefusesAnIncompleteOrTooLongNewName(string lastName, string firstName, string message)
  {
    Host.Reset();
    using var form = Start();
    Ui.Get<TextBox>(form, "tbPsLName").Text = lastName;
    Ui.Get<TextBox>(form, "tbPsFName").Text = firstName;
    using var dialogs = new Dialogs(validate => throw new Exception("the request form must not open"));
    Ui.Get<Button>(form, "btnActivate").PerformClick();
    Assert.Equal(message, dialogs.Last);
    Assert.Equal("", File.ReadAllText(Licence));
  }

  [Fact]
  public void Start_WithoutTheFirstParamFile_Closes()
  {
    Host.Reset();
    File.Delete(Host.C + "gid/user1/param");
    using var form = Start();
    Assert.True(form.IsDisposed || !form.Visible);
  }

  [Fact]
  public void Start_WithoutActivationInfo_SaysSoAndCloses()
  {
    Host.Reset();
    File.Delete(Host.C + "wingid/Net6.0/Datas/Activation_info.json");
    using var dialogs = new Dialogs();
    using var form = Start();
    Assert.Contains("Activation_info.json", dialogs.Last);
    Assert.True(form.IsDisposed || !form.Visible);
  }
}
