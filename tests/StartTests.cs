/*
 * Check the main window at start, options saved and read back on the next start, the mode picked
 * from a file named on the command line, the guard on leaving unsaved options, the About tab and
 * the browse picture.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace quikCryption.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsFourTabsInEncryptMode()
		{
			Ui.Run(ui =>
			{
				Assert.Equal(4, ui.Get<TabControl>("tabControl").TabCount);
				Assert.True(ui.Get<RadioButton>("radioBtnEncrypt").Checked);
				Assert.Equal("Encrypt", ui.Get<Button>("btnOK").Text);
			});
		}

		[Fact]
		public void SavedOptionsAreReadBackOnTheNextStart()
		{
			Ui.Run(ui =>
			{
				ui.Tab(1);
				ui.Get<CheckBox>("chkDefaultMode").Checked = true;
				ui.Get<ComboBox>("cmbKeyfile").SelectedItem = "Prompt for password only";
				ui.Click("btnOK");
			});
			// The password-only choice is stored as the string "0" under UseOfKeyfile.
			Assert.Equal("0", Registry.LocalMachine.OpenSubKey("SOFTWARE\\cryptvendor.example\\quikCryption").GetValue("UseOfKeyfile"));
			// keepOptions keeps the saved key, so this start reads it back: default mode Decrypt
			// and the password-only choice.
			Ui.Run(ui =>
			{
				Assert.True(ui.Get<RadioButton>("radioBtnDecrypt").Checked);
				Assert.Equal("Decrypt", ui.Get<Button>("btnOK").Text);
				Assert.Equal("Prompt for password only", ui.Get<ComboBox>("cmbKeyfile").SelectedItem);
			}, keepOptions: true);
			//	A file where the key's folder belongs makes the registry refuse the key, as it does a user without rights
			string vendor = Path.Combine(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"), "LocalMachine", "software", "cryptvendor.example");
			Ui refused = Ui.Run(ui =>
			{
				Directory.Delete(vendor, true);
				File.WriteAllText(vendor, "");
				ui.Tab(1);
				ui.Get<CheckBox>("chkDelete").Checked = true;
				ui.Reply(DialogResult.OK);
				try
				{
					// finally removes the blocking file even if the click throws, so later starts
					// can create the key again.
					ui.Click("btnOK");
				}
				finally
				{
					File.Delete(vendor);
				}
				// A failed save shows one message box and leaves the edited option as it was, not
				// reverted.
				Assert.True(ui.Get<CheckBox>("chkDelete").Checked);
			});
			Assert.Equal(new[] { "Application options could not be saved!" }, refused.Said);
		}

		[Fact]
		public void FileGivenAtStartPicksTheMode()
		{
			Ui.Run(ui =>
			{
				Assert.True(ui.Get<RadioButton>("radioBtnEncrypt").Checked);
				// A name without the .qcm2 extension starts in Encrypt mode, one ending in .qcm2
				// in Decrypt mode; either way it fills the source box.
				Assert.Equal("/tmp/notes.txt", ui.Get<TextBox>("txtSource").Text);
			}, "/tmp/notes.txt");
			Ui.Run(ui =>
			{
				Assert.True(ui.Get<RadioButton>("radioBtnDecrypt").Checked);
				Assert.Equal("/tmp/notes.txt.qcm2", ui.Get<TextBox>("txtSource").Text);
			}, "/tmp/notes.txt.qcm2");
			string shown = null;
			// A name with no extension, naming no existing file, is still copied into the source
			// box.
			Ui.Run(ui => shown = ui.Get<TextBox>("txtSource").Text, "abc");
			Assert.Equal("abc", shown);
		}

		[Fact]
		public void LeavingUnsavedOptionsAsksFirst()
		{
			Ui ran = Ui.Run(ui =>
			{
				ui.Tab(1);
				ui.Get<CheckBox>("chkDelete").Checked = true;
				ui.Reply(DialogResult.No);
				ui.Tab(0);
				// No keeps the Options tab selected; Yes lets the switch happen and discards the
				// unsaved change.
				Assert.Equal(1, ui.Get<TabControl>("tabControl").SelectedIndex);
				ui.Reply(DialogResult.Yes);
				ui.Tab(0);
				Assert.Equal(0, ui.Get<TabControl>("tabControl").SelectedIndex);
				Assert.False(ui.Get<CheckBox>("chkDelete").Checked);
			});
			Assert.Equal("Application options have not been saved. Proceed?", ran.Said[0]);
		}

		[Fact]
		public void AboutShowsPictureWithoutOkButton()
		{
			Ui.Run(ui =>
			{
				ui.Tab(3);
				Assert.False(ui.Get<Button>("btnOK").Visible);
				Assert.Equal(48, ui.Get<PictureBox>("pictureBoxAbout").Image.Width);
				// Only checks that the link click raises no error that would fail the run.
				ui.Raise(ui.Get<LinkLabel>("linkLabelHomePage"), "OnClick", EventArgs.Empty);
			});
		}

		[Fact]
		public void BrowseFillsSourceFileAndCloseEnds()
		{
			string picked = Path.Combine(Ui.Folder(), "notes.txt.qcm2");
			File.WriteAllText(picked, "");
			Ui ran = Ui.Run(ui =>
			{
				ui.Get<RadioButton>("radioBtnDecrypt").Checked = true;
				PictureBox browse = ui.Get<PictureBox>("btnSource");
				// btnSource is a picture used as a button, so it gets the mouse events a real
				// click brings before OnClick opens the file dialog.
				ui.Raise(browse, "OnMouseEnter", EventArgs.Empty);
				ui.Raise(browse, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
				ui.Answer(dialog =>
				{
					ComboBox[] boxes = dialog.Controls.OfType<ComboBox>().ToArray();
					Assert.Contains(boxes, box => box.Text.StartsWith("quikCryption files"));
					// The editable DropDown combo is the file-name box; the other shows the
					// quikCryption filter.
					boxes.First(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = picked;
					dialog.Controls.OfType<Button>().First(button => button.Text == "Open").PerformClick();
				});
				ui.Raise(browse, "OnClick", EventArgs.Empty);
				Assert.Equal(picked, ui.Get<TextBox>("txtSource").Text);
				ui.Click("btnClose");
				Assert.True(ui.Main.IsDisposed);
			});
			Assert.Equal("Select source file", ran.Said[0]);
		}
	}
}
