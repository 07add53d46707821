/*
 * Adds a type string, an ID string, an enabled flag and a position to the WinForms tree node, and
 * defines a field bundle that carries a parent node with text, tag, type, ID, image index and
 * enabled flag.
 */
using System;
using System.Windows.Forms;


namespace CustomTreeView
{
	public class CustomTreeNode : System.Windows.Forms.TreeNode
	{
		private String type;
		private String id;
		public bool Enabled;
		/// <summary>
		/// Stays -1 until Position is assigned.
		/// </summary>
		private int position = -1;
		public CustomTreeNode()
		{
		}
		public String Type 
		{
			get 
			{
				return type;
			}
			set 
			{
				type = value;
			}
		}
		public String ID
		{
			get 
			{
				return id;
			}
			set 
			{
				id = value;
			}
		}
		public int Position
		{
			get 
			{
				return this.position;
			}
			set 
			{
				this.position = value;
			}
		}
	}

	public class DataForAddHelper
	{
		public CustomTreeNode tnParent;
		public String sText;
		public String sTag;
		public String sType;
		public String sID;
		public int uiImageIndex;
		public bool bEnabled;
	}
}
