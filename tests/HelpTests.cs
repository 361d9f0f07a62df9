/*
 * Checks that OK on the Help tab opens the help dialog showing the tab's own text, and that the
 * main window stays usable once the dialog is cancelled.
 */
using System.Windows.Forms;
using Xunit;

namespace quikCryption.Tests
{
	public class HelpTests
	{
		[Fact]
		public void LaunchShowsTheHelpTextAndReturns()
		{
			string shown = null;
			Ui.Run(ui =>
			{
				ui.Tab(2);
				ui.Answer(help =>
				{
					shown = help.Controls.Find("txtHelp", true)[0].Text;
					((Button)help.CancelButton).PerformClick();
				});
				ui.Click("btnOK");
				Assert.Equal(ui.Get<TextBox>("txtHelp").Text, shown);
				Assert.True(ui.Get<Button>("btnOK").Enabled);
			});
			Assert.Contains("Serial number:", shown);
		}
	}
}
