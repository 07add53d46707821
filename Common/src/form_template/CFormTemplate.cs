using System.Windows.Forms;

namespace form_template
{
	/// <summary>
	/// The base of the program's dialogs. Mirrored switches the right-to-left layout; set it
	/// before the controls are created.
	/// </summary>
	public class CFormTemplate : Form
	{
		public bool Mirrored
		{
			get { return RightToLeftLayout; }
			set
			{
				RightToLeft = value ? RightToLeft.Yes : RightToLeft.No;
				RightToLeftLayout = value;
			}
		}
	}
}
