using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WeldaTix;
using Xunit;
using static Editor;

// E-mail and its settings, printing, the clinic update and the patient's signature.
public class WeldaTixMailPrintTests
{
  static readonly IniFile Ini = new IniFile();
  static readonly string Mail = Host.C + "gprofile/Gestionemail.ini";
  // The calls of UpdateClinic.exe, which runs beside the editor, once there are as many as expected.
  static string[] Calls(int count)
  {
    string file = Host.C + "wingid/UpdateClinic.calls";
    for (int i = 0; i < 200 && !(File.Exists(file) && File.ReadAllLines(file).Count(l => l == "1") >= count); i++)
      System.Threading.Thread.Sleep(50);
    return File.ReadAllLines(file).Select(l => l.TrimStart('\uFEFF')).ToArray();
  }

  // Two patients in the data XML, for a mailing.
  static void TwoPatients() => Document(Host.C + "tmp/clients.xml", "<clients><ps_record><Nom_PS>Dr Martin Dupont</Nom_PS></ps_record>" +
    "<ps_patient_record><Num_Patient>42</Num_Patient><Prenom>Paul</Prenom><Nom>DURAND</Nom><Email>paul.durand@localhost</Email></ps_patient_record>" +
    "<ps_patient_record><Num_Patient>43</Num_Patient><Prenom>Marie</Prenom><Nom>MARTIN</Nom><Email>marie.martin@localhost</Email></ps_patient_record></clients>");

  // The jobs sent to the printers (stubs/printer.sh).
  static int Jobs() => Host.Run("lpstat", "-W all -o", out int _).Split('\n').Count(l => l.Length > 0);

  static Control Find(Form form, string name) => form.Controls.Find(name, true).Single();

  // The e-mail button, which is behind licence 77: its handler is run as the button runs it.
  static void Email(MainFrm form) => Ui.Call(form, "BtnEmail_Click", form, EventArgs.Empty);

  [Fact]
  public void Email_ToThePatient_AttachesTheLetterAsPdf_AndSendsItThroughSmtp()
  {
    Host.Reset();
    Patient(42);
    using var sink = new SmtpSink();
    Ini.IniWriteValue("PS1", "PortSMTPRenrevoTxt", sink.Port.ToString(), Mail);
    string path = Letter();
    string to = null, attachments = null;
    using var dialogs = new Dialogs(mail =>
    {
      to = Find(mail, "textTo").Text;
      attachments = string.Join(";", ((ListBox)Find(mail, "listAttachments")).Items.Cast<string>());
      Find(mail, "textSubject").Text = "Compte rendu";
      Find(mail, "textBody").Text = "Veuillez trouver votre compte rendu.";
      ((Button)Find(mail, "btnSend")).PerformClick();
    }) { Answer = DialogResult.Yes };
    Editor.Run(new[] { path }, form =>
    {
      Assert.False(Ui.Get<Control>(form, "m_btnEmail").Enabled);
      Email(form);
      Handler(form).IsDocumentDirty = false;
      form.Close();
    });
    Assert.Equal(new[] { "Voulez-vous ajouter le document en cours en pièce-jointe ?", "Le message a été envoyé." }, dialogs.Messages);
    Assert.Equal("paul.durand@localhost", to);
    Assert.Equal(Host.C + "patients\\ttx\\42\\lettre.pdf", attachments);
    Assert.Contains("Bonjour DURAND", File.ReadAllText(Host.C + "patients/ttx/42/lettre.pdf"));
    string message = Assert.Single(sink.Messages);
    Assert.Contains("To: paul.durand@localhost", message);
    Assert.Contains("Subject: Compte rendu", message);
    Assert.Contains("Dr M. D.", message);
    Assert.Contains("lettre.pdf", message);
    Assert.Empty(Directory.GetFileSystemEntries(Host.C + "tmp/sendfiles"));
  }

  [Fact]
  public void Email_Mailing_SendsOneMessageAPatient_WithTheirValues_AndTheLetterMergedForThem()
  {
    Host.Reset();
    TwoPatients();
    Ini.IniWriteValue("RECHERCHE", "MAIL", "1", Gidrech);
    using var sink = new SmtpSink();
    Ini.IniWriteValue("PS1", "PortSMTPRenrevoTxt", sink.Port.ToString(), Mail);
    string path = Letter();
    bool addressed = true;
    using var dialogs = new Dialogs(mail =>
    {
      addressed = Find(mail, "textTo").Enabled;
      Find(mail, "textSubject").Text = "Bonjour «Prenom»";
      ((Button)Find(mail, "btnSend")).PerformClick();
    }) { Answer = DialogResult.Yes };
    Editor.Run(new[] { path }, form =>
    {
      Email(form);
      Handler(form).IsDocumentDirty = false;
      form.Close();
    });
    Assert.Equal(new[] { "Voulez-vous ajouter le document en cours en pièce-jointe ?", "2 messages ont été envoyés." }, dialogs.Messages);
    Assert.False(addressed);
    Assert.Equal(new[] { "paul.durand@localhost: Bonjour Paul", "marie.martin@localhost: Bonjour Marie" },
      sink.Messages.Select(m => m.Split('\n').Single(l => l.StartsWith("To: ")).Substring(4) + ": " + m.Split('\n').Single(l => l.StartsWith("Subject: ")).Substring(9)));
    // The attachment, in base64 after its headers.
    string Attached(string message)
    {
      string part = message.Substring(message.IndexOf(".pdf"));
      part = part.Substring(part.IndexOf("\n\n") + 2);
      return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(part.Substring(0, part.IndexOf("\n--")).Replace("\n", "")));
    }
    Assert.Equal(new[] { "Bonjour DURAND", "Bonjour MARTIN" }, sink.Messages.Select(m => System.Text.RegularExpressions.Regex.Match(Attached(m), "Bonjour \\w+").Value));
  }

  [Fact]
  public void Email_WithoutSending_NeedsTheUsbKeyFreeOfUnsentMail_AndWritesTheMailOnIt_AndWaitsForThePatientsUpdate()
  {
    Host.Reset();
    Ini.IniWriteValue("MAIL_PERSONNEL", "DoNotSendMail", "1", Mail);
    string usb = Host.C + "usb/";
    using var dialogs = new Dialogs(mail =>
    {
      Find(mail, "textTo").Text = "paul.durand@localhost";
      ((Button)Find(mail, "btnSend")).PerformClick();
    });
    try
    {
      Editor.Run(new string[0], form =>
      {
        Email(form);
        Assert.Equal("Veuillez introduire la clé USB avant de continuer !", dialogs.Last);
        Directory.CreateDirectory(usb + "tmp/sendFiles/Email");
        File.WriteAllText(usb + "tmp/sendFiles/Email/ancien.eml", "");
        // The key is drive E: (LettreLecteurUSB).
        Host.Run("ln", $"-s {usb} {Host.C}E:", out int _);
        Email(form);
        Assert.Equal("Le logiciel a détecté la présence des emails dans la clé USB.\nVeuillez les envoyer avant de continuer !", dialogs.Last);
        File.Delete(usb + "tmp/sendFiles/Email/ancien.eml");
        Email(form);
        Assert.Equal("Le message a été envoyé.", dialogs.Last);
        string sent = Assert.Single(Directory.GetFiles(usb + "tmp/sendFiles/Email"));
        Assert.Contains("To: paul.durand@localhost", File.ReadAllText(sent));
        Assert.True(Directory.Exists(usb + "tmp/sendFiles/attach") && Directory.Exists(usb + "tmp/sendFiles/image"));
        File.Delete(sent);
        Ini.IniWriteValue("Execution", "Allow", "False", Gidrech);
        Email(form);
        Assert.Equal("La mise à jour du dossier des patients est en cours d'exécution.\nVeuillez patienter !", dialogs.Last);
        form.Close();
      });
      Assert.Equal(4, dialogs.Messages.Count);
    }
    finally
    {
      File.Delete(Host.C + "E:");
    }
  }

  [Fact]
  public void EmailSettings_AreReadAndWrittenInGestionemail_WithThePasswordsEncrypted()
  {
    Host.Reset();
    string shown = null, reread = null;
    int opened = 0;
    using var dialogs = new Dialogs(dialog =>
    {
      if (dialog is FormEmail)
      {
        ((Button)Find(dialog, "btnParameters")).PerformClick();
        ((Button)Find(dialog, "btnParameters")).PerformClick();
        dialog.Close();
      }
      else if (++opened == 1)
      {
        shown = Find(dialog, "textServerSmtp").Text + ":" + Find(dialog, "textPortSmtp").Text + " " + Find(dialog, "textAdrEmail").Text;
        Find(dialog, "textServerSmtp").Text = "smtp.cabinet.test";
        Find(dialog, "textMpSmtp").Text = "m0t de passe";
        ((CheckBox)Find(dialog, "checkSSL")).Checked = true;
        ((Button)Find(dialog, "btnValider")).PerformClick();
      }
      else
      {
        reread = Find(dialog, "textServerSmtp").Text + " " + Find(dialog, "textMpSmtp").Text + " " + ((CheckBox)Find(dialog, "checkSSL")).Checked;
        dialog.Close();
      }
    });
    Editor.Run(new string[0], form =>
    {
      Email(form);
      form.Close();
    });
    Assert.Equal("localhost:2525 cabinet@localhost", shown);
    Assert.Equal("smtp.cabinet.test m0t de passe True", reread);
    Assert.Equal(("smtp.cabinet.test", "1", "1"), (Ini.IniReadValue("PS1", "SMTPSERVER", Mail), Ini.IniReadValue("PS1", "SecuredSmtp", Mail), Ini.IniReadValue("PS1", "IsEncrypted", Mail)));
    Assert.NotEqual("m0t de passe", Ini.IniReadValue("PS1", "SMTPPWD", Mail));
    Assert.NotEmpty(Ini.IniReadValue("PS1", "SMTPPWD", Mail));
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void Print_PrintsTheLetter_AndForAPatient_KeepsNumberedPdfCopies_AndRegistersThem()
  {
    Host.Reset();
    Patient(42);
    string path = Letter();
    int jobs = Jobs();
    using var dialogs = new Dialogs();
    Editor.Run(new[] { path }, form =>
    {
      Click(form, "m_btnAppMenu_Print");
      Ui.Click(Ui.Get<Control>(form, "m_btnPrint"));
      Assert.Equal(jobs + 2, Jobs());
      Handler(form).IsDocumentDirty = false;
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
    Assert.Contains("Bonjour DURAND", File.ReadAllText(Host.C + "radio/42/autre/lettre 1.pdf"));
    Assert.True(File.Exists(Host.C + "radio/42/autre/lettre 2.pdf"));
    Assert.Equal(new[] { "[PatientDocs]", "Text=0", "Signed=0", "MaxNb=1", $"1={Host.C}radio\\42\\autre\\lettre 2.pdf" },
      File.ReadAllLines(Host.C + "tmp/patientdocs.txt").Select(l => l.TrimStart('\uFEFF')));
    Assert.Equal(2, Calls(2).Count(l => l == "1"));
  }

  [Fact]
  public void PreviewQuickPrintAndCtrlP_PrintTheWholeDocument_AsItsPermissionsAllow()
  {
    Host.Reset();
    string path = Letter();
    int jobs = Jobs();
    string previewed = null;
    using var dialogs = new Dialogs(preview =>
    {
      previewed = preview.Text;
      preview.Close();
    });
    Editor.Run(new[] { path }, form =>
    {
      Ui.Click(Ui.Get<Control>(form, "m_btnPrintPreview"));
      Assert.Equal("RenrevoText - " + path, previewed);
      Click(form, "m_btnPrintQuick");
      Key(form, Keys.Control | Keys.P);
      Assert.Equal(jobs + 2, Jobs());
      Handler(form).DocumentAccessPermissions = TXTextControl.DocumentAccessPermissions.AllowExtractContents;
      Assert.False(Ui.Get<Control>(form, "m_btnAppMenu_Print").Enabled);
      Key(form, Keys.Control | Keys.P);
      Assert.Equal(jobs + 2, Jobs());
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
  }

  [Fact]
  public void MailingPrint_PrintsTheLetterForEachPatient_KeepsTheirPdfCopies_AndRegistersThem()
  {
    Host.Reset();
    TwoPatients();
    Ini.IniWriteValue("RECHERCHE", "MAIL", "1", Gidrech);
    string path = Letter();
    // The first print is cancelled in its dialog, the second one printed.
    int prints = 0;
    using var dialogs = new Dialogs(print =>
    {
      string button = prints++ == 0 ? "Cancel" : "OK";
      print.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
    });
    Editor.Run(new[] { path }, form =>
    {
      Click(form, "m_btnAppMenu_Print");
      Click(form, "m_btnAppMenu_Print");
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
    Assert.Contains("Bonjour DURAND", File.ReadAllText(Host.C + "radio/42/autre/lettre 1.pdf"));
    Assert.Contains("Bonjour MARTIN", File.ReadAllText(Host.C + "radio/43/autre/lettre 1.pdf"));
    Assert.Equal(new[] { "[PatientDocs]", "Text=0", "Signed=0", $"1={Host.C}radio\\42\\autre\\lettre 1.pdf", $"2={Host.C}radio\\43\\autre\\lettre 1.pdf", "MaxNb=2" },
      File.ReadAllLines(Host.C + "tmp/patientdocs.txt").Select(l => l.TrimStart('\uFEFF')));
    Assert.Equal("1", Calls(1)[0]);
  }

  [Fact]
  public void ClinicUpdate_RegistersADocumentSavedInThePatientsFolder_ButNotAnRtf()
  {
    Host.Reset();
    Patient(42);
    Ini.IniWriteValue("EMail", "To", "ancien@localhost", Gidrech);
    string path = Letter();
    var names = new System.Collections.Generic.Queue<string>(new[] { "bilan.tx", "bilan.rtf" });
    using var dialogs = new Dialogs(save => Choose(save, names.Dequeue()));
    Editor.Run(new[] { path }, form =>
    {
      Click(form, "m_btnAppMenu_Save");
      Click(form, "m_btnSaveAs_RTF");
      form.Close();
    });
    Assert.Empty(dialogs.Messages);
    Assert.True(File.Exists(Host.C + "patients/ttx/42/bilan.rtf"));
    Assert.Equal(new[] { "1", "[PatientDocs]", "Text=1", "MaxNb=1", $"1={Host.C}patients\\ttx\\42/bilan.tx", "Signed=0" },
      Calls(1));
    Assert.Equal("", Ini.IniReadValue("EMail", "To", Gidrech));
  }

  [Fact]
  public void Signature_OfThePatientOnThePad_FillsThePlaceholders_ThenTheLetterIsSavedAsTheSignedPdf()
  {
    Host.Reset();
    Patient(42);
    string path = Document(Host.C + "modeles/consentement.tx", "<Document>" + Fields("Je soussigné «Nom»") +
      Placeholder("IMAGE_PARAPATIENT1", 1) + Placeholder("IMAGE_SIGNPATIENT2", 2) + "</Document>");
    using var dialogs = new Dialogs();
    Editor.Run(new[] { path }, form =>
    {
      // The buttons ask for licence 83, which this practitioner does not have.
      Click(form, "m_btnSignParaPat");
      Click(form, "m_btnSignPatient");
      Assert.False(form._isDocumentSigned);
      // Behind the licence:
      Ui.Call(form, "DoPatientParagraphe");
      Assert.True(form._isDocumentSigned);
      Assert.Equal(@"c:\reports\signature_patient_para.png", Editor.Text(form).Images.GetItem(1).FileName);
      Assert.Equal(new System.Drawing.Size(200, 100), Editor.Text(form).Images.GetItem(1).Size);
      // A file standing where the patient's "autre" folder goes fails the save: the signed letter
      // stays open, and the next save stores it.
      Directory.CreateDirectory(Host.C + "radio/42");
      File.WriteAllText(Host.C + "radio/42/autre", "");
      Ui.Call(form, "DoPatientSignature");
      Assert.True(form.Visible);
      Assert.Single(dialogs.Messages);
      File.Delete(Host.C + "radio/42/autre");
      Click(form, "m_btnAppMenu_Save");
    });
    string signed = File.ReadAllText(Host.C + "radio/42/autre/consentement_1 signé.pdf");
    Assert.Contains("Je soussigné DURAND", signed);
    Assert.Contains("MasterPassword=\"&lt;PDF_MASTER_PASSWORD&gt;\" Permissions=\"AllowLowLevelPrinting\"", signed);
    // The signature is in the document, its file being gone.
    Assert.Matches(@"<Image Name=""IMAGE_SIGNPATIENT2"" ID=""2"" FileName=""c:\\reports\\signature_patient.png"" [^>]* Data=""\w", signed);
    Assert.Contains("1=/c/radio\\42\\autre\\consentement_1 signé.pdf", string.Join("\n", Calls(1)));
    Assert.False(File.Exists(Host.C + "reports/signature_patient.png"));
  }
}
