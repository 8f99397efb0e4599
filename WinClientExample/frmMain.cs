/*
 * Lets the user pick an XML template and a save folder, optionally type a base file name, and then
 * generate a Word document. The two Select handlers store their choices in mstrTemplateFilePath
 * and mstrSavePath, which butGenerate_Click reads, and generation goes ahead only once both are
 * set. It runs WinTemplateParser.OpenFromTemplate to produce the XML file and then
 * XmlDocumentConverter.ConvertXMLToDoc on that file. txtFileName_Leave trims a typed extension so
 * that Generate can append its own.
 */
using System;
using System.Windows.Forms;
using DocFactoryWinLibrary;

namespace WinClientExample
{
	/// <summary>
	/// Main form: choose template and folder, then generate.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.Windows.Forms.Label lblTemplateFileName;
		private System.Windows.Forms.Button butSelectTemplate;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblSavePath;
		private System.Windows.Forms.Button butSelectSavePath;
		private System.Windows.Forms.Button butGenerate;
		private System.Windows.Forms.CheckBox chkOpenWord;
		private System.Windows.Forms.FolderBrowserDialog fbDialog;
		private System.Windows.Forms.OpenFileDialog ofDialog;
		private System.Windows.Forms.TextBox txtFileName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private string mstrSavePath = null;
		private string mstrTemplateFilePath = null;
		private System.ComponentModel.IContainer components = null;
		
		public frmMain()
		{
			InitializeComponent();
		}
		
		private void butSelectSavePath_Click(object sender, System.EventArgs e) 
		{ 
			fbDialog.ShowDialog();
			// A cancelled dialog keeps its previous SelectedPath, so a later cancel leaves the
			// earlier folder in place.
			if (fbDialog.SelectedPath != "")
			{
				mstrSavePath = fbDialog.SelectedPath;
				lblSavePath.Text = mstrSavePath;
			}
		}
		
		private void butSelectTemplate_Click(object sender, System.EventArgs e)
		{
			ofDialog.ShowDialog();
			if (ofDialog.FileName != "")
			{
				mstrTemplateFilePath = ofDialog.FileName;
				lblTemplateFileName.Text = mstrTemplateFilePath;
			}
		}
		
		private void butGenerate_Click(object sender, System.EventArgs e) 
		{ 
			WinTemplateParser mPars;
			string xmlFile;
			// Both paths stay null until their dialogs return a non-empty selection, so this guard
			// is the only check before generating.
			if (((mstrTemplateFilePath != null) && (mstrTemplateFilePath != "")) && (mstrSavePath != null) && (mstrSavePath != ""))
			{
				mPars = new WinTemplateParser();
				// A typed name such as "report" becomes "report.xml" here, and the Word target
				// passed below becomes "report.doc".
				xmlFile = txtFileName.Text + ".xml";
				// A typed name is used as it is; otherwise xmlFile is filled in by the parser
				// through out. The Word conversion below derives its target name from it, so it
				// must run after this call.
				if (txtFileName.Text != "")
					mPars.OpenFromTemplate(mstrTemplateFilePath, mstrSavePath, txtFileName.Text);
				else
					mPars.OpenFromTemplate(mstrTemplateFilePath, mstrSavePath, out xmlFile);
				// convert XML Document to MS Word Document
				XmlDocumentConverter.ConvertXMLToDoc(mstrSavePath, xmlFile, xmlFile.Replace("xml", "doc"), chkOpenWord.Checked);
			}
			else
			{
				// Nothing is created when either path is missing, and both stored paths stay as
				// they were.
				MessageBox.Show("You must specify both the Template and Save path", "Unable to Generate");
			}
		}
		
		/// <summary>
		/// Leave fires when focus moves off the box, including when it moves to the Generate
		/// button, so a typed "report.doc" is normally cut to "report" before generation appends
		/// ".xml".
		/// </summary>
		private void txtFileName_Leave(object sender, System.EventArgs e) 
		{ 
			string[] splitName;
			if (txtFileName.Text != "")
			{
				if (txtFileName.Text.Contains("."))
				{
					splitName = txtFileName.Text.Split('.');
					// Split on every dot, so "report.v2" gives two parts and keeps only "report",
					// while "a.b.c" gives three and the field is cleared. A leading dot leaves an
					// empty name.
					if (splitName.Length <= 2)
						txtFileName.Text = splitName[0];
					else
					{
						MessageBox.Show("Invalid File Name", "File Name Entered");
						txtFileName.Text = "";
					}
				}
			}
		}

		/// <summary>
		/// Builds and places the controls and attaches the handlers above. The template dialog's
		/// filter lists only XML files, and the Open Word box starts checked; its state is passed
		/// straight to the converter.
		/// </summary>
		void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			helpProvider1 = new System.Windows.Forms.HelpProvider();
			lblTemplateFileName = new System.Windows.Forms.Label();
			butSelectTemplate = new System.Windows.Forms.Button();
			label2 = new System.Windows.Forms.Label();
			lblSavePath = new System.Windows.Forms.Label();
			butSelectSavePath = new System.Windows.Forms.Button();
			butGenerate = new System.Windows.Forms.Button();
			chkOpenWord = new System.Windows.Forms.CheckBox();
			fbDialog = new System.Windows.Forms.FolderBrowserDialog();
			ofDialog = new System.Windows.Forms.OpenFileDialog();
			txtFileName = new System.Windows.Forms.TextBox();
			label3 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label1.Location = new System.Drawing.Point(9, 12);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(87, 13);
			label1.TabIndex = 1;
			label1.Text = "Template File:";
			// 
			// lblTemplateFileName
			// 
			lblTemplateFileName.BackColor = System.Drawing.Color.Silver;
			lblTemplateFileName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblTemplateFileName.Location = new System.Drawing.Point(105, 12);
			lblTemplateFileName.Name = "lblTemplateFileName";
			lblTemplateFileName.Size = new System.Drawing.Size(220, 61);
			lblTemplateFileName.TabIndex = 2;
			lblTemplateFileName.Text = "No template";
			// 
			// butSelectTemplate
			// 
			butSelectTemplate.Location = new System.Drawing.Point(331, 12);
			butSelectTemplate.Name = "butSelectTemplate";
			butSelectTemplate.Size = new System.Drawing.Size(60, 24);
			butSelectTemplate.TabIndex = 3;
			butSelectTemplate.Text = "Select";
			butSelectTemplate.UseVisualStyleBackColor = true;
			butSelectTemplate.Click += new System.EventHandler(this.butSelectTemplate_Click);
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label2.Location = new System.Drawing.Point(29, 88);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(70, 13);
			label2.TabIndex = 4;
			label2.Text = "Save Path:";
			// 
			// lblSavePath
			// 
			lblSavePath.BackColor = System.Drawing.Color.Silver;
			lblSavePath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblSavePath.Location = new System.Drawing.Point(105, 88);
			lblSavePath.Name = "lblSavePath";
			lblSavePath.Size = new System.Drawing.Size(220, 62);
			lblSavePath.TabIndex = 5;
			lblSavePath.Text = "No save path";
			// 
			// butSelectSavePath
			// 
			butSelectSavePath.Location = new System.Drawing.Point(331, 88);
			butSelectSavePath.Name = "butSelectSavePath";
			butSelectSavePath.Size = new System.Drawing.Size(60, 24);
			butSelectSavePath.TabIndex = 6;
			butSelectSavePath.Text = "Select";
			butSelectSavePath.UseVisualStyleBackColor = true;
			butSelectSavePath.Click += new System.EventHandler(this.butSelectSavePath_Click);
			// 
			// butGenerate
			// 
			butGenerate.Location = new System.Drawing.Point(306, 215);
			butGenerate.Name = "butGenerate";
			butGenerate.Size = new System.Drawing.Size(85, 26);
			butGenerate.TabIndex = 7;
			butGenerate.Text = "Generate";
			butGenerate.UseVisualStyleBackColor = true;
			butGenerate.Click += new System.EventHandler(this.butGenerate_Click);
			// 
			// chkOpenWord
			// 
			chkOpenWord.AutoSize = true;
			chkOpenWord.Checked = true;
			chkOpenWord.CheckState = System.Windows.Forms.CheckState.Checked;
			chkOpenWord.Location = new System.Drawing.Point(209, 224);
			chkOpenWord.Name = "chkOpenWord";
			chkOpenWord.Size = new System.Drawing.Size(81, 17);
			chkOpenWord.TabIndex = 8;
			chkOpenWord.Text = "Open Word";
			chkOpenWord.UseVisualStyleBackColor = true;
			// 
			// ofDialog
			// 
			ofDialog.Filter = "XML Document|*.XML";
			// 
			// txtFileName
			// 
			txtFileName.Location = new System.Drawing.Point(105, 174);
			txtFileName.Name = "txtFileName";
			txtFileName.Size = new System.Drawing.Size(206, 20);
			txtFileName.TabIndex = 9;
			txtFileName.Leave += new System.EventHandler(this.txtFileName_Leave);
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label3.Location = new System.Drawing.Point(29, 177);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(67, 13);
			label3.TabIndex = 10;
			label3.Text = "File Name:";
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(309, 181);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(28, 13);
			label4.TabIndex = 11;
			label4.Text = ".doc";
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(403, 253);
			this.Controls.Add(label4);
			this.Controls.Add(label3);
			this.Controls.Add(txtFileName);
			this.Controls.Add(chkOpenWord);
			this.Controls.Add(butGenerate);
			this.Controls.Add(butSelectSavePath);
			this.Controls.Add(lblSavePath);
			this.Controls.Add(label2);
			this.Controls.Add(butSelectTemplate);
			this.Controls.Add(lblTemplateFileName);
			this.Controls.Add(label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Document Server Local";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
