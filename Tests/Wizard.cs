using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ContextHelp;
using custom_exception;
using RegistryAccess;
using resource_handler;
using WizControls;

namespace Tests
{
	/// <summary>
	/// Opens a WizardForm as the host does, with the host's delegates, and works its buttons.
	/// </summary>
	internal class Wizard : IDisposable
	{
		internal class Help : CContextHelp
		{
			public readonly List<string> Topics = new List<string>();
			public Help() : base("help.chm") { }
			public override void ShowHelp(string topic) { Topics.Add(topic); }
		}

		public readonly WizardForm Form;
		public readonly Help ContextHelp = new Help();
		public readonly Dictionary<string, string> Devices = new Dictionary<string, string> { { "SN00000001", "127.0.0.1" } };
		public readonly List<string> Sent = new List<string>();
		public string Region = "EM";
		public readonly List<WizPage> Shown = new List<WizPage>();
		public readonly List<string> Unexpected = new List<string>();
		private readonly Queue<Action<Form>> modals = new Queue<Action<Form>>();
		private readonly Timer modalTimer = new Timer { Interval = 50 };

		internal static CResourceHandler Resources
		{
			get { return new CResourceHandler(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "en.txt")); }
		}

		public Wizard()
		{
			Installer.WriteDefaults();
			new CRegistryAccess().VerifyUserProfile();
			Form = new WizardForm(Resources, "en", new CLanguageSettings(), ContextHelp);
			Form.ConnectedDeviceFunction = (out Dictionary<string, string> devices) => devices = Devices;
			Form.EnableDeviceFunction = (ip, rsn, features) => Sent.Add("enable " + ip + " " + rsn + " " + string.Join(",", features.Values));
			Form.DisableDeviceFunction = (ip, rsn, aid, group) => Sent.Add("disable " + ip + " " + rsn + " " + aid + " " + group);
			Form.RegionFunction = (out string region) => region = Region;
			Form.Controls["activePanel"].ControlAdded += (s, e) => Shown.Add((WizPage)e.Control);
			modalTimer.Tick += (s, e) => HandleModal();
			modalTimer.Start();
		}

		/// <summary>
		/// What to do with the next modal dialog that opens over the wizard.
		/// </summary>
		public void WhenModal(Action<Form> action)
		{
			modals.Enqueue(action);
		}

		/// <summary>
		/// The next modal dialog is a message: its text is kept and it is closed.
		/// </summary>
		public void WhenMessage(List<string> messages)
		{
			WhenModal(dialog =>
			{
				foreach (Control control in dialog.Controls)
				{
					if (control is Label) messages.Add(control.Text);
				}
				dialog.Close();
			});
		}

		/// <summary>
		/// A modal dialog no test asked for is closed and kept in Unexpected, so no test hangs.
		/// </summary>
		private void HandleModal()
		{
			foreach (Form open in Application.OpenForms)
			{
				if (open.Modal && open.Visible)
				{
					if (modals.Count > 0)
					{
						modals.Dequeue()(open);
					}
					else
					{
						Unexpected.Add(open.Text);
						open.Close();
					}
					return;
				}
			}
		}

		public T Start<T>(Func<WizardForm, T> first) where T : WizPage
		{
			T page = first(Form);
			Form.SetFirstPage(page);
			Form.Show();
			Application.DoEvents();
			return page;
		}

		public Button Button(string name)
		{
			return (Button)Form.Controls[name];
		}

		public WizPage Page
		{
			get { return (WizPage)Form.Controls["activePanel"].Controls[0]; }
		}

		public T Control<T>(string name) where T : Control
		{
			return (T)Page.Controls.Find(name, true)[0];
		}

		public void Continue()
		{
			Button("BUTTON_CONTINUE").PerformClick();
		}

		public void Back()
		{
			Button("BUTTON_BACK").PerformClick();
		}

		/// <summary>
		/// Continue, when it ends in the wizard's error: the error's number.
		/// </summary>
		public uint ContinueFails()
		{
			try
			{
				Continue();
			}
			catch (CCustomException error)
			{
				return error.ErrorID;
			}
			throw new InvalidOperationException("Continue did not fail on " + Page.PageName);
		}

		public void Dispose()
		{
			modalTimer.Dispose();
			Form.Dispose();
			ValleNor.OrderLookup.Clear();
			Xunit.Assert.Empty(Unexpected);
		}
	}
}
