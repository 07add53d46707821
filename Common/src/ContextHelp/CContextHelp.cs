using System.Windows.Forms;

namespace ContextHelp
{
	/// <summary>
	/// Opens topics of the program's help file.
	/// </summary>
	public class CContextHelp
	{
		private readonly string helpFile;

		public CContextHelp(string helpFile)
		{
			this.helpFile = helpFile;
		}

		/// <summary>
		/// Opens the topic (a page path inside the help file) through WinForms' Help.
		/// </summary>
		public virtual void ShowHelp(string topic)
		{
			Help.ShowHelp(null, helpFile, HelpNavigator.Topic, topic);
		}
	}
}
