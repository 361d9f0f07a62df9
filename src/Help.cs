/*
 * Read-only help dialog that, on load, copies the text of its owner's txtHelp control into its own
 * scrolling box; Close is the cancel button, so Escape also dismisses it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace quikCryption
{
	/// <summary>
	/// quikCryption help window, launched from the Help tab of frmMain
	/// </summary>
	public class Help : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtHelp;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public Help()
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

		private void InitializeComponent()
		{
			this.txtHelp = new System.Windows.Forms.TextBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtHelp
			// 
			this.txtHelp.Location = new System.Drawing.Point(8, 8);
			this.txtHelp.Multiline = true;
			this.txtHelp.Name = "txtHelp";
			this.txtHelp.ReadOnly = true;
			this.txtHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtHelp.Size = new System.Drawing.Size(480, 320);
			this.txtHelp.TabIndex = 1;
			this.txtHelp.Text = "";
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(413, 336);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "Close";
			// 
			// Help
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(496, 368);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.txtHelp);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Help";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "quikCryption Help";
			this.Load += new System.EventHandler(this.Help_Load);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Show the help text of the owner's Help tab
		/// </summary>
		private void Help_Load(object sender, System.EventArgs e)
		{
			// Needs an Owner holding a control named txtHelp at any depth; with none, indexing the
			// empty Find result throws.
			txtHelp.Text = Owner.Controls.Find("txtHelp",true)[0].Text;
		}
	}
}
