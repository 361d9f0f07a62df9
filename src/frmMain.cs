/*
 * Runs a Windows Forms tool that encrypts or decrypts one file with Rijndael, keeping its options
 * in the registry. The tab control decides what the shared OK button does: encrypt or decrypt on
 * the first tab, save options on the second, open a help dialog on the third. It is hidden on the
 * fourth. The digit in the output extension (.qcm0, .qcm1, .qcm2) records where the key and IV
 * came from. DecryptFile reads that digit back, so both methods must keep the same mapping.
 * ResetControls reloads the options through GetOptions and restores the controls after each
 * finished action and on each tab change; frmMain_Load runs it first, before it applies a file
 * path passed on the command line.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Text;
using System.Diagnostics;

namespace quikCryption
{
	/// <summary>
	/// quikCryption main user interface form class
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.GroupBox groupBoxFiles;
		private System.Windows.Forms.TextBox txtSource;
		private System.Windows.Forms.Label lblSource;
		private System.Windows.Forms.PictureBox btnSource;
		private System.Windows.Forms.GroupBox groupBoxMode;
		private System.Windows.Forms.RadioButton radioBtnDecrypt;
		private System.Windows.Forms.RadioButton radioBtnEncrypt;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.ImageList imglstbtnSource;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblOutput;
		private System.Windows.Forms.GroupBox groupBoxOptions;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.GroupBox groupBoxAbout;
		private System.Windows.Forms.GroupBox groupBoxHelp;

		/// <summary>
		/// Passphrase entered in the password dialog, shared by EncryptFile and DecryptFile; it is
		/// cut or padded in place to 8 characters and set back to null by ResetControls.
		/// </summary>
		private string quikCryptPassword = null;
		private System.Windows.Forms.ComboBox cmbKeyfile;
		private System.Windows.Forms.Label lblUseOfKeyfile;
		private System.Windows.Forms.CheckBox chkDelete;
		private System.Windows.Forms.CheckBox chkDefaultMode;
		private System.Windows.Forms.ToolTip toolTips;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblCopyright;
		private System.Windows.Forms.PictureBox pictureBoxAbout;
		private System.Windows.Forms.Label lblVisitUsAt;
		private System.Windows.Forms.LinkLabel linkLabelHomePage;
		private System.Windows.Forms.TextBox txtHelp;
		/// <summary>
		/// Non-null only while the help dialog is open; btnOK_Click opens a new dialog only when
		/// this is null.
		/// </summary>
		private Help helpScreen;
		private System.Windows.Forms.ImageList imglstTabs;
		private System.Windows.Forms.Label lblTradeMark;

		/// <summary>
		/// First command-line argument, set by Main before Application.Run so that frmMain_Load can
		/// see it; null when no argument was given.
		/// </summary>
		private string arg = null;

		public frmMain()
		{
			InitializeComponent();
		}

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

		/// <summary>
		/// Builds and lays out every control and wires its event handlers. The three cmbKeyfile
		/// item strings must match, character for character, the literals compared in btnOK_Click,
		/// EncryptFile, GetTentativeOutput and GetOptions. btnOK starts disabled, and the Encrypt
		/// radio button starts checked.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.groupBoxFiles = new System.Windows.Forms.GroupBox();
			this.btnSource = new System.Windows.Forms.PictureBox();
			this.lblSource = new System.Windows.Forms.Label();
			this.txtSource = new System.Windows.Forms.TextBox();
			this.groupBoxMode = new System.Windows.Forms.GroupBox();
			this.radioBtnDecrypt = new System.Windows.Forms.RadioButton();
			this.radioBtnEncrypt = new System.Windows.Forms.RadioButton();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBoxOptions = new System.Windows.Forms.GroupBox();
			this.chkDefaultMode = new System.Windows.Forms.CheckBox();
			this.lblUseOfKeyfile = new System.Windows.Forms.Label();
			this.cmbKeyfile = new System.Windows.Forms.ComboBox();
			this.chkDelete = new System.Windows.Forms.CheckBox();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.groupBoxHelp = new System.Windows.Forms.GroupBox();
			this.txtHelp = new System.Windows.Forms.TextBox();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.groupBoxAbout = new System.Windows.Forms.GroupBox();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblTradeMark = new System.Windows.Forms.Label();
			this.linkLabelHomePage = new System.Windows.Forms.LinkLabel();
			this.lblVisitUsAt = new System.Windows.Forms.Label();
			this.pictureBoxAbout = new System.Windows.Forms.PictureBox();
			this.lblCopyright = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.imglstTabs = new System.Windows.Forms.ImageList(this.components);
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.imglstbtnSource = new System.Windows.Forms.ImageList(this.components);
			this.btnClose = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.lblOutput = new System.Windows.Forms.Label();
			this.toolTips = new System.Windows.Forms.ToolTip(this.components);
			this.tabControl.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBoxFiles.SuspendLayout();
			this.groupBoxMode.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBoxOptions.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.groupBoxHelp.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.groupBoxAbout.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPage1);
			this.tabControl.Controls.Add(this.tabPage2);
			this.tabControl.Controls.Add(this.tabPage3);
			this.tabControl.Controls.Add(this.tabPage4);
			this.tabControl.ImageList = this.imglstTabs;
			this.tabControl.Location = new System.Drawing.Point(2, 6);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(411, 108);
			this.tabControl.TabIndex = 0;
			this.tabControl.Click += new System.EventHandler(this.tabControl_Click);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.groupBoxFiles);
			this.tabPage1.Controls.Add(this.groupBoxMode);
			this.tabPage1.ImageIndex = 0;
			this.tabPage1.Location = new System.Drawing.Point(4, 23);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(403, 81);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = " quikCrypt  ";
			// 
			// groupBoxFiles
			// 
			this.groupBoxFiles.Controls.Add(this.btnSource);
			this.groupBoxFiles.Controls.Add(this.lblSource);
			this.groupBoxFiles.Controls.Add(this.txtSource);
			this.groupBoxFiles.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxFiles.Location = new System.Drawing.Point(5, 5);
			this.groupBoxFiles.Name = "groupBoxFiles";
			this.groupBoxFiles.Size = new System.Drawing.Size(302, 73);
			this.groupBoxFiles.TabIndex = 3;
			this.groupBoxFiles.TabStop = false;
			this.groupBoxFiles.Text = " File Selection ";
			// 
			// btnSource
			// 
			this.btnSource.Location = new System.Drawing.Point(273, 39);
			this.btnSource.Name = "btnSource";
			this.btnSource.Size = new System.Drawing.Size(23, 22);
			this.btnSource.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.btnSource.TabIndex = 4;
			this.btnSource.TabStop = false;
			this.toolTips.SetToolTip(this.btnSource, " Browse for source file ");
			this.btnSource.Click += new System.EventHandler(this.btnSource_Click);
			this.btnSource.MouseEnter += new System.EventHandler(this.btnSource_MouseEnter);
			this.btnSource.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnSource_MouseUp);
			this.btnSource.MouseLeave += new System.EventHandler(this.btnSource_MouseLeave);
			this.btnSource.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSource_MouseDown);
			// 
			// lblSource
			// 
			this.lblSource.Location = new System.Drawing.Point(8, 24);
			this.lblSource.Name = "lblSource";
			this.lblSource.Size = new System.Drawing.Size(100, 16);
			this.lblSource.TabIndex = 1;
			this.lblSource.Text = "Source file";
			// 
			// txtSource
			// 
			this.txtSource.Location = new System.Drawing.Point(8, 40);
			this.txtSource.Name = "txtSource";
			this.txtSource.Size = new System.Drawing.Size(264, 20);
			this.txtSource.TabIndex = 0;
			this.txtSource.Text = "";
			this.toolTips.SetToolTip(this.txtSource, " Enter source filename ");
			this.txtSource.TextChanged += new System.EventHandler(this.txtSource_TextChanged);
			// 
			// groupBoxMode
			// 
			this.groupBoxMode.Controls.Add(this.radioBtnDecrypt);
			this.groupBoxMode.Controls.Add(this.radioBtnEncrypt);
			this.groupBoxMode.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxMode.Location = new System.Drawing.Point(313, 5);
			this.groupBoxMode.Name = "groupBoxMode";
			this.groupBoxMode.Size = new System.Drawing.Size(85, 73);
			this.groupBoxMode.TabIndex = 2;
			this.groupBoxMode.TabStop = false;
			this.groupBoxMode.Text = " Mode ";
			// 
			// radioBtnDecrypt
			// 
			this.radioBtnDecrypt.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioBtnDecrypt.Location = new System.Drawing.Point(8, 40);
			this.radioBtnDecrypt.Name = "radioBtnDecrypt";
			this.radioBtnDecrypt.Size = new System.Drawing.Size(72, 24);
			this.radioBtnDecrypt.TabIndex = 1;
			this.radioBtnDecrypt.Text = "Decrypt";
			this.toolTips.SetToolTip(this.radioBtnDecrypt, " Decrypt the selected source file ");
			// 
			// radioBtnEncrypt
			// 
			this.radioBtnEncrypt.Checked = true;
			this.radioBtnEncrypt.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioBtnEncrypt.Location = new System.Drawing.Point(8, 20);
			this.radioBtnEncrypt.Name = "radioBtnEncrypt";
			this.radioBtnEncrypt.Size = new System.Drawing.Size(72, 24);
			this.radioBtnEncrypt.TabIndex = 0;
			this.radioBtnEncrypt.TabStop = true;
			this.radioBtnEncrypt.Text = "Encrypt";
			this.toolTips.SetToolTip(this.radioBtnEncrypt, " Encrypt the selected source file ");
			this.radioBtnEncrypt.CheckedChanged += new System.EventHandler(this.radioBtnEncrypt_CheckedChanged);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.groupBoxOptions);
			this.tabPage2.ImageIndex = 1;
			this.tabPage2.Location = new System.Drawing.Point(4, 23);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(403, 81);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = " Options  ";
			// 
			// groupBoxOptions
			// 
			this.groupBoxOptions.Controls.Add(this.chkDefaultMode);
			this.groupBoxOptions.Controls.Add(this.lblUseOfKeyfile);
			this.groupBoxOptions.Controls.Add(this.cmbKeyfile);
			this.groupBoxOptions.Controls.Add(this.chkDelete);
			this.groupBoxOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxOptions.Location = new System.Drawing.Point(5, 5);
			this.groupBoxOptions.Name = "groupBoxOptions";
			this.groupBoxOptions.Size = new System.Drawing.Size(393, 73);
			this.groupBoxOptions.TabIndex = 0;
			this.groupBoxOptions.TabStop = false;
			this.groupBoxOptions.Text = " Options ";
			// 
			// chkDefaultMode
			// 
			this.chkDefaultMode.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkDefaultMode.Location = new System.Drawing.Point(10, 20);
			this.chkDefaultMode.Name = "chkDefaultMode";
			this.chkDefaultMode.Size = new System.Drawing.Size(198, 24);
			this.chkDefaultMode.TabIndex = 4;
			this.chkDefaultMode.Text = "Default mode to decrypt";
			this.chkDefaultMode.CheckedChanged += new System.EventHandler(this.chkDefaultMode_CheckedChanged);
			// 
			// lblUseOfKeyfile
			// 
			this.lblUseOfKeyfile.Location = new System.Drawing.Point(232, 22);
			this.lblUseOfKeyfile.Name = "lblUseOfKeyfile";
			this.lblUseOfKeyfile.Size = new System.Drawing.Size(128, 16);
			this.lblUseOfKeyfile.TabIndex = 3;
			this.lblUseOfKeyfile.Text = "Use of keyfile/password";
			// 
			// cmbKeyfile
			// 
			this.cmbKeyfile.Items.AddRange(new object[] {
															"Generate keyfile only",
															"Prompt for password only",
															"Both password and keyfile"});
			this.cmbKeyfile.Location = new System.Drawing.Point(232, 40);
			this.cmbKeyfile.Name = "cmbKeyfile";
			this.cmbKeyfile.Size = new System.Drawing.Size(150, 21);
			this.cmbKeyfile.TabIndex = 2;
			this.cmbKeyfile.SelectedIndexChanged += new System.EventHandler(this.cmbKeyfile_SelectedIndexChanged);
			// 
			// chkDelete
			// 
			this.chkDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkDelete.Location = new System.Drawing.Point(10, 40);
			this.chkDelete.Name = "chkDelete";
			this.chkDelete.Size = new System.Drawing.Size(198, 24);
			this.chkDelete.TabIndex = 1;
			this.chkDelete.Text = "Delete source file after encrypting";
			this.chkDelete.CheckedChanged += new System.EventHandler(this.checkBoxDelete_CheckedChanged);
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.groupBoxHelp);
			this.tabPage3.ImageIndex = 2;
			this.tabPage3.Location = new System.Drawing.Point(4, 23);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(403, 81);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = " Help  ";
			// 
			// groupBoxHelp
			// 
			this.groupBoxHelp.Controls.Add(this.txtHelp);
			this.groupBoxHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxHelp.Location = new System.Drawing.Point(5, 5);
			this.groupBoxHelp.Name = "groupBoxHelp";
			this.groupBoxHelp.Size = new System.Drawing.Size(393, 73);
			this.groupBoxHelp.TabIndex = 2;
			this.groupBoxHelp.TabStop = false;
			this.groupBoxHelp.Text = " Help ";
			// 
			// txtHelp
			// 
			this.txtHelp.Location = new System.Drawing.Point(8, 20);
			this.txtHelp.Multiline = true;
			this.txtHelp.Name = "txtHelp";
			this.txtHelp.ReadOnly = true;
			this.txtHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtHelp.Size = new System.Drawing.Size(376, 48);
			this.txtHelp.TabIndex = 1;
			this.txtHelp.Text = @"Welcome to quikCryption™ — an easy-to-use file encryption/decryption utility for the desktop.  From the quikCrypt tab, simply select the encrypt/decrypt mode, browse for the file you want to process, and press the Encrypt/Decrypt button.  That's it, literally as easy as 1-2-3!  If you want to fine tune your encryption/decryption experience, however, there are a few options you can choose from.

From the Options tab, you can check ""Default mode to decrypt"".  This sets the decryption mode on the quikCrypt tab as the default and is probably something you should set after you've used quikCryption™ for some time and find yourself decrypting existing files more often than encrypting new ones.  

You can check ""Delete source file after encrypting""... well, to do just that.  And finally, you can choose whether or not you want quikCryption™ to generate some of the keys for you.  

When ""Generate keyfile only"" is selected, quikCryption™ generates the keys used to encrypt your file and saves them to a quikCryption™ keyfile (*.qkf).  This method doesn't require you remember any passwords as long as the keyfile is available and unaltered, but with the keyfile, anyone can decrypt your secured file through the quikCryption™ interface.  When ""Prompt for password only"" is selected, quikCryption™ will prompt you for a password and use that password to encrypt your file.  No keyfile will be generated using this method.  You just have to be sure to remember your password.  When the third option is selected, ""Both password and keyfile"", you will be prompted for a password and quikCryption™ will generate a keyfile as well.  This option is more secure, but you will need to make sure the keyfile is safely stored and that you remember your password.  You will not be able to decrypt the secured file with either the keyfile or your password alone.  The secured file extension (i.e. *.qcm0, *.qcm1, *.qcm2) indicates which keyfile/password option was used to encrypt the file.

The quikCryption™ utility performs symmetric encryption/decryption in an implementation of the Rijndael encryption algorithm, the block cipher quikCryption™ uses to perform a byte-by-byte transformation on the data.  When ""Generate keyfile only"" is selected, both the key and initialization vector are generated and written to the file.  When ""Both password and keyfile"" is selected, the key is derived from the password and the initialization vector is generated and stored in the keyfile. When ""Prompt for password only"" is selected, the password is used for both the key and the initialization vector.

This product is licensed to:";
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.groupBoxAbout);
			this.tabPage4.ImageIndex = 3;
			this.tabPage4.Location = new System.Drawing.Point(4, 23);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(403, 81);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = " About  ";
			// 
			// groupBoxAbout
			// 
			this.groupBoxAbout.Controls.Add(this.lblVersion);
			this.groupBoxAbout.Controls.Add(this.lblTradeMark);
			this.groupBoxAbout.Controls.Add(this.linkLabelHomePage);
			this.groupBoxAbout.Controls.Add(this.lblVisitUsAt);
			this.groupBoxAbout.Controls.Add(this.pictureBoxAbout);
			this.groupBoxAbout.Controls.Add(this.lblCopyright);
			this.groupBoxAbout.Controls.Add(this.lblTitle);
			this.groupBoxAbout.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxAbout.Location = new System.Drawing.Point(5, 5);
			this.groupBoxAbout.Name = "groupBoxAbout";
			this.groupBoxAbout.Size = new System.Drawing.Size(393, 73);
			this.groupBoxAbout.TabIndex = 1;
			this.groupBoxAbout.TabStop = false;
			this.groupBoxAbout.Text = " About quikCryption ";
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(168, 16);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(72, 16);
			this.lblVersion.TabIndex = 1;
			this.lblVersion.Text = "Version 1.0.4";
			// 
			// lblTradeMark
			// 
			this.lblTradeMark.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTradeMark.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.lblTradeMark.Location = new System.Drawing.Point(150, 14);
			this.lblTradeMark.Name = "lblTradeMark";
			this.lblTradeMark.Size = new System.Drawing.Size(24, 16);
			this.lblTradeMark.TabIndex = 6;
			this.lblTradeMark.Text = "™";
			// 
			// linkLabelHomePage
			// 
			this.linkLabelHomePage.Location = new System.Drawing.Point(130, 54);
			this.linkLabelHomePage.Name = "linkLabelHomePage";
			this.linkLabelHomePage.Size = new System.Drawing.Size(160, 16);
			this.linkLabelHomePage.TabIndex = 5;
			this.linkLabelHomePage.TabStop = true;
			this.linkLabelHomePage.Text = "www.cryptvendor.example";
			this.toolTips.SetToolTip(this.linkLabelHomePage, " cryptvendor.example Home Page ");
			this.linkLabelHomePage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelHomePage_LinkClicked);
			// 
			// lblVisitUsAt
			// 
			this.lblVisitUsAt.Location = new System.Drawing.Point(80, 54);
			this.lblVisitUsAt.Name = "lblVisitUsAt";
			this.lblVisitUsAt.Size = new System.Drawing.Size(56, 16);
			this.lblVisitUsAt.TabIndex = 4;
			this.lblVisitUsAt.Text = "Visit us at";
			// 
			// pictureBoxAbout
			// 
			this.pictureBoxAbout.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxAbout.Image")));
			this.pictureBoxAbout.Location = new System.Drawing.Point(16, 20);
			this.pictureBoxAbout.Name = "pictureBoxAbout";
			this.pictureBoxAbout.Size = new System.Drawing.Size(48, 48);
			this.pictureBoxAbout.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxAbout.TabIndex = 3;
			this.pictureBoxAbout.TabStop = false;
			// 
			// lblCopyright
			// 
			this.lblCopyright.Location = new System.Drawing.Point(80, 38);
			this.lblCopyright.Name = "lblCopyright";
			this.lblCopyright.Size = new System.Drawing.Size(224, 16);
			this.lblCopyright.TabIndex = 2;
			this.lblCopyright.Text = "Copyright © 2004, cryptvendor.example";
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(80, 16);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(100, 16);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "quikCryption";
			// 
			// imglstTabs
			// 
			this.imglstTabs.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imglstTabs.ImageSize = new System.Drawing.Size(16, 16);
			this.imglstTabs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstTabs.ImageStream")));
			this.imglstTabs.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "All files (*.*)|*.*";
			this.openFileDialog.Title = "Select source file";
			// 
			// imglstbtnSource
			// 
			this.imglstbtnSource.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imglstbtnSource.ImageSize = new System.Drawing.Size(23, 22);
			this.imglstbtnSource.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstbtnSource.ImageStream")));
			this.imglstbtnSource.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// btnClose
			// 
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(328, 122);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			this.toolTips.SetToolTip(this.btnClose, " Exit quikCryption ");
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnOK
			// 
			this.btnOK.Enabled = false;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(238, 122);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "Encrypt";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// lblOutput
			// 
			this.lblOutput.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblOutput.Location = new System.Drawing.Point(8, 126);
			this.lblOutput.Name = "lblOutput";
			this.lblOutput.Size = new System.Drawing.Size(220, 16);
			this.lblOutput.TabIndex = 3;
			this.lblOutput.Text = "Output: ";
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 152);
			this.Controls.Add(this.lblOutput);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "quikCryption";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.tabControl.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBoxFiles.ResumeLayout(false);
			this.groupBoxMode.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.groupBoxOptions.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.groupBoxHelp.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.groupBoxAbout.ResumeLayout(false);
			this.ResumeLayout(false);

		}


		[STAThread]
		static void Main(string[] args) 
		{
			// The argument is stored on the form before Application.Run, because the Load event,
			// which reads it, fires only once the message loop shows the form.
			frmMain mainForm = new quikCryption.frmMain();

			//Check command-line arguments -- if a file is dragged and
			//dropped on the app, this will be called with an argument for
			//that file's path.
			if(args.Length > 0)
				mainForm.arg = args[0];
			Application.Run(mainForm);
		}

		///************************ UI CONTROL & INITIALIZATION FUNCTIONS ************************

		/// <summary>
		/// Initial program setup -- resets the controls, processes a command-line
		/// argument if one was passed to the application, and fills the Help screen
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{	
			//Now process the command line argument -- this is important
			//since it means we can use this app through a drag'n'drop function
			ResetControls(0);

			// ResetControls(0) has already applied the saved default mode; a dropped file
			// overrides that mode based on its extension.
			if(arg != null)
			{
				//	Check to see if this is an encrypted file by
				//	checking for the file extension .qcm
				string extension=Path.GetExtension(arg);
				// Only the exact lower-case extensions are recognised here; "a.QCM1" would be
				// treated as a file to encrypt.
				if(extension == ".qcm0" || extension == ".qcm1" || extension == ".qcm2")
				{
					radioBtnDecrypt.Checked = true;
					txtSource.Text = arg;

				}
				else
				{
					//	If it's not,
					//	now check to see if this is a .qkf file
					if(extension == ".qkf")
					{
						radioBtnDecrypt.Checked = true;
						// A keyfile cannot be decrypted itself, so decrypt mode is set and the
						// browse dialog opens, letting the user pick the matching .qcm file.
						btnSource_Click(sender,e);
					}
					//	If it's not, then we have a file to encrypt
					else
					{
						radioBtnEncrypt.Checked = true;
						txtSource.Text = arg;
					}
				}
			}

			//Add user details to the help screen
			txtHelp.Text =txtHelp.Text+"\r\n"+Environment.UserName.ToString()+"\r\n"+Environment.UserDomainName.ToString()+"\r\nSerial number: SERIAL-NUMBER-PLACEHOLDER";

		}

		/// <summary>
		/// Ensure that we dont leave the Options and Help pages with an 'unfinished'
		/// status, i.e. without saving or completing any changes
		/// </summary>
		private void tabControl_Click(object sender, System.EventArgs e)
		{
			//Check if there are any unsaved changes to options
			if(tabControl.SelectedIndex == 0)
			{
				// Click fires after the selection has changed, so SelectedIndex is the new tab
				// while btnOK.Text still reflects the previous one. A disabled button or "Launch"
				// means nothing is pending, so the new tab is reset straight away. "Save" means
				// the options changed and are unsaved. An enabled "Encrypt"/"Decrypt" while
				// arriving on tab 0 leaves the controls as they are.
				if(btnOK.Enabled && btnOK.Text != "Launch")
				{
					if(btnOK.Text == "Save")
					{
						DialogResult dr = MessageBox.Show("Application options have not been saved. Proceed?","quikCryption Warning",MessageBoxButtons.YesNo,MessageBoxIcon.Question);

						// Choosing No moves back to the Options tab. The next block then sees
						// index 1 with text "Save", which matches neither of its branches, so
						// nothing more happens.
						if(dr ==DialogResult.No)
							tabControl.SelectedIndex = 1;
						else
							ResetControls(tabControl.SelectedIndex);
					}
				}
				else
					ResetControls(tabControl.SelectedIndex);
			}

			//Check if there's a half-finished encryption/decryption
			//still available
			if(tabControl.SelectedIndex == 1)
			{
				if(btnOK.Enabled && btnOK.Text != "Launch")
				{
					if(btnOK.Text == "Encrypt" || btnOK.Text == "Decrypt")
					{
						DialogResult dr = MessageBox.Show("Encryption/decryption has not been completed. Proceed?","quikCryption Warning",MessageBoxButtons.YesNo,MessageBoxIcon.Question);

						if(dr ==DialogResult.No)
							tabControl.SelectedIndex = 0;
						else
							ResetControls(tabControl.SelectedIndex);
					}
				}
				else
					ResetControls(tabControl.SelectedIndex);
			}

			//Check both previous conditions for the remaining tabs
			if(tabControl.SelectedIndex == 2 || tabControl.SelectedIndex == 3)
			{
				// Tabs 2 and 3 check both pending states in turn; the return stops the Save check
				// from running after a pending encryption has already been handled.
				if(btnOK.Enabled && btnOK.Text != "Launch")
				{
					if(btnOK.Text == "Encrypt" || btnOK.Text == "Decrypt")
					{
						DialogResult dr = MessageBox.Show("Encryption/decryption has not been completed. Proceed?","quikCryption Warning",MessageBoxButtons.YesNo,MessageBoxIcon.Question);

						if(dr ==DialogResult.No)
							tabControl.SelectedIndex = 0;
						else
							ResetControls(tabControl.SelectedIndex);
						return;
					}

					if(btnOK.Text == "Save")
					{
						DialogResult dr = MessageBox.Show("Application options have not been saved. Proceed?","quikCryption Warning",MessageBoxButtons.YesNo,MessageBoxIcon.Question);

						if(dr ==DialogResult.No)
							tabControl.SelectedIndex = 1;
						else
							ResetControls(tabControl.SelectedIndex);
					}
				}
				else
					ResetControls(tabControl.SelectedIndex);
			}

		}

		/// <summary>
		/// Browse to the location of the desired source file and select it, updating
		/// the visible quikCryption file control and enabling the OK button for the
		/// Encrypt/Decrypt function for the selected file
		/// </summary>
		private void btnSource_Click(object sender, System.EventArgs e)
		{
			// In decrypt mode the first filter entry lists only the three encrypted extensions;
			// All Files stays available as a second choice.
			if(radioBtnDecrypt.Checked == true)
				openFileDialog.Filter = "quikCryption files (*.qcm0, *.qcm1, *.qcm2)|*.qcm0;*.qcm1;*.qcm2|All Files (*.*)|*.*";
			else
				openFileDialog.Filter = "All files (*.*)|*.*";

			if(openFileDialog.ShowDialog() == DialogResult.OK)
			{
				txtSource.Text = openFileDialog.FileName;
			}
		}

		private void txtSource_TextChanged(object sender, System.EventArgs e)
		{
			// Any change enables the button, even a change to an empty string, so ResetControls
			// must disable it again after clearing the text.
			btnOK.Enabled =true;
			GetTentativeOutput();
		}

		private void btnSource_MouseEnter(object sender, System.EventArgs e)
		{
			// The button images are indexed 0 for normal, 1 for hover and 2 for pressed; MouseUp
			// and MouseLeave both go back to 0.
			btnSource.Image=imglstbtnSource.Images[1];
		}

		private void btnSource_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			btnSource.Image=imglstbtnSource.Images[2];
		}

		private void btnSource_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			btnSource.Image=imglstbtnSource.Images[0];
		}

		private void btnSource_MouseLeave(object sender, System.EventArgs e)
		{
			btnSource.Image=imglstbtnSource.Images[0];
		}

		/// <summary>
		/// We need to enable the Save function for the Options so that the
		/// user has something to do to save their settings
		/// </summary>
		private void chkDefaultMode_CheckedChanged(object sender, System.EventArgs e)
		{
			// Also fires when GetOptions sets the box during ResetControls; ResetControls disables
			// the button again afterwards.
			btnOK.Enabled = true;
		}

		/// <summary>
		/// We need to enable the Save function for the Options so that the
		/// user has something to do to save their settings
		/// </summary>
		private void checkBoxDelete_CheckedChanged(object sender, System.EventArgs e)
		{
			btnOK.Enabled = true;
		}

		/// <summary>
		/// We need to enable the Save function for the Options so that the
		/// user has something to do to save their settings
		/// </summary>
		private void cmbKeyfile_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			btnOK.Enabled = true;
		}

		/// <summary>
		/// Launch the default browser and visit the home page
		/// </summary>
		private void linkLabelHomePage_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// If the browser cannot be started, the exception is swallowed and the click does
			// nothing.
			try
			{
				//Start a shell and launch the site
				Process.Start("http://www.cryptvendor.example");
			}
			catch
			{}

		}

		/// <summary>
		/// Quit quikCryption
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The user needs to know what mode they're going to be running in
		/// before they run it
		/// </summary>
		private void radioBtnEncrypt_CheckedChanged(object sender, System.EventArgs e)
		{
			// If the changes are checked...
			btnOK.Text = radioBtnEncrypt.Checked == true ? "Encrypt" : "Decrypt";
			// Refreshes the output preview only when a file is already chosen, since the preview
			// needs the path text.
			if (txtSource.Text != "")
				GetTentativeOutput();
		}


		/// <summary>
		/// This function handles Encrypt, Decrypt, Save, Launch processing, dependent on
		/// which mode quikCryption is in currently
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			//	Check if the file Encrypt/Decrypt button is pressed...
			if(tabControl.SelectedIndex == 0)
			{
				//	Check if the source file exists...
				if(File.Exists(txtSource.Text))
				{
					//	If we are in Encrypt mode...
					bool check = false;
					// The Encrypt radio button alone decides the operation; the button text
					// follows it through radioBtnEncrypt_CheckedChanged.
					if(radioBtnEncrypt.Checked == true)
					{
						check = EncryptFile();
					}
					else
					{
						check = DecryptFile();
					}

					// After a failure the controls are left as they were, so the user can retry
					// with the same file.
					if(check)
							ResetControls(tabControl.SelectedIndex);
				}
					//	Otherwise, error! Source file not found. 
				else
					MessageBox.Show("Source file not found!","quikCryption Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);

			}
				//	Check if the Options Save button is pressed
			else if(tabControl.SelectedIndex == 1)
			{
				try
				{
					// CreateSubKey opens the key under HKEY_LOCAL_MACHINE\SOFTWARE, or creates it
					// if missing. Any failure, such as lacking write access to that hive, ends up
					// in the catch below.
					RegistryKey quikCryptionKey=Registry.LocalMachine.CreateSubKey("SOFTWARE\\cryptvendor.example\\quikCryption");

					// The stored digit uses the same mapping as the encrypted file's extension:
					// "2" keyfile only, "1" password and keyfile, "0" password only (also the
					// value for no selection).
					if(((string)cmbKeyfile.SelectedItem) == "Generate keyfile only")
						quikCryptionKey.SetValue("UseOfKeyfile","2");
					else if(((string)cmbKeyfile.SelectedItem) == "Both password and keyfile")
						quikCryptionKey.SetValue("UseOfKeyfile","1");
					else
						quikCryptionKey.SetValue("UseOfKeyfile","0");

					if(chkDelete.Checked)
						quikCryptionKey.SetValue("DeleteSource","1");
					else
						quikCryptionKey.SetValue("DeleteSource","0");


					if(chkDefaultMode.Checked)
						quikCryptionKey.SetValue("DefaultMode","1");
					else
						quikCryptionKey.SetValue("DefaultMode","0");

					quikCryptionKey.Close();
					ResetControls(tabControl.SelectedIndex);
				}
				catch
				{
					MessageBox.Show("Application options could not be saved!","quikCryption Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				}
			}
				//	No specific button was pressed, user must be launching .Help
			else
				if(helpScreen == null)
			{
				// ShowDialog blocks until the help window closes, so Dispose and clearing the
				// field run only after the user dismisses it.
				helpScreen = new quikCryption.Help();
				helpScreen.ShowDialog(this);
				helpScreen.Dispose();
				helpScreen = null;
			}

		}

		///************************ ENCRYPT/DECRYPT FUNCTIONS ************************

		/// <summary>
		/// EncryptFile is the core function of quikCryption. It accepts a source file
		/// along with the selected use of keyfile/password and any custom settings.
		/// It adds the appropriate custom extension to the encrypted filename,
		/// obtains the key and initialization vector, and then creates the file streams
		/// for the source and the output files.
		/// </summary>
		/// <returns>True if completed successfully, False otherwise</returns>
		private bool EncryptFile()
		{
			// Declared outside the try so that the catch can close whichever stream was opened
			// before the failure.
			FileStream sourceFile=null, encryptedFile=null;
			try
			{
				//	Find out how the file is to be processed
				string keyfileStatus="0";
				// The digit chosen here becomes the extension suffix and picks the key source
				// below. Any other selection, including none, stays "0" (password only).
				if(((string)(cmbKeyfile.SelectedItem)) == "Both password and keyfile")
					keyfileStatus="1";
				if(((string)(cmbKeyfile.SelectedItem)) == "Generate keyfile only")
					keyfileStatus="2";

				//	Find the stripped filename in the path
				int i=-1,j=0;
				// Finds the index of the last directory separator; i stays -1 when there is none.
				// Example: "C:\docs\a.txt" gives i=7, and Substring(8) is "a.txt".
				while(txtSource.Text.IndexOf(Path.DirectorySeparatorChar,j) != -1)
				{
					i=txtSource.Text.IndexOf(Path.DirectorySeparatorChar,j);
					j=i+1;
				}

				//	Modify the filenames to use a quikCryption extension along with the keyfile
				string encryptionKeyfile = txtSource.Text.Substring(i+1) + ".qkf" ;
				// Only the bare file name is kept, so the encrypted file and keyfile are created
				// relative to the process's current directory, not beside the source. Example:
				// "a.txt" with status "2" gives "a.txt.qcm2" and "a.txt.qkf".
				string encryptionFile = txtSource.Text.Substring(i+1) + ".qcm" + keyfileStatus; 

				//	Create new RijndaelManaged object with default options
				RijndaelManaged rijndael = new RijndaelManaged();
				// Both arrays are replaced below in every branch; their sizes match a default
				// RijndaelManaged key (256 bits) and block (128 bits).
				byte[] Key = new byte[32];
				byte[] IV = new byte[16];

				//	Prompt for passphrase only when necessary
				if(keyfileStatus == "0" || keyfileStatus == "1")
				{
					// A cancelled dialog leaves the password null, which the branches below turn
					// into an "Invalid password!" failure.
					quikCryptPasswd quikPasswd= new quikCryptPasswd();
					if(quikPasswd.ShowDialog()==DialogResult.OK)
						quikCryptPassword = quikPasswd.Password;
					else
						quikCryptPassword = null;
				}

				if(keyfileStatus == "0")
				{
					//	Use the passphrase, truncated or padded to 8 characters
					if(quikCryptPassword != null)
					{
						// The password is forced to exactly 8 characters. Padding appends the loop
						// counter digits, so "abc" becomes "abc01234" (5 digits, 0 to 4). UTF-16
						// then turns the 8 characters into 16 bytes, a 128-bit key.
						if(quikCryptPassword.Length>8)
							quikCryptPassword = quikCryptPassword.Substring(0,8);
						else if(quikCryptPassword.Length < 8)
						{
							int difference = 8 - quikCryptPassword.Length;
							for(int var=0;var<difference;var++)
							{
								quikCryptPassword = quikCryptPassword + var;
							}
						}

						// With the password only, the same 16 bytes serve as key and IV, so no
						// keyfile is needed to rebuild them when decrypting.
						UnicodeEncoding unicode = new UnicodeEncoding();
						Key = unicode.GetBytes(quikCryptPassword);
						IV = unicode.GetBytes(quikCryptPassword);
					}
					else
					{
						MessageBox.Show("Invalid password!","quikCryption Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
						return(false);
					}

				}

				else if(keyfileStatus == "1")
				{
					if(quikCryptPassword != null)
					{
						if(quikCryptPassword.Length>8)
							quikCryptPassword = quikCryptPassword.Substring(0,8);
						else if(quikCryptPassword.Length < 8)
						{
							int difference = 8 - quikCryptPassword.Length;
							for(int var=0;var<difference;var++)
							{
								quikCryptPassword = quikCryptPassword + var;
							}
						}

						UnicodeEncoding unicode = new UnicodeEncoding();
						Key = unicode.GetBytes(quikCryptPassword);
						// The key comes from the password, but the IV is random, so the IV has to
						// be saved to the keyfile for decryption.
						rijndael.GenerateIV();
						IV = rijndael.IV;
					}
					else
					{
						MessageBox.Show("Invalid password!","quikCryption Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
						return(false);
					}

				}

				//	No special settings, we're generating keys 
				else
				{
					// Key and IV are both random (32 and 16 bytes) and are both written to the
					// keyfile below.
					rijndael.GenerateKey();
					rijndael.GenerateIV();
					Key = rijndael.Key;
					IV = rijndael.IV;
				}

				// FileMode.Create overwrites any existing output of the same name without asking.
				sourceFile = new FileStream(txtSource.Text, FileMode.Open);
				encryptedFile = new FileStream(encryptionFile ,FileMode.Create);
				// Bytes written to the CryptoStream are encrypted and passed on to encryptedFile;
				// the final padded block is written only when the stream is closed.
				CryptoStream encryptStream = new CryptoStream(encryptedFile, rijndael.CreateEncryptor(Key,IV), CryptoStreamMode.Write); 
				int temp;
				// Copies one byte at a time until ReadByte returns -1 at end of file.
				while((temp=sourceFile.ReadByte())!=-1)
				{
					encryptStream.WriteByte((byte)temp);
				}
				
				//	Write to 1) a keyfile, 2) file key info, 3) big fat nothing
				if(keyfileStatus=="0")
				{
					//	Nothing
				}
				else if(keyfileStatus=="1")
				{
					//	iv
					FileStream keyFile = new FileStream(encryptionKeyfile,FileMode.Create);
					// The keyfile holds only the 16-byte IV; DecryptFile reads exactly IV.Length
					// bytes back from it.
					keyFile.Write(IV,0,IV.Length);
					keyFile.Close();
				}
				else
				{
					//	key+iv
					FileStream keyFile = new FileStream(encryptionKeyfile,FileMode.Create);
					// The keyfile layout is 32 key bytes followed by 16 IV bytes, 48 bytes in all,
					// matching the fixed split in DecryptFile.
					keyFile.Write(Key,0,Key.Length);
					keyFile.Write(IV,0,IV.Length);
					keyFile.Close();
				}

				sourceFile.Close();
				// Closing the CryptoStream flushes the final padded block; this must happen before
				// the output is relied on as complete.
				encryptStream.Close();
				encryptedFile.Close();
				rijndael.Clear();

				//	Delete original file
				if(chkDelete.Checked)
					File.Delete(txtSource.Text);

				MessageBox.Show("File encryption complete.","quikCryption 1.0.4",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return(true);
			}
			catch
			{
				// Only the two file streams are closed here. Output already written, such as a
				// partial .qcm file or keyfile, is left on disk.
				if(sourceFile != null)
					sourceFile.Close();
				if(encryptedFile != null)
					encryptedFile.Close();
				MessageBox.Show("File encryption processing failed!","quikCryption Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return(false);
			}
		}

		
		/// <summary>
		/// DecryptFile is the core decryption function. It uses the source filename to
		/// find out what the
		/// a) keyfile option used was
		/// b) original source file was  
		/// and obtains the key and initialization vector from the keyfile and/or password.
		/// It then creates file streams for reading the source and writing the destination.
		/// The remainder of the work in this function is in reading the source from the
		/// decryption stream into a temporary file and restoring the original filename.
		/// </summary>
		/// <returns>True if completed successfully, False otherwise</returns>
		private bool DecryptFile()
		{
			try
			{
				//	Find out how the file is to be processed and check if the 
				//	file being decrypted is valid
				string keyfileStatus="";
				// Throws for paths shorter than 5 characters; the outer catch reports that as a
				// processing failure.
				string extension=txtSource.Text.Substring(txtSource.Text.Length - 5);
				if(extension != ".qcm0" && extension != ".qcm1" && extension != ".qcm2")
				{
					MessageBox.Show("This file does not appear to be quikCryption encrypted\n(i.e. file extensions .qcm0/.qcm1/.qcm2)!","quikCryption Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					return(false);
				}
				// The last character is the mode digit, so it is one of "0", "1" or "2" after the
				// check above.
				keyfileStatus=txtSource.Text.Substring(txtSource.Text.Length - 1);


				//	Find the stripped filename in the path
				int i=-1,j=0;
				while(txtSource.Text.IndexOf(Path.DirectorySeparatorChar,j) != -1)
				{
					i=txtSource.Text.IndexOf(Path.DirectorySeparatorChar,j);
					j=i+1;
				}

				//	Strip 5 characters off the filename i.e. remove .qcm0/.qcm1/.qcm2
				string originalFile = txtSource.Text.Substring(0,txtSource.Text.Length - 5);
				// The keyfile and the temporary output are looked for beside the encrypted file,
				// using the full path with the extension removed. Example: "C:\docs\a.txt.qcm1"
				// gives "C:\docs\a.txt.qkf" and "C:\docs\a.txt.qtmp".
				string decryptionKeyfile = originalFile + ".qkf";
				string decryptionFile = originalFile + ".qtmp";
				// From here on originalFile is the bare name, so the final rename puts the result
				// in the current directory.
				originalFile=originalFile.Substring(i+1);

				//	Create new RijndaelManaged object with default options
				RijndaelManaged rijndael = new RijndaelManaged();
				byte[] Key = new byte[32];
				byte[] IV = new byte[16];

				//	Prompt for passphrase only when necessary
				if(keyfileStatus == "0"  || keyfileStatus == "1")
				{
					quikCryptPasswd quikPasswd= new quikCryptPasswd();
					if(quikPasswd.ShowDialog()==DialogResult.OK)
						quikCryptPassword = quikPasswd.Password;
					else
						quikCryptPassword = null;
				}

				if(keyfileStatus == "0")
				{
					//	Use the passphrase, truncated or padded to 8 characters
					if(quikCryptPassword != null)
					{
						if(quikCryptPassword.Length>8)
							quikCryptPassword = quikCryptPassword.Substring(0,8);
						else if(quikCryptPassword.Length < 8)
						{
							int difference = 8 - quikCryptPassword.Length;
							for(int var=0;var<difference;var++)
							{
								quikCryptPassword = quikCryptPassword + var;
							}
						}

						UnicodeEncoding unicode = new UnicodeEncoding();
						Key = unicode.GetBytes(quikCryptPassword);
						IV = unicode.GetBytes(quikCryptPassword);
					}
					else
					{
						MessageBox.Show("Invalid password!","quikCryption Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
						return(false);
					}

				}

				else if(keyfileStatus == "1")
				{
					//	Make sure the keyfile is present
					if(File.Exists(decryptionKeyfile))
					{
						if(quikCryptPassword != null)
						{
							if(quikCryptPassword.Length>8)
								quikCryptPassword = quikCryptPassword.Substring(0,8);
							else if(quikCryptPassword.Length < 8)
							{
								int difference = 8 - quikCryptPassword.Length;
								for(int var=0;var<difference;var++)
								{
									quikCryptPassword = quikCryptPassword + var;
								}
							}
						
							UnicodeEncoding unicode = new UnicodeEncoding();
							Key = unicode.GetBytes(quikCryptPassword);

							FileStream keyfileStream = new FileStream(decryptionKeyfile, FileMode.Open);
							// Reads the 16 IV bytes that EncryptFile stored for mode "1"; the key
							// is rebuilt from the password by the same 8-character rule.
							keyfileStream.Read(IV,0,IV.Length);
							keyfileStream.Close();

						}
						else
						{
							MessageBox.Show("Invalid password!","quikCryption Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
							return(false);
						}
					}
					else
					{
						MessageBox.Show("The keyfile "+decryptionKeyfile+" was not found!","quikCryption Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
						return(false);
					}

				}

				//	A-OK for Decryption with the keyfile
				else
				{

					if(File.Exists(decryptionKeyfile))
					{
						//	Read from keyfile
						FileStream keyFile = new FileStream(decryptionKeyfile, FileMode.Open);

						keyFile.Seek(0,System.IO.SeekOrigin.Begin);
						// Buffer size 48 = 32 key bytes + 16 IV bytes, the layout EncryptFile
						// writes for mode "2".
						byte[] keyFileBuffer = new byte[48];
						keyFile.Read(keyFileBuffer,0,keyFileBuffer.Length);

						// Extract key from beginning of keyFileBuffer
						for(int varOne=0;varOne<32;varOne++)
						{
							Key[varOne]=keyFileBuffer[varOne];
						}

						//	Extract iv from end of keyFileBuffer
						for(int varTwo=0;varTwo<16;varTwo++)
						{
							IV[varTwo]=keyFileBuffer[varTwo+32];
						}
						keyFile.Close();
					}
						//	If the keyfile doesn't exist
					else
					{
						MessageBox.Show("The keyfile "+decryptionKeyfile+" was not found!","quikCryption Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
						return(false);
					}

				}

				// The decryptor undoes the encryption only when the Key and IV equal those used to
				// encrypt.
				FileStream encryptedFile = new FileStream(txtSource.Text, FileMode.Open);
				CryptoStream decryptStream = new CryptoStream(encryptedFile, rijndael.CreateDecryptor(Key,IV), CryptoStreamMode.Read); 
				FileStream sourceFile = new FileStream(decryptionFile ,FileMode.Create);
				int temp;
				// A wrong key or IV usually surfaces here, as a padding error while reading the
				// last block.
				try
				{
					while((temp=decryptStream.ReadByte())!=-1)
					{
						sourceFile.WriteByte((byte)temp);
					}
				}
				catch
				{
					//Clean up
					sourceFile.Close();
					encryptedFile.Close();
					// The partly written temporary file is removed so that no corrupt plaintext
					// stays behind.
					if(File.Exists(decryptionFile))
						File.Delete(decryptionFile);

					MessageBox.Show("File decryption processing failed!","quikCryption Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					return(false);
				}


				sourceFile.Close();
				// The plain output is closed before the encrypted streams so that it is complete
				// before the rename.
				decryptStream.Close();
				encryptedFile.Close();
				rijndael.Clear();

				//	Rename file to its original name
				if(File.Exists(originalFile))
					File.Delete(originalFile);

				// Any existing file with the original name was deleted just above, because
				// File.Move fails when the destination exists.
				File.Move(decryptionFile, originalFile);

				MessageBox.Show("File decryption complete.","quikCryption 1.0.4",MessageBoxButtons.OK,MessageBoxIcon.Information);
				return(true);
			}
			catch
			{
				MessageBox.Show("File decryption processing failed!","quikCryption Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return(false);
			}
		}

		/// <summary>
		/// This function extracts the filename and calculates the filename
		/// for output
		/// </summary>
		private void GetTentativeOutput()
		{
			try
			{
				//	Find the stripped filename in the path
				int i=-1,j=0;
				while(txtSource.Text.IndexOf(Path.DirectorySeparatorChar,j) != -1)
				{
					i=txtSource.Text.IndexOf(Path.DirectorySeparatorChar,j);
					j=i+1;
				}
				
				// Predicts the same name EncryptFile will create, using the current combo
				// selection for the digit.
				if(radioBtnEncrypt.Checked == true)
				{
					string keyfileStatus="0";
					if(((string)(cmbKeyfile.SelectedItem)) == "Both password and keyfile")
						keyfileStatus="1";
					if(((string)(cmbKeyfile.SelectedItem)) == "Generate keyfile only")
						keyfileStatus="2";

					lblOutput.Text = txtSource.Text.Substring(i+1);
					lblOutput.Text = "Output: \"" + lblOutput.Text + ".qcm" + keyfileStatus + "\"";
				}
				else
				{
					// Drops the 5-character extension and then the directory. Example:
					// "C:\docs\a.txt.qcm1" previews as "a.txt". For a shorter path the exception
					// is swallowed and the label stays as it was.
					lblOutput.Text=txtSource.Text.Substring(0,txtSource.Text.Length - 5);
					lblOutput.Text = lblOutput.Text.Substring(i+1);
					lblOutput.Text = "Output: \"" + lblOutput.Text + "\"";
				}

				toolTips.SetToolTip(lblOutput,lblOutput.Text);
			}
			catch
			{

			}

		}

		/// <summary>
		/// This function gets the stored options for the quikCryption 1.0.4
		/// and sets the control accordingly
		/// </summary>
		private void GetOptions()
		{
			// A missing key returns null, and every option then falls back to its default in the
			// else branch.
			RegistryKey quikCryptionKey=Registry.LocalMachine.OpenSubKey("SOFTWARE\\cryptvendor.example\\quikCryption");

			if(quikCryptionKey != null)
			{
				if(quikCryptionKey.GetValue("DefaultMode")!=null)
				{
					if(quikCryptionKey.GetValue("DefaultMode").ToString() == "1")
						chkDefaultMode.Checked = true;
					else
						chkDefaultMode.Checked = false;
				}
				else
					chkDefaultMode.Checked = false;

				if(quikCryptionKey.GetValue("DeleteSource")!=null)
				{
					if(quikCryptionKey.GetValue("DeleteSource").ToString() == "1")
						chkDelete.Checked = true;
					else
						chkDelete.Checked = false;
				}
				else
					chkDelete.Checked = false;

				// Values are compared as strings; a missing or unknown value selects "Generate
				// keyfile only", the same default used when the key is absent.
				if(quikCryptionKey.GetValue("UseOfKeyfile")!=null)
				{
					if(quikCryptionKey.GetValue("UseOfKeyfile").ToString() == "2")
						cmbKeyfile.SelectedItem="Generate keyfile only";
					else if(quikCryptionKey.GetValue("UseOfKeyfile").ToString() == "1")
						cmbKeyfile.SelectedItem="Both password and keyfile";
					else if(quikCryptionKey.GetValue("UseOfKeyfile").ToString() == "0")
						cmbKeyfile.SelectedItem="Prompt for password only";
					else
						cmbKeyfile.SelectedItem="Generate keyfile only";
				}
				else
					cmbKeyfile.SelectedItem="Generate keyfile only";
				quikCryptionKey.Close();
			}

			else
			{
				chkDefaultMode.Checked = false;
				chkDelete.Checked = false;
				cmbKeyfile.SelectedItem="Generate keyfile only";
			}
		}

		/// <summary>
		/// This function resets the text box and calls GetOptions() to reset the main
		/// part of the quikCryption 1.0.4 control interface
		/// </summary>
		private void ResetControls(int tabPage)
		{
			//Reset options
			GetOptions();

			//Reset passphrase string
			quikCryptPassword=null;

			//Reset source browse button
			btnSource.Image=imglstbtnSource.Images[0];

			//Reset text controls
			txtSource.Text="";
			// Clearing txtSource fires TextChanged, which enables btnOK and fills the preview; the
			// label and button are therefore reset after that change.
			lblOutput.Text="";
			toolTips.SetToolTip(lblOutput,"");

			//Reset radio buttons
			radioBtnEncrypt.Checked=(chkDefaultMode.Checked)?(false):(true);
			radioBtnDecrypt.Checked=(chkDefaultMode.Checked)?(true):(false);

			//Reset OK button
			btnOK.Text=(chkDefaultMode.Checked)?("Decrypt"):("Encrypt");
			// Must come after GetOptions and the txtSource change, whose change handlers all set
			// Enabled to true.
			btnOK.Enabled=false;
			btnOK.Visible=true;

				//Output label is updated here
				if(tabPage == 0)
				{
					lblOutput.Text="Output: ";
				}

				//Options reset and Save button
				else if(tabPage == 1)
				{
					btnOK.Text="Save";
				}

				//Help screen with Launch button
				else if(tabPage == 2)
				{
					// The help tab has no unsaved state, so its button is enabled at once.
					btnOK.Text="Launch";
					btnOK.Enabled=true;
				}

				//About screen without Launch button
				else
				{
					// With the button hidden and its text empty, tabControl_Click finds nothing
					// pending when the user leaves this tab.
					btnOK.Visible=false;
					btnOK.Text="";

				}

		}

	}
}
