/*
 * Extends the WinForms menu item with a string ID, a checkbox flag and an optional linked toolbar
 * button whose enabled state follows the item's.
 */
using System;
using System.Windows.Forms;

namespace bravitix
{
	public class CMenuItem : MenuItem
	{
		public System.Windows.Forms.ToolBarButton LinkedToolbarButton;
		private String m_strID;
		public bool m_bIsCheckBox;
		public CMenuItem()
		{
			m_strID = null;
			m_bIsCheckBox = false;
		}

		/// <summary>
		/// Hides the base property rather than overriding it, so the linked button is updated only
		/// when the value is set through a CMenuItem-typed reference.
		/// </summary>
		public new bool Enabled 
		{
			get 
			{
				return base.Enabled;
			}
			set 
			{
				base.Enabled = value;
				if (LinkedToolbarButton != null) 
				{
					LinkedToolbarButton.Enabled = value;
				}
			}
		}

		public string ID
		{
			get 
			{
				return m_strID;
			}
			set 
			{
				m_strID = value;
			}
		}

		public bool CheckBoxMenu
		{
			get 
			{
				return m_bIsCheckBox;
			}
			set 
			{
				m_bIsCheckBox = value;
			}
		}

	}
}
