/*
 * Drive keyfile encryption through the main window: output gets the .qcm2 extension and a .qkf
 * keyfile lands in the current folder, decryption needs both, and failed decryptions leave the
 * folder as it was.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace quikCryption.Tests
{
	public class KeyfileTests
	{
		[Fact]
		public void EncryptByFullPathDeletesSourceAndDecryptRestoresIt()
		{
			// Ui.Run later switches to a fresh current folder, so the source sits elsewhere and
			// the relative names below show where outputs land.
			string source = Path.Combine(Ui.Folder(), "notes.txt");
			// Zero, 255 and CR LF bytes check that the round trip is byte-exact.
			byte[] original = { 1, 2, 3, 0, 255, 13, 10, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75 };
			File.WriteAllBytes(source, original);
			Ui ran = Ui.Run(ui =>
			{
				ui.Tab(1);
				ui.Get<CheckBox>("chkDelete").Checked = true;
				ui.Click("btnOK");
				ui.Tab(0);
				ui.Get<TextBox>("txtSource").Text = source;
				Assert.Equal("Output: \"notes.txt.qcm2\"", ui.Get<Label>("lblOutput").Text);
				// Answers the completion message box shown after encryption.
				ui.Reply(DialogResult.OK);
				ui.Click("btnOK");
				Assert.False(File.Exists(source));
				Assert.Equal(48, new FileInfo("notes.txt.qkf").Length);
				ui.Reply(DialogResult.OK);
				ui.Crypt("Decrypt", "notes.txt.qcm2");
				Assert.Equal(original, File.ReadAllBytes("notes.txt"));
			});
			Assert.Equal(new[] { "File encryption complete.", "File decryption complete." }, ran.Said);
		}

		[Fact]
		public void BareFileNameKeepsItsWholeName()
		{
			Ui.Run(ui =>
			{
				File.WriteAllText("notes.txt", "plain text");
				ui.Reply(DialogResult.OK);
				ui.Crypt("Encrypt", "notes.txt");
				Assert.True(File.Exists("notes.txt.qcm2"));
				Assert.True(File.Exists("notes.txt.qkf"));
			});
		}

		[Fact]
		public void DecryptErrorsWriteNothing()
		{
			Ui ran = Ui.Run(ui =>
			{
				File.WriteAllText("notes.txt", "plain text");
				File.WriteAllText("notes.txt.qcm2", "no keyfile beside it");
				ui.Reply(DialogResult.OK);
				ui.Crypt("Decrypt", "notes.txt");
				ui.Reply(DialogResult.OK);
				ui.Crypt("Decrypt", "notes.txt.qcm2");
				ui.Reply(DialogResult.OK);
				ui.Crypt("Decrypt", "missing.txt.qcm2");
				// Only the two prepared files remain: none of the three refusals wrote output,
				// keyfile or temporary file.
				Assert.Equal(new[] { "notes.txt", "notes.txt.qcm2" }, Directory.GetFiles(".").Select(Path.GetFileName).OrderBy(f => f));
			});
			Assert.StartsWith("This file does not appear to be quikCryption encrypted", ran.Said[0]);
			Assert.Equal("The keyfile notes.txt.qkf was not found!", ran.Said[1]);
			Assert.Equal("Source file not found!", ran.Said[2]);
		}
	}
}
