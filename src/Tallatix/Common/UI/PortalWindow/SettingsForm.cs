/*
 * A settings dialog that edits two kinds of data through the context help manager: named
 * application values, and one portal configuration element. On load it registers the dialog and
 * fills the application-value grid. It then downloads a configuration template and fills the combo
 * box, first with the manager's current portal info and then with each template portalinfo
 * element. Choosing a combo entry fills the URL grid, and each row keeps its XmlElement in a
 * hidden column. Ok writes the edited texts back into those elements and sends the selected
 * element's OuterXml to the manager; the other ok button saves only the application values.
 */
using System;
using System.Xml;
using System.Net;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using LxContextHelpManagerLib;

namespace Tallatix.Common.UI.PortalWindow
{
	/// <summary>
	/// Zusammenfassung für SettingsForm.
	/// </summary>
	public class SettingsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// OnLoad downloads this template every time the form loads. If the download fails, the
		/// combo box gets no entries and Ok stays disabled.
		/// </summary>
		private const string configurationTemplateUrl = "http://preview.download.vendor.example/pub/portal/dev/lxcontext_testsupport_urls.xml";

		/// <summary>
		/// Every read and write of application values, portal info and the help file goes through
		/// this one manager instance, created in the constructor.
		/// </summary>
		private LxContextHelpManagerLib.ILXContextHelpManager _contextHelpManager;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox _ComboBoxConfiguration;
		private System.Windows.Forms.DataGridView _DataGridUrls;
		private System.Windows.Forms.Button _ButtonOk;
		private System.Windows.Forms.DataGridViewTextBoxColumn _DataGridUrlsUrlName;
		private System.Windows.Forms.DataGridViewTextBoxColumn _DataGridUrlsValue;
		private System.Windows.Forms.DataGridViewTextBoxColumn _DataGridUrlsXmlElementTag;
		private System.Windows.Forms.Label _LabelSelect;
		private System.Windows.Forms.DataGridView _DataGridApplicationValues;
		private System.Windows.Forms.DataGridViewTextBoxColumn _DataGridApplicationValuesName;
		private System.Windows.Forms.DataGridViewTextBoxColumn _DataGridApplicationValuesValue;
		private System.Windows.Forms.DataGridViewTextBoxColumn _DataGridApplicationValuesTag;
		private System.Windows.Forms.Label _LabelApplicationValues;
		private Button _ButtonCancel;

		/// <summary>
		/// Starts as an empty document and is replaced only after a download that succeeds with
		/// status OK.
		/// </summary>
		private XmlDocument _ConfigurationTemplpateDocument = new XmlDocument();
		private Button buttonOpenHelpFile;
		private Button buttonReloadHelpFile;
		private Button buttonOkSetApplicationValues;
		/// <summary>
		/// Set in the combo selection handler and read by buttonOk_Click; while it is null, Ok
		/// saves application values but does not call SetPortalInfoXml.
		/// </summary>
		private XmlElement _selectedPortalInfo;
		#region Constructors
		public SettingsForm()
		{
			_contextHelpManager = new LxContextHelpManagerLib.LXContextHelpManagerClass();
			InitializeComponent();
		}
		#endregion

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			// Handle is valid by OnLoad, so the window can be registered here under a fixed dialog
			// key.
			_contextHelpManager.RegisterDialog(this.Handle.ToInt32(), "Tallatix.Portal.Settings");

			// Application values load before the download, so that grid is filled even when the
			// download fails and OnLoad returns early.
			LoadApplicationValues();

			// Re-enabled only after the template parses; any failure leaves only Cancel and the
			// application-values button usable.
			_ButtonOk.Enabled = false;
			try
			{
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(configurationTemplateUrl);            
				HttpWebResponse res = (HttpWebResponse)req.GetResponse();
				if (res.StatusCode == HttpStatusCode.OK)
				{
					Stream resStream = res.GetResponseStream();
					XmlDocument doc = new XmlDocument();
					// With no resolver, DTDs and external entities referenced by the downloaded
					// XML are not fetched.
					doc.XmlResolver = null;
					doc.Load(resStream);
					_ConfigurationTemplpateDocument = doc;
					_ButtonOk.Enabled = true;
				}
				else
				{
					MessageBox.Show(string.Format("Der Download des Konfigurationstemplates von {0} war nicht erfolgreich: Statuscode: {1}", configurationTemplateUrl, res.StatusCode));
					return;
				}
			}
			catch (Exception ex)
			{
				// Catches failures of the request, the response and the XML parsing alike; the
				// combo box stays empty.
				string message = string.Format("Das Download des Konfigurationstemplates war nicht erfolgreich: \r\n{0}", ex.Message);
				MessageBox.Show(message);
				return;
			}

			// Lokale Konfiguration in das Template einfügen
			XmlDocument tempDocument = new XmlDocument();
			// Parsed into a separate document and expected to have a portalinfo root element.
			tempDocument.LoadXml(_contextHelpManager.GetPortalInfoXml());
			XmlElement currentConfigurationElement = (XmlElement)tempDocument.SelectSingleNode("/portalinfo");

			// The combo box shows this attribute. If this entry is saved, the OuterXml sent back
			// to the manager also contains Name="Aktuelle Konfiguration".
			currentConfigurationElement.SetAttribute("Name", "Aktuelle Konfiguration");
			_ComboBoxConfiguration.Items.Add(new ComboBoxListItem(currentConfigurationElement));

			// Configurationen hinzufügen
			XmlNodeList nodesPortalInfos = _ConfigurationTemplpateDocument.SelectNodes("lxdynhelp/portalinfo");
			// The combo box reads ComboBoxListItem.Name, which is the element's Name attribute.
			_ComboBoxConfiguration.DisplayMember = "Name";
			foreach (XmlElement portalInfo in nodesPortalInfos)
			{
				_ComboBoxConfiguration.Items.Add(new ComboBoxListItem(portalInfo));
			}

			// Setting the index raises SelectedIndexChanged, which fills the URL grid with the
			// current configuration first.
			if (_ComboBoxConfiguration.Items.Count > 0)
			{
				_ComboBoxConfiguration.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Prefixes each enum member name. For example, a member Foo becomes "datacompare.Foo" from
		/// the generic enum and "datacompare.UpdateGuarantee.Foo" from the other one; the generic
		/// names come first.
		/// </summary>
		private IList<string> GetDataCompareNames()
		{
			string[] enumNames = Enum.GetNames(typeof(Tallatix.Common.ContextHelpInterface.DataCompareNameGeneric));
			string[] enumNames2 = Enum.GetNames(typeof(Tallatix.Common.ContextHelpInterface.DataCompareName));
			return new List<string>(enumNames.Select((n) => { return "datacompare." + n; }).Concat(enumNames2.Select((n) => { return "datacompare.UpdateGuarantee." + n; })));
		}

		/// <summary>
		/// One row per key: the enApplicationValue names, then the datacompare keys, each with the
		/// manager's current value. The hidden third column stays empty.
		/// </summary>
		private void LoadApplicationValues()
		{
			List<string> storeValues = Enum.GetNames(typeof(enApplicationValue)).ToList();
			
			storeValues.AddRange(GetDataCompareNames());
			foreach (var sValue in storeValues)
			{
				string sValueCurrent = _contextHelpManager.GetApplicationValue(sValue);
				_DataGridApplicationValues.Rows.Add(new[] { sValue, sValueCurrent });
			}
		}

		private void SaveApplicationValues()
		{
			foreach (DataGridViewRow row in _DataGridApplicationValues.Rows)
			{
				string name = row.Cells[_DataGridApplicationValuesName.Name].Value.ToString();
				object objValue = row.Cells[_DataGridApplicationValuesValue.Name].Value;
				// A cleared cell is written as an empty string rather than skipped, so clearing a
				// cell overwrites the stored value.
				string sValue = objValue?.ToString() ?? "";
				_contextHelpManager.SetApplicationValue(name, sValue);
			}
		}

		private void _comboBoxConfiguration_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing first keeps rows from several configurations from piling up when the
			// selection changes.
			_DataGridUrls.Rows.Clear();
			ComboBoxListItem selectedConfiguration = (ComboBoxListItem)_ComboBoxConfiguration.SelectedItem;
			_selectedPortalInfo = selectedConfiguration.Element;

			// XPath relative to the selected portalinfo element. A domainwhitelist holding three
			// domain children yields three rows all named "domain"; an absent element yields no
			// row.
			AddRow(_DataGridUrls, _selectedPortalInfo, "portalbase2");
			AddRow(_DataGridUrls, _selectedPortalInfo, "businessplatforminfo");
			AddRow(_DataGridUrls, _selectedPortalInfo, "domainwhitelist/domain");
		}

		static void AddRow(DataGridView view, XmlElement element, string name)
		{
			XmlNodeList nl = element.SelectNodes(name);
			foreach (XmlElement node in nl)
			{
				// The element itself goes into the hidden third column, so Ok can write the edited
				// text back to the exact node.
				view.Rows.Add(new object[] { node.Name, node.InnerText, node });
			}
		}

		/// <summary>
		/// Saves the application values first, then copies the grid text into the elements, then
		/// serializes the selected element; the serialization must come after the copy to include
		/// the edits.
		/// </summary>
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			SaveApplicationValues();
			foreach (DataGridViewRow row in _DataGridUrls.Rows)
			{
				XmlElement element = (XmlElement)row.Cells[_DataGridUrlsXmlElementTag.Name].Value;
				// InnerText replaces all child nodes of the element with a single text node.
				element.InnerText = row.Cells[_DataGridUrlsValue.Name].Value.ToString();
			}
			if (_selectedPortalInfo != null)
			{
				// The elements edited above are descendants of this element, so its OuterXml
				// carries the new texts.
				string xml = _selectedPortalInfo.OuterXml;
				_contextHelpManager.SetPortalInfoXml(xml);
			}
		}


		private void buttonOpenHelpFile_Click(object sender, System.EventArgs e)
		{
			// Opens the path reported by the manager in Notepad and does not wait for the process
			// to exit.
			Process.Start("notepad.exe", _contextHelpManager.GetHelpFile());
		}

		private void buttonReloadHelpFile_Click(object sender, System.EventArgs e)
		{
			// Re-reads the file from the same path the manager reports.
			_contextHelpManager.ReadHelpFile(_contextHelpManager.GetHelpFile());
		}

		private void buttonOkSetApplicationValues_Click(object sender, System.EventArgs e)
		{
			// URL-grid edits are not written back and no portal info is sent; the button's
			// DialogResult is OK as well.
			SaveApplicationValues();
			Close();
		}

		#region Disposed
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this._ComboBoxConfiguration = new System.Windows.Forms.ComboBox();
			this._DataGridUrls = new System.Windows.Forms.DataGridView();
			this._DataGridUrlsUrlName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._DataGridUrlsValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._DataGridUrlsXmlElementTag = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._ButtonOk = new System.Windows.Forms.Button();
			this._LabelSelect = new System.Windows.Forms.Label();
			this._DataGridApplicationValues = new System.Windows.Forms.DataGridView();
			this._DataGridApplicationValuesName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._DataGridApplicationValuesValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._DataGridApplicationValuesTag = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._LabelApplicationValues = new System.Windows.Forms.Label();
			this._ButtonCancel = new System.Windows.Forms.Button();
			this.buttonOpenHelpFile = new System.Windows.Forms.Button();
			this.buttonReloadHelpFile = new System.Windows.Forms.Button();
			this.buttonOkSetApplicationValues = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this._DataGridUrls)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._DataGridApplicationValues)).BeginInit();
			this.SuspendLayout();
			// 
			// _ComboBoxConfiguration
			// 
			this._ComboBoxConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._ComboBoxConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._ComboBoxConfiguration.FormattingEnabled = true;
			this._ComboBoxConfiguration.Location = new System.Drawing.Point(12, 520);
			this._ComboBoxConfiguration.Name = "_ComboBoxConfiguration";
			this._ComboBoxConfiguration.Size = new System.Drawing.Size(744, 21);
			this._ComboBoxConfiguration.TabIndex = 0;
			this._ComboBoxConfiguration.SelectedIndexChanged += new System.EventHandler(this._comboBoxConfiguration_SelectedIndexChanged);
			// 
			// _DataGridUrls
			// 
			this._DataGridUrls.AllowUserToAddRows = false;
			this._DataGridUrls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._DataGridUrls.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this._DataGridUrls.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._DataGridUrlsUrlName,
            this._DataGridUrlsValue,
            this._DataGridUrlsXmlElementTag});
			this._DataGridUrls.Location = new System.Drawing.Point(12, 553);
			this._DataGridUrls.Name = "_DataGridUrls";
			this._DataGridUrls.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			this._DataGridUrls.RowTemplate.Height = 20;
			this._DataGridUrls.Size = new System.Drawing.Size(744, 162);
			this._DataGridUrls.TabIndex = 1;
			// 
			// _DataGridUrlsUrlName
			// 
			this._DataGridUrlsUrlName.HeaderText = "Name";
			this._DataGridUrlsUrlName.Name = "_DataGridUrlsUrlName";
			this._DataGridUrlsUrlName.ReadOnly = true;
			// 
			// _DataGridUrlsValue
			// 
			this._DataGridUrlsValue.HeaderText = "Wert";
			this._DataGridUrlsValue.Name = "_DataGridUrlsValue";
			// 
			// _DataGridUrlsXmlElementTag
			// 
			this._DataGridUrlsXmlElementTag.HeaderText = "xmlElementTag";
			this._DataGridUrlsXmlElementTag.Name = "_DataGridUrlsXmlElementTag";
			this._DataGridUrlsXmlElementTag.Visible = false;
			// 
			// _ButtonOk
			// 
			this._ButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._ButtonOk.Location = new System.Drawing.Point(600, 731);
			this._ButtonOk.Name = "_ButtonOk";
			this._ButtonOk.Size = new System.Drawing.Size(75, 23);
			this._ButtonOk.TabIndex = 2;
			this._ButtonOk.Text = "Ok";
			this._ButtonOk.UseVisualStyleBackColor = true;
			this._ButtonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// _LabelSelect
			// 
			this._LabelSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._LabelSelect.AutoSize = true;
			this._LabelSelect.Location = new System.Drawing.Point(9, 504);
			this._LabelSelect.Name = "_LabelSelect";
			this._LabelSelect.Size = new System.Drawing.Size(216, 13);
			this._LabelSelect.TabIndex = 3;
			this._LabelSelect.Text = "Bitte eine Default-Konfiguration auswählen:";
			// 
			// _DataGridApplicationValues
			// 
			this._DataGridApplicationValues.AllowUserToAddRows = false;
			this._DataGridApplicationValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._DataGridApplicationValues.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this._DataGridApplicationValues.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._DataGridApplicationValuesName,
            this._DataGridApplicationValuesValue,
            this._DataGridApplicationValuesTag});
			this._DataGridApplicationValues.Location = new System.Drawing.Point(12, 25);
			this._DataGridApplicationValues.Name = "_DataGridApplicationValues";
			this._DataGridApplicationValues.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			this._DataGridApplicationValues.RowTemplate.Height = 20;
			this._DataGridApplicationValues.Size = new System.Drawing.Size(744, 460);
			this._DataGridApplicationValues.TabIndex = 4;
			// 
			// _DataGridApplicationValuesName
			// 
			this._DataGridApplicationValuesName.HeaderText = "Name";
			this._DataGridApplicationValuesName.Name = "_DataGridApplicationValuesName";
			this._DataGridApplicationValuesName.ReadOnly = true;
			// 
			// _DataGridApplicationValuesValue
			// 
			this._DataGridApplicationValuesValue.HeaderText = "Wert";
			this._DataGridApplicationValuesValue.Name = "_DataGridApplicationValuesValue";
			// 
			// _DataGridApplicationValuesTag
			// 
			this._DataGridApplicationValuesTag.HeaderText = "xmlElementTag";
			this._DataGridApplicationValuesTag.Name = "_DataGridApplicationValuesTag";
			this._DataGridApplicationValuesTag.Visible = false;
			// 
			// _LabelApplicationValues
			// 
			this._LabelApplicationValues.AutoSize = true;
			this._LabelApplicationValues.Location = new System.Drawing.Point(12, 9);
			this._LabelApplicationValues.Name = "_LabelApplicationValues";
			this._LabelApplicationValues.Size = new System.Drawing.Size(96, 13);
			this._LabelApplicationValues.TabIndex = 5;
			this._LabelApplicationValues.Text = "Applikationswerte:";
			// 
			// _ButtonCancel
			// 
			this._ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._ButtonCancel.Location = new System.Drawing.Point(681, 731);
			this._ButtonCancel.Name = "_ButtonCancel";
			this._ButtonCancel.Size = new System.Drawing.Size(75, 23);
			this._ButtonCancel.TabIndex = 6;
			this._ButtonCancel.Text = "Abbrechen";
			this._ButtonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOpenHelpFile
			// 
			this.buttonOpenHelpFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonOpenHelpFile.Location = new System.Drawing.Point(12, 731);
			this.buttonOpenHelpFile.Name = "buttonOpenHelpFile";
			this.buttonOpenHelpFile.Size = new System.Drawing.Size(136, 23);
			this.buttonOpenHelpFile.TabIndex = 7;
			this.buttonOpenHelpFile.Text = "Helpfile öffnen...";
			this.buttonOpenHelpFile.UseVisualStyleBackColor = true;
			this.buttonOpenHelpFile.Click += new System.EventHandler(this.buttonOpenHelpFile_Click);
			// 
			// buttonReloadHelpFile
			// 
			this.buttonReloadHelpFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonReloadHelpFile.Location = new System.Drawing.Point(167, 731);
			this.buttonReloadHelpFile.Name = "buttonReloadHelpFile";
			this.buttonReloadHelpFile.Size = new System.Drawing.Size(142, 23);
			this.buttonReloadHelpFile.TabIndex = 8;
			this.buttonReloadHelpFile.Text = "Helpfile erneut einlesen";
			this.buttonReloadHelpFile.UseVisualStyleBackColor = true;
			this.buttonReloadHelpFile.Click += new System.EventHandler(this.buttonReloadHelpFile_Click);
			// 
			// buttonOkSetApplicationValues
			// 
			this.buttonOkSetApplicationValues.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOkSetApplicationValues.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOkSetApplicationValues.Location = new System.Drawing.Point(570, 491);
			this.buttonOkSetApplicationValues.Name = "buttonOkSetApplicationValues";
			this.buttonOkSetApplicationValues.Size = new System.Drawing.Size(186, 23);
			this.buttonOkSetApplicationValues.TabIndex = 9;
			this.buttonOkSetApplicationValues.Text = "Ok, nur Applikationswerte setzen";
			this.buttonOkSetApplicationValues.UseVisualStyleBackColor = true;
			this.buttonOkSetApplicationValues.Click += new System.EventHandler(this.buttonOkSetApplicationValues_Click);
			// 
			// SettingsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this._ButtonCancel;
			this.ClientSize = new System.Drawing.Size(768, 762);
			this.Controls.Add(this.buttonOkSetApplicationValues);
			this.Controls.Add(this.buttonReloadHelpFile);
			this.Controls.Add(this.buttonOpenHelpFile);
			this.Controls.Add(this._ButtonCancel);
			this.Controls.Add(this._LabelApplicationValues);
			this.Controls.Add(this._DataGridApplicationValues);
			this.Controls.Add(this._LabelSelect);
			this.Controls.Add(this._ButtonOk);
			this.Controls.Add(this._DataGridUrls);
			this.Controls.Add(this._ComboBoxConfiguration);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "SettingsForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Anwendungswerte";
			((System.ComponentModel.ISupportInitialize)(this._DataGridUrls)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._DataGridApplicationValues)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Wraps an XmlElement so the combo box can display its Name attribute; the setter writes
		/// straight into the element.
		/// </summary>
		private class ComboBoxListItem
		{
			private XmlElement _element;

			public string Name
			{
				get { return _element.GetAttribute("Name"); }
				set { _element.SetAttribute("Name", value); }
			}

			public XmlElement Element
			{
				get { return _element; }
			}

			public ComboBoxListItem(XmlElement element)
			{
				_element = element;
			}
		}
	}
}
