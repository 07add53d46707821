using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using resource_handler;

namespace custom_message
{
	/// <summary>
	/// A modal dialog showing the message of an error number from the resources (the string
	/// named ERROR_ and the number), titled "application name - title", with an OK button.
	/// </summary>
	public class CMsgDialog : Form
	{
		public const string MESSAGE_PREFIX = "ERROR_";

		private Label LBL_MESSAGE;
		private PictureBox pictureIcon;
		private Button BUTTON_OK;

		/// <param name="titleId">Name of the title string.</param>
		/// <param name="messageId">The error number whose message is shown.</param>
		/// <param name="details">Text shown below the message; null for none.</param>
		/// <param name="isWarning">A warning icon when true, an information icon otherwise.</param>
		/// <param name="resources">The strings of the current language.</param>
		/// <param name="appNameId">Name of the application name string.</param>
		public CMsgDialog(string titleId, int messageId, string details, bool isWarning, CResourceHandler resources, string appNameId)
		{
			InitializeComponent();
			Text = resources.GetString(appNameId) + " - " + resources.GetString(titleId);
			string message = resources.GetString(MESSAGE_PREFIX + messageId.ToString(CultureInfo.InvariantCulture));
			LBL_MESSAGE.Text = (details == null) ? message : message + "\n\n" + details;
			pictureIcon.Image = (isWarning ? SystemIcons.Warning : SystemIcons.Information).ToBitmap();
			BUTTON_OK.Text = resources.GetString("BUTTON_OK");
		}

		private void InitializeComponent()
		{
			this.LBL_MESSAGE = new Label();
			this.pictureIcon = new PictureBox();
			this.BUTTON_OK = new Button();
			this.SuspendLayout();
			this.pictureIcon.Location = new Point(16, 16);
			this.pictureIcon.Size = new Size(32, 32);
			this.LBL_MESSAGE.Location = new Point(64, 16);
			this.LBL_MESSAGE.Size = new Size(300, 90);
			this.BUTTON_OK.DialogResult = DialogResult.OK;
			this.BUTTON_OK.Location = new Point(289, 112);
			this.BUTTON_OK.Size = new Size(75, 27);
			this.AcceptButton = this.BUTTON_OK;
			this.ClientSize = new Size(380, 150);
			this.Controls.Add(this.pictureIcon);
			this.Controls.Add(this.LBL_MESSAGE);
			this.Controls.Add(this.BUTTON_OK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
