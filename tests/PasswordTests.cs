/*
 * Cover the password modes saved on the Options tab: password only writes .qcm0 and no keyfile,
 * password with keyfile writes .qcm1 and a .qkf, and a cancelled prompt or wrong password writes
 * no output.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace quikCryption.Tests
{
	public class PasswordTests
	{
		const string Text = "first line\r\nsecond line\r\nthird line\r\n";

		[Fact]
		public void PasswordOnlyRoundTripsWithoutKeyfile()
		{
			string source = Path.Combine(Ui.Folder(), "notes.txt");
			File.WriteAllText(source, Text);
			Ui.Run(ui =>
			{
				ui.UseOfKeyfile("Prompt for password only");
				// Queued answers are used in the order dialogs open: Password fills and confirms
				// the prompt, then Reply dismisses the completion message.
				ui.Password("secret");
				ui.Reply(DialogResult.OK);
				ui.Crypt("Encrypt", source);
				Assert.False(File.Exists("notes.txt.qkf"));
				ui.Password("secret");
				ui.Reply(DialogResult.OK);
				ui.Crypt("Decrypt", "notes.txt.qcm0");
				Assert.Equal(Text, File.ReadAllText("notes.txt"));
			});
		}

		[Fact]
		public void PasswordAndKeyfileNeedBoth()
		{
			string source = Path.Combine(Ui.Folder(), "notes.txt");
			File.WriteAllText(source, Text);
			Ui ran = Ui.Run(ui =>
			{
				ui.UseOfKeyfile("Both password and keyfile");
				ui.Password("a longer secret");
				ui.Reply(DialogResult.OK);
				ui.Crypt("Encrypt", source);
				Assert.Equal(16, new FileInfo("notes.txt.qkf").Length);
				ui.Password("a longer secret");
				ui.Reply(DialogResult.OK);
				ui.Crypt("Decrypt", "notes.txt.qcm1");
				Assert.Equal(Text, File.ReadAllText("notes.txt"));
				// Removing the decrypted copy and the keyfile leaves only the .qcm1, so the last
				// decryption must stop at the missing keyfile.
				File.Delete("notes.txt");
				File.Delete("notes.txt.qkf");
				ui.Password("a longer secret");
				ui.Reply(DialogResult.OK);
				ui.Crypt("Decrypt", "notes.txt.qcm1");
				Assert.False(File.Exists("notes.txt"));
			});
			Assert.Equal("The keyfile notes.txt.qkf was not found!", ran.Said[ran.Said.Count - 1]);
		}

		[Fact]
		public void CancelledPromptWritesNothing()
		{
			Ui ran = Ui.Run(ui =>
			{
				File.WriteAllText("notes.txt", Text);
				ui.UseOfKeyfile("Prompt for password only");
				ui.Reply(DialogResult.Cancel);
				ui.Reply(DialogResult.OK);
				ui.Crypt("Encrypt", "notes.txt");
				Assert.False(File.Exists("notes.txt.qcm0"));
			});
			// Said[0] is the prompt's title, so the message after the cancelled prompt is Said[1].
			Assert.Equal("Invalid password!", ran.Said[1]);
		}

		[Fact]
		public void WrongPasswordFailsAndLeavesNoTemporaryFileThenTheRightOneDecrypts()
		{
			Ui ran = Ui.Run(ui =>
			{
				File.WriteAllText("notes.txt", Text);
				ui.UseOfKeyfile("Prompt for password only");
				ui.Password("secret");
				ui.Reply(DialogResult.OK);
				ui.Crypt("Encrypt", "notes.txt");
				ui.Password("wrong");
				ui.Reply(DialogResult.OK);
				ui.Crypt("Decrypt", "notes.txt.qcm0");
				Assert.False(File.Exists("notes.txt.qtmp"));
				// The plaintext here is the untouched original, as encryption did not delete it
				// and the failed decryption wrote nothing.
				Assert.Equal(Text, File.ReadAllText("notes.txt"));
				File.Delete("notes.txt");
				ui.Password("secret");
				ui.Reply(DialogResult.OK);
				ui.Crypt("Decrypt", "notes.txt.qcm0");
				Assert.Equal(Text, File.ReadAllText("notes.txt"));
			});
			// Said runs prompt, encryption message, prompt, failure, prompt, success, so indexes 3
			// and 5 are the two decryption results.
			Assert.Equal("File decryption processing failed!", ran.Said[3]);
			Assert.Equal("File decryption complete.", ran.Said[5]);
		}
	}
}
