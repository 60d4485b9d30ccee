/*
 * Builds the main form's ribbon and drives it. It fills merge-field drop-downs from an XML
 * dictionary, sets up the application menu (save-as and print drop-downs, recent files) and adds a
 * toggle that docks a field navigator in the second panel of a split container. It also builds a
 * preview tab whose four buttons step through merged documents. Preview navigation shares
 * m_iPreviewIndex, m_nPreviewCount and m_lstMergedFiles: each click moves the index, loads that
 * entry, then UpdateNavigateButtons enables only the moves that stay in range. Leaving preview, by
 * button or by switching tabs, restores the saved edit mode and content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TXTextControl.Windows.Forms.Ribbon;

namespace WeldaTix
{
	public partial class MainFrm : RibbonForm
	{
		/// <summary>
		/// Adds one split button per DataTable of the dictionary to tableGroup. The four lists are
		/// parallel and indexed by table position: the first five tables get the fixed names below
		/// in that order, and tables from index 5 on are named from their TableName. Each table
		/// must hold at least one row, because Rows[0] supplies the item texts.
		/// </summary>
		private void CreateApplicationFieldMenu(RibbonGroup tableGroup)
		{
			var buttonName = new List<string>
							 {
								 "btnPraticien",
								 "btnPatient",
								 "btnCorrespondant",
								 "btnDateTime",
								 "btnPanoramique"
							 };
			var buttonText = new List<string>
							 {
								 "Praticien",
								 "Patient",
								 "Correspondant",
								 "Date et l'heure",
								 "Information Panoramique"
							 };
			var tooltipText = new List<string>
							  {
								  "Table Praticien",
								  "Table Patient",
								  "Table Correspondant",
								  "Table DateTime",
								  "Table Panoramique"
							  };
			var tooltipDescription = new List<string>
									 {
										 "Champs de fusion du praticien",
										 "Champs de fusion du patient",
										 "Champs de fusion du Correspondant",
										 "Champs de fusion du Date et l'heure",
										 "Champs de fusion de la panoramique"
									 };

			// Starts at -1 so the first increment in the loop gives index 0, matching the first
			// table.
			var i = -1;
			// APPLICATION DICTIONARY
			var dsDico = new System.Data.DataSet("champ_fusion");
			dsDico.Clear();
			var currentDir = System.IO.Directory.GetCurrentDirectory();
			// Only the drive letter of the current directory is kept, so a current directory of
			// "D:\app" reads "D:\wingid\datas\champ de fusion.xml".
			var szDrive = currentDir.Substring(0, 1);
			szDrive += @":\wingid\datas\champ de fusion.xml";
			// Read through the file API: on Mono a path such as "/:\wingid\..." is not a valid URI.
			dsDico.ReadXml(new StringReader(File.ReadAllText(szDrive)));

			// Tables beyond the five fixed ones extend every list, so buttonText[i] and the other
			// lookups stay in range. For example, seven tables add "btnX" and "btnY" entries for
			// tables named X and Y.
			if (dsDico.Tables.Count > 5)
			{
				for (var n = 5; n < dsDico.Tables.Count; n++)
				{
					var tableName = dsDico.Tables[n].TableName;
					buttonName.Add("btn" + tableName);
					buttonText.Add(tableName);
					tooltipText.Add("Table " + tableName);
					tooltipDescription.Add("Champs de fusion - " + tableName);
				}
			}
			// CREATE MERGING MENU FROM DICTIONARY
			foreach (System.Data.DataTable tbl in dsDico.Tables)
			{
				i++;
				var ribBtn = new RibbonSplitButton
							 {
								 Text = buttonText[i],
								 Name = buttonName[i]
							 };

				ribBtn.ToolTip.Title = tooltipText[i];
				ribBtn.ToolTip.Description = tooltipDescription[i];

				ribBtn.IsAddToQuickAccessToolbarEnabled = false;
				ribBtn.DisplayMode = IconTextRelation.IconAndText;
                ribBtn.LargeIcon = Properties.Resources.mailmergeinsertfield_32;
                ribBtn.SmallIcon = Properties.Resources.mailmergeinsertfield_16;

				// fill the drop down list
				var dr = tbl.Rows[0];
				// Each column becomes one drop-down item: Name keeps the column name, while Text
				// shows that column's value in the first row. All items share
				// AddMergerField_Click.
				foreach (System.Data.DataColumn dc in tbl.Columns)
				{
					var ribMenu = new RibbonButton();
					ribMenu.Name = dc.ColumnName;
					ribMenu.Text = dr[dc.ColumnName].ToString();
					ribMenu.Height = 20;
					ribMenu.DisplayMode = IconTextRelation.Icon;
                    ribMenu.SmallIcon = Properties.Resources.mailmergeinsertfield_16;
					ribMenu.Click += AddMergerField_Click;

					ribBtn.DropDownItems.Add(ribMenu);
				}
				tableGroup.RibbonItems.Add(ribBtn);
			}
			// The dataset is released once the menu is built; the ribbon items keep only the
			// strings copied from it.
			dsDico.Clear();
			dsDico.Dispose();
		}

		/// <summary>
		/// Wires the application-menu handlers, sets their texts from resources, then appends the
		/// save-as and print drop-down items. Save As and Print subscribe to ButtonClick for the
		/// button itself, while the items added below carry their own Click handlers.
		/// </summary>
		private void InitializeAppMenu()
		{
			m_btnAppMenu_New.Click += BtnAppMenu_New_Click;
			m_btnAppMenu_Open.Click += BtnAppMenu_Open_Click;
			m_btnAppMenu_Save.Click += BtnAppMenu_Save_Click;
			m_btnAppMenu_SaveAs.ButtonClick += BtnAppMenu_SaveAs_ButtonClick;
			m_btnAppMenu_Print.ButtonClick += BtnAppMenu_Print_ButtonClick;
			m_btnAppMenu_Options.Click += BtnAppMenu_Options_Click;
			m_btnAppMenu_Exit.Click += BtnAppMenu_Exit_Click;

			LocalizeAppMenu();
			AddSaveAsButtons();
			AddPrintButtons();
		}

		/// <summary>
		/// Rebuilds the recent-file list in the help pane. Items are numbered from 1 with the file
		/// name as text. Tag and the tooltip hold the full path for BtnRecentItem_Click. For
		/// example, three paths give "1 a.docx", "2 b.rtf", "3 c.pdf".
		/// </summary>
		private void SetRecentItemsList(
			System.Collections.Specialized.StringCollection fileList)
		{
			// Removes from the end until two items are left, so the two leading items survive and
			// repeated calls replace old entries instead of piling them up.
			while (m_ribbon.ApplicationMenuHelpPaneItems.Count > 2)
			{
				m_ribbon.ApplicationMenuHelpPaneItems.RemoveAt(
					m_ribbon.ApplicationMenuHelpPaneItems.Count - 1);
			}

			var nItem = 1;
			foreach (var sPath in fileList)
			{
				var btnRecentItem = new RibbonButton
				{
					Text = nItem + " " + Path.GetFileName(sPath),
					Tag = sPath,
					DisplayMode = IconTextRelation.Text
				};
				btnRecentItem.ToolTip.Description = sPath;
				btnRecentItem.Click += BtnRecentItem_Click;

				m_ribbon.ApplicationMenuHelpPaneItems.Add(btnRecentItem);
				nItem++;
			}
		}


		/// <summary>
		/// Appends six save-as items in a fixed order: DOC, DOCX, RTF, PDF, HTML, then other
		/// formats. Each item has its own handler. Icons are loaded as embedded resources resolved
		/// against MainFrm's namespace, with resource names built by the Extensions helpers.
		/// </summary>
		private void AddSaveAsButtons()
		{
			m_btnSaveAs_DOC = new RibbonButton
			{
				Text = "Document Word 97 - 2003 (*.doc)",
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes("saveasdoc.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToSmallImageRes("saveasdoc.png"))
			};
			m_btnSaveAs_DOC.Click += BtnSaveAs_DOC_Click;
			m_btnAppMenu_SaveAs.DropDownItems.Add(m_btnSaveAs_DOC);

			m_btnSaveAs_DOCX = new RibbonButton
			{
				Text = "Document Word (*.docx)",
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes("saveasdocx.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToSmallImageRes("saveasdocx.png"))
			};
			m_btnSaveAs_DOCX.Click += BtnSaveAs_DOCX_Click;
			m_btnAppMenu_SaveAs.DropDownItems.Add(m_btnSaveAs_DOCX);

			m_btnSaveAs_RTF = new RibbonButton
			{
				Text = "Rich Text Format (*.rtf)",
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes("saveasrtf.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToSmallImageRes("saveasrtf.png"))
			};
			m_btnSaveAs_RTF.Click += BtnSaveAs_RTF_Click;
			m_btnAppMenu_SaveAs.DropDownItems.Add(m_btnSaveAs_RTF);

			m_btnSaveAs_PDF = new RibbonButton
			{
				Text = "Document Adobe PDF (*.pdf)",
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes("saveaspdf.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToSmallImageRes("saveaspdf.png"))
			};
			m_btnSaveAs_PDF.Click += BtnSaveAs_PDF_Click;
			m_btnAppMenu_SaveAs.DropDownItems.Add(m_btnSaveAs_PDF);

			m_btnSaveAs_HTML = new RibbonButton
			{
				Text = "Hypertext Markup Language (*.html, *.htm)",
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes("saveashtml.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToSmallImageRes("saveashtml.png"))
			};
			m_btnSaveAs_HTML.Click += BtnSaveAs_HTML_Click;
			m_btnAppMenu_SaveAs.DropDownItems.Add(m_btnSaveAs_HTML);

			m_btnSaveAs_Other = new RibbonButton
			{
				Text = "Autre Formats",
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes("saveasotherformats.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes("saveasotherformats.png"))
			};
			m_btnSaveAs_Other.Click += BtnSaveAs_Other_Click;
			m_btnAppMenu_SaveAs.DropDownItems.Add(m_btnSaveAs_Other);
		}

		/// <summary>
		/// Adds the print and print-preview items under the print split button.
		/// </summary>
		private void AddPrintButtons()
		{
			m_btnPrint = new RibbonButton
			{
				Text = "Imprimer",
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes("print.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToSmallImageRes("print.png"))
			};
			// The "Imprimer" item reuses the handler of the print button itself, so both start the
			// same print path.
			m_btnPrint.Click += BtnAppMenu_Print_ButtonClick;
			m_btnAppMenu_Print.DropDownItems.Add(m_btnPrint);

			m_btnPrintPreview = new RibbonButton
			{
				Text = "Aperçu avant impression",
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes("printpreview.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToSmallImageRes("printpreview.png"))
			};
			m_btnPrintPreview.Click += BtnPrintPreview_Click;
			m_btnAppMenu_Print.DropDownItems.Add(m_btnPrintPreview);
		}

		/// <summary>
		/// Replaces the application-menu captions with resource strings, so the texts follow the
		/// resource culture.
		/// </summary>
		private void LocalizeAppMenu()
		{
			m_btnAppMenu_New.Text = Properties.Resources.APP_MENU_NEW;
			m_btnAppMenu_Open.Text = Properties.Resources.APP_MENU_OPEN;
			m_btnAppMenu_Save.Text = Properties.Resources.APP_MENU_SAVE;
			m_btnAppMenu_SaveAs.Text = Properties.Resources.APP_MENU_SAVE_AS;
			m_btnAppMenu_Print.Text = Properties.Resources.APP_MENU_PRINT;
			m_btnAppMenu_Options.Text = Properties.Resources.APP_MENU_OPTIONS;
			m_btnAppMenu_Exit.Text = Properties.Resources.APP_MENU_EXIT;
			m_lblRecentFilesHeader.Text = Properties.Resources.APP_MENU_RECENT_ITEMS_HEADER;
		}

		/// <summary>
		/// Creates the field-navigation toggle and places it in the fourth group (index 3) of the
		/// reporting tab. That tab must already hold at least four groups.
		/// </summary>
		private void AddFieldNavigationButton()
		{
			m_btnFieldNavigation = new RibbonToggleButton
			{
				Text = Properties.Resources.TGL_BTN_FIELD_NAVIGATION,
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes("mailmergefieldnavigation.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToSmallImageRes("mailmergefieldnavigation.png")),
				KeyTip = "N"
			};
			m_btnFieldNavigation.ToolTip.Title =
				Properties.Resources.TGL_BTN_FIELD_NAVIGATION;
			m_btnFieldNavigation.ToolTip.Description =
				Properties.Resources.TGL_BTN_FIELD_NAVIGATION_TOOLTIP;
			m_btnFieldNavigation.Click += TglBtnFieldNavigation_Click;

			var group = m_reportingTab.RibbonGroups[3];
			group.RibbonItems.Add(m_btnFieldNavigation);
		}

		/// <summary>
		/// Checked shows a new navigator. Unchecked tears it down: highlighting is reset, the
		/// control is disposed and the field is nulled before the panel is collapsed and emptied.
		/// </summary>
		private void TglBtnFieldNavigation_Click(object sender, EventArgs e)
		{
			if (m_btnFieldNavigation.Checked)
			{
				// activate the panel
				ShowFieldNavigation();
			}
			else
			{
				// deactivate the panel
				m_fldNav.ResetBlockHighlighting();
				// Nulling the field after Dispose lets HideFieldNavigation's null check skip a
				// navigator that is already gone.
				m_fldNav.Dispose();
				m_fldNav = null;
				m_textControl.HideSelection = true;
				m_splitContainer.Panel2Collapsed = true;
				m_splitContainer.Panel2.Controls.Clear();
			}
		}

		/// <summary>
		/// Collapses the text selection to zero length, so a field change in the navigator leaves
		/// no earlier selection behind.
		/// </summary>
		private void FldNav_FieldChanged(object sender, FieldChangedEventArgs e)
		{
			// clear selection on field change
			m_textControl.Selection.Length = 0;
		}

		/// <summary>
		/// Handles the navigator's own close request. HideFieldNavigation also unchecks the toggle,
		/// keeping the button in step with the panel.
		/// </summary>
		private void FldNav_CloseClicked(object sender, EventArgs e)
		{
			HideFieldNavigation();
			m_textControl.HideSelection = true;
		}

		/// <summary>
		/// Creates a fresh navigator on each show, docks it to fill Panel2 and subscribes to its
		/// events. Selection is made visible while the panel is open.
		/// </summary>
		private void ShowFieldNavigation()
		{
			m_fldNav = new FieldNavigator(m_textControl, this);
			m_splitContainer.Panel2.Controls.Add(m_fldNav);
			m_fldNav.Dock = System.Windows.Forms.DockStyle.Fill;
			m_fldNav.CloseClicked += FldNav_CloseClicked;
			m_fldNav.FieldChanged += FldNav_FieldChanged;

			m_textControl.HideSelection = false;
			m_splitContainer.Panel2Collapsed = false;

			try
			{
				// Gives the navigator about 240 pixels: a 1000-pixel-wide container puts the
				// splitter at 760. SplitterDistance throws when the value falls outside the
				// allowed range, for example in a very narrow window, so the error is swallowed
				// and the split stays as it was.
				m_splitContainer.SplitterDistance = m_splitContainer.Width - 240;
			}
			catch
			{
			}

			// Moves focus into the navigator so it takes keyboard input at once.
			m_fldNav.Focus();
		}

		/// <summary>
		/// Closes the navigator panel without disposing the control: it is removed by
		/// Controls.Clear. The toggle is unchecked, Panel2 collapsed and the selection cleared.
		/// </summary>
		private void HideFieldNavigation()
		{
			if (m_fldNav != null)
			{
				m_fldNav.ResetBlockHighlighting();
				m_fldNav = null;
			}
			m_btnFieldNavigation.Checked = false;
			m_splitContainer.Panel2Collapsed = true;
			m_splitContainer.Panel2.Controls.Clear();
			m_textControl.Selection.Length = 0;
		}

		/// <summary>
		/// Creates the preview group on the preview tab with its dialog launcher hidden. The group
		/// must exist before AddClosePreviewButton, which adds to m_grpPreview.
		/// </summary>
		private void AddPreviewGroup()
		{
			m_grpPreview = new RibbonGroup
			{
				Text = Properties.Resources.RIBBON_GROUP_PREVIEW,
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes(@"RibbonGroups.previewclose.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToSmallImageRes("previewclose.png")),
				IsAddToQuickAccessToolbarEnabled = false
			};
			m_grpPreview.DialogBoxLauncher.Visible = false;
			m_previewTab.RibbonGroups.Add(m_grpPreview);

			AddClosePreviewButton();
		}

		/// <summary>
		/// Builds the close-preview button. Its tooltip title copies the button text, so both show
		/// the same resource string.
		/// </summary>
		private void AddClosePreviewButton()
		{
			m_btnClosePreview = new RibbonButton
			{
				DisplayMode = IconTextRelation.IconAndText,
				Text = Properties.Resources.BTN_CLOSE_PREVIEW,
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes(@"previewclose.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToSmallImageRes("previewclose.png")),
				IsAddToQuickAccessToolbarEnabled = false,
				KeyTip = "X"
			};
			m_btnClosePreview.ToolTip.Title = m_btnClosePreview.Text;
			m_btnClosePreview.ToolTip.Description =
				Properties.Resources.BTN_CLOSE_PREVIEW_TOOLTIP;
			m_btnClosePreview.Click += ClosePreview_Click;

			m_grpPreview.RibbonItems.Add(m_btnClosePreview);
		}

		/// <summary>
		/// Restores the document first, then returns to the reporting tab.
		/// </summary>
		private void ClosePreview_Click(object sender, EventArgs e)
		{
			HandleClosePreview();
			m_ribbon.SelectedTab = m_reportingTab;
		}

		/// <summary>
		/// Creates the navigation group before the four add calls, which fill m_grpNavigate. Call
		/// order sets the button order: first, previous, next, last.
		/// </summary>
		private void AddNavigateGroup()
		{
			m_grpNavigate = new RibbonGroup
			{
				Text = Properties.Resources.RIBBON_GROUP_NAVIGATE,
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes(@"RibbonGroups.navigation.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToSmallImageRes("mailmergelastrecord.png")),
				IsAddToQuickAccessToolbarEnabled = false
			};
			m_grpNavigate.DialogBoxLauncher.Visible = false;
			m_previewTab.RibbonGroups.Add(m_grpNavigate);

			AddFirstRecordButton();
			AddPreviousRecordButton();
			AddNextRecordButton();
			AddLastRecordButton();
		}

		/// <summary>
		/// The Name string is matched in SetToolTipDescription, so renaming it changes the index
		/// the tooltip shows. The description is computed on Opening so it reflects the current
		/// index.
		/// </summary>
		private void AddFirstRecordButton()
		{
			m_btnFirstRecord = new RibbonButton
			{
				DisplayMode = IconTextRelation.IconAndText,
				Text = Properties.Resources.BTN_FIRST_RECORD,
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes("mailmergefirstrecord.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToSmallImageRes("mailmergefirstrecord.png")),
				IsAddToQuickAccessToolbarEnabled = false,
				Name = "BTN_FIRST_RECORD",
				KeyTip = "F"
			};
			m_btnFirstRecord.Click += BtnFirstRecord_Click;
			m_btnFirstRecord.ToolTip.Title = Properties.Resources.BTN_FIRST_RECORD;
			m_btnFirstRecord.ToolTip.Opening += FirstRecord_ToolTip_Opening;

			m_grpNavigate.RibbonItems.Add(m_btnFirstRecord);
		}

		/// <summary>
		/// Jumps to index 0, loads that merged document in the internal Unicode format, then
		/// refreshes which buttons are enabled.
		/// </summary>
		private void BtnFirstRecord_Click(object sender, EventArgs e)
		{
			m_iPreviewIndex = 0;
			m_textControl.Load(m_lstMergedFiles[m_iPreviewIndex],
				TXTextControl.BinaryStreamType.InternalUnicodeFormat);
			UpdateNavigateButtons();
		}

		private void FirstRecord_ToolTip_Opening(object sender, EventArgs e)
		{
			SetToolTipDescription(m_btnFirstRecord);
		}


		/// <summary>
		/// Builds the previous-record button the same way. Its Name selects the "current minus one"
		/// case in SetToolTipDescription.
		/// </summary>
		private void AddPreviousRecordButton()
		{
			m_btnPreviousRecord = new RibbonButton
			{
				DisplayMode = IconTextRelation.IconAndText,
				Text = Properties.Resources.BTN_PREVIOUS_RECORD,
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes("mailmergepreviousrecord.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToSmallImageRes("mailmergepreviousrecord.png")),
				IsAddToQuickAccessToolbarEnabled = false,
				Name = "BTN_PREVIOUS_RECORD",
				KeyTip = "P"
			};
			m_btnPreviousRecord.Click += BtnPreviousRecord_Click;
			m_btnPreviousRecord.ToolTip.Title = Properties.Resources.BTN_PREVIOUS_RECORD;
			m_btnPreviousRecord.ToolTip.Opening += PreviousRecord_ToolTip_Opening;

			m_grpNavigate.RibbonItems.Add(m_btnPreviousRecord);
		}

		/// <summary>
		/// Decrements without a bounds check. UpdateNavigateButtons disables this button at index
		/// 0.
		/// </summary>
		private void BtnPreviousRecord_Click(object sender, EventArgs e)
		{
			m_iPreviewIndex--;
			m_textControl.Load(m_lstMergedFiles[m_iPreviewIndex],
				TXTextControl.BinaryStreamType.InternalUnicodeFormat);
			UpdateNavigateButtons();
		}

		private void PreviousRecord_ToolTip_Opening(object sender, EventArgs e)
		{
			SetToolTipDescription(m_btnPreviousRecord);
		}

		/// <summary>
		/// Builds the next-record button. Its Name selects the "current plus one" case in
		/// SetToolTipDescription.
		/// </summary>
		private void AddNextRecordButton()
		{
			m_btnNextRecord = new RibbonButton
			{
				DisplayMode = IconTextRelation.IconAndText,
				Text = Properties.Resources.BTN_NEXT_RECORD,
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes("mailmergenextrecord.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToSmallImageRes("mailmergenextrecord.png")),
				IsAddToQuickAccessToolbarEnabled = false,
				Name = "BTN_NEXT_RECORD",
				KeyTip = "N"
			};
			m_btnNextRecord.Click += BtnNextRecord_Click;
			m_btnNextRecord.ToolTip.Title = Properties.Resources.BTN_NEXT_RECORD;
			m_btnNextRecord.ToolTip.Opening += NextRecord_ToolTip_Opening;

			m_grpNavigate.RibbonItems.Add(m_btnNextRecord);
		}

		/// <summary>
		/// Increments without a bounds check. UpdateNavigateButtons disables this button at the
		/// last index.
		/// </summary>
		private void BtnNextRecord_Click(object sender, EventArgs e)
		{
			m_iPreviewIndex++;
			m_textControl.Load(m_lstMergedFiles[m_iPreviewIndex],
				TXTextControl.BinaryStreamType.InternalUnicodeFormat);
			UpdateNavigateButtons();
		}

		private void NextRecord_ToolTip_Opening(object sender, EventArgs e)
		{
			SetToolTipDescription(m_btnNextRecord);
		}

		/// <summary>
		/// Builds the last-record button. Its Name selects the "count minus one" case in
		/// SetToolTipDescription.
		/// </summary>
		private void AddLastRecordButton()
		{
			m_btnLastRecord = new RibbonButton
			{
				DisplayMode = IconTextRelation.IconAndText,
				Text = Properties.Resources.BTN_LAST_RECORD,
				LargeIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToLargeImageRes("mailmergelastrecord.png")),
				SmallIcon = new System.Drawing.Bitmap(typeof(MainFrm),
					Extensions.ToSmallImageRes("mailmergelastrecord.png")),
				IsAddToQuickAccessToolbarEnabled = false,
				Name = "BTN_LAST_RECORD",
				KeyTip = "L"
			};
			m_btnLastRecord.Click += BtnLastRecord_Click;
			m_btnLastRecord.ToolTip.Title = Properties.Resources.BTN_LAST_RECORD;
			m_btnLastRecord.ToolTip.Opening += LastRecord_ToolTip_Opening;

			m_grpNavigate.RibbonItems.Add(m_btnLastRecord);
		}

		private void BtnLastRecord_Click(object sender, EventArgs e)
		{
			// The last index is count minus one: five merged documents give index 4.
			m_iPreviewIndex = m_nPreviewCount - 1;
			m_textControl.Load(m_lstMergedFiles[m_iPreviewIndex],
				TXTextControl.BinaryStreamType.InternalUnicodeFormat);
			UpdateNavigateButtons();
		}

		private void LastRecord_ToolTip_Opening(object sender, EventArgs e)
		{
			SetToolTipDescription(m_btnLastRecord);
		}

		/// <summary>
		/// Maps the button's Name to the index that button would load and shows it 1-based. At
		/// index 2 (the third record), Next reads record 4 and Previous reads record 2. A Name that
		/// matches no case leaves index 0, so the tooltip shows record 1.
		/// </summary>
		private void SetToolTipDescription(RibbonButton navigateButton)
		{
			var index = 0;
			switch (navigateButton.Name)
			{
				case "BTN_FIRST_RECORD":
					index = 0;
					break;
				case "BTN_PREVIOUS_RECORD":
					index = m_iPreviewIndex - 1;
					break;
				case "BTN_NEXT_RECORD":
					index = m_iPreviewIndex + 1;
					break;
				case "BTN_LAST_RECORD":
					index = m_nPreviewCount - 1;
					break;
			}

			// Resets the title from the button text each time, since the description is rebuilt on
			// every opening.
			navigateButton.ToolTip.Title = navigateButton.Text;
			navigateButton.ToolTip.Description =
				string.Format(Properties.Resources.GO_TO_RECORD_TOOLTIP, index + 1);
		}

		/// <summary>
		/// Hides the table-tools tab group, then enables moves only inside [0, count-1]. With three
		/// documents: at index 0 only Next and Last are enabled, at index 2 only First and
		/// Previous, and at index 1 all four. With a single document, all four are disabled.
		/// </summary>
		private void UpdateNavigateButtons()
		{
			m_ctgTableTools.Visible = false;

			m_btnFirstRecord.Enabled = m_btnPreviousRecord.Enabled = m_iPreviewIndex > 0;
			m_btnNextRecord.Enabled = m_btnLastRecord.Enabled =
				m_iPreviewIndex < m_nPreviewCount - 1;
		}

		/// <summary>
		/// Switching away from the preview tab while preview is shown closes it. ClosePreview_Click
		/// runs HandleClosePreview before changing tabs, so Visible is already false if this
		/// handler fires then, and the content is not restored twice.
		/// </summary>
		private void Ribbon_TabIndexChanged(object sender, EventArgs e)
		{
			if (m_ctgReportingPreview.Visible && m_ribbon.SelectedTab != m_previewTab)
			{
				HandleClosePreview();
			}
		}

		/// <summary>
		/// Restores the edit mode saved in m_editMode and reloads m_textControlContent when
		/// present, then hides the preview tab group and re-enables the preview button. When no
		/// content was saved, the text control keeps whatever preview document is loaded.
		/// </summary>
		private void HandleClosePreview()
		{
			m_textControl.EditMode = m_editMode;
			if (m_textControlContent != null)
			{
				m_textControl.Load(m_textControlContent,
					TXTextControl.BinaryStreamType.InternalUnicodeFormat);
			}
			m_ctgReportingPreview.Visible = false;
			m_btnPreview.Enabled = true;
		}
	}
}
