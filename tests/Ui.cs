using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace quikCryption.Tests
{
	/// <summary>
	/// Starts the program through frmMain.Main in a fresh current folder, runs a test's steps
	/// once the main window shows, and answers the modal dialogs that the steps open.
	/// </summary>
	public class Ui
	{
		public Form Main;
		public List<string> Said = new List<string>();
		Queue<Action<Form>> answers = new Queue<Action<Form>>();

		static Ui()
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Folder());
		}

		public static string Folder()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		public static Ui Run(Action<Ui> steps, string arg = null, bool keepOptions = false)
		{
			Environment.CurrentDirectory = Folder();
			if(!keepOptions)
				Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\cryptvendor.example\\quikCryption", false);
			Ui ui = new Ui();
			Exception failure = null;
			Timer start = new Timer(), answer = new Timer();
			start.Interval = answer.Interval = 50;
			start.Tick += delegate
			{
				if(Application.OpenForms["frmMain"] == null || !Application.OpenForms["frmMain"].Visible)
					return;
				start.Stop();
				ui.Main = Application.OpenForms["frmMain"];
				try
				{
					steps(ui);
				}
				catch(Exception e)
				{
					failure = e;
				}
				if(!ui.Main.IsDisposed)
					ui.Main.Close();
			};
			answer.Tick += delegate
			{
				try
				{
					ui.Answer();
				}
				catch(Exception e)
				{
					failure = failure ?? e;
					answer.Stop();
					foreach(Form f in Application.OpenForms.Cast<Form>().ToList())
						f.Close();
				}
			};
			start.Start();
			answer.Start();
			typeof(frmMain).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { arg == null ? new string[0] : new string[] { arg } });
			start.Dispose();
			answer.Dispose();
			if(failure != null)
				throw new Exception("test step failed", failure);
			Assert.Empty(ui.answers);
			return ui;
		}

		void Answer()
		{
			foreach(Form f in Application.OpenForms.Cast<Form>().ToList())
			{
				if(f == Main || Main == null || !f.Visible)
					continue;
				FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				Said.Add(text != null ? (string)text.GetValue(f) : f.Text);
				Assert.NotEmpty(answers);
				answers.Dequeue()(f);
				return;
			}
		}

		public T Get<T>(string name) where T : Control
		{
			return (T)Main.Controls.Find(name, true)[0];
		}

		/// <summary>Selects a tab the way a click on it does</summary>
		public void Tab(int index)
		{
			TabControl tabs = Get<TabControl>("tabControl");
			tabs.SelectedIndex = index;
			Raise(tabs, "OnClick", EventArgs.Empty);
		}

		/// <summary>Raises a control's event the way the mouse does</summary>
		public void Raise(Control control, string method, EventArgs e)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		/// <summary>Saves a use of keyfile/password on the Options tab and returns to the quikCrypt tab</summary>
		public void UseOfKeyfile(string item)
		{
			Tab(1);
			Get<ComboBox>("cmbKeyfile").SelectedItem = item;
			Click("btnOK");
			Tab(0);
		}

		/// <summary>Encrypts or decrypts a file from the quikCrypt tab</summary>
		public void Crypt(string mode, string file)
		{
			Get<RadioButton>("radioBtn" + mode).Checked = true;
			Get<TextBox>("txtSource").Text = file;
			Click("btnOK");
		}

		public void Click(string button)
		{
			Get<Button>(button).PerformClick();
		}

		/// <summary>The next dialog is closed with this result</summary>
		public void Reply(DialogResult result)
		{
			answers.Enqueue(f => f.DialogResult = result);
		}

		/// <summary>The next dialog is the password prompt: type the password and press OK</summary>
		public void Password(string password)
		{
			answers.Enqueue(f => { f.Controls.Find("txtPassword", true)[0].Text = password; ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick(); });
		}

		public void Answer(Action<Form> answer)
		{
			answers.Enqueue(answer);
		}
	}
}
