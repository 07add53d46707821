using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using bravitix;
using CustomTreeView;

namespace Example
{
	/// <summary>
	/// A CustomTreeView with a few nodes and the host's context menu: each item calls the
	/// control's Click* method, and the control's events run the matching helpers. Delete is also
	/// on the toolbar, linked to its menu item.
	/// </summary>
	public class TreeForm : Form
	{
		private readonly CustomTreeView.CustomTreeView tree = new CustomTreeView.CustomTreeView();
		private readonly CMenuItem deleteItem = new CMenuItem();
		private int added;

		public TreeForm(bool rightToLeft)
		{
			Text = "CustomTreeView";
			Width = 400;
			Height = 400;
			tree.Dock = DockStyle.Fill;
			tree.Mirrored = rightToLeft;
			tree.MultipleSelection = true;

			CustomTreeNode root = new CustomTreeNode { Text = "Codeplug", ID = "0", Tag = "folder", Type = "folder", Enabled = true };
			tree.Nodes.Add(root);
			tree.m_NodesForMultipleSelection.Add(root);
			foreach (string name in new[] { "Zones", "Channels", "Contacts" })
			{
				CustomTreeNode node = null;
				tree.AddHelper(root, name, "item", name.Substring(0, 1), name, 0, name != "Contacts", ref node, true);
			}

			ToolBar toolbar = new ToolBar();
			ToolBarButton deleteButton = new ToolBarButton("Delete");
			toolbar.Buttons.Add(deleteButton);
			toolbar.ButtonClick += (s, e) => tree.ClickDelete(tree.SelectedNodes);
			deleteItem.Text = "Delete";
			deleteItem.LinkedToolbarButton = deleteButton;

			ContextMenu menu = new ContextMenu();
			menu.MenuItems.Add(Item("Add", () => tree.ClickAdd(tree.SelectedNodes)));
			deleteItem.Click += (s, e) => tree.ClickDelete(tree.SelectedNodes);
			menu.MenuItems.Add(deleteItem);
			menu.MenuItems.Add(Item("Rename", () => tree.ClickRename(tree.SelectedNodes)));
			menu.MenuItems.Add(Item("Sort by name", () => tree.ClickSortByName(tree.SelectedNodes)));
			menu.MenuItems.Add(Item("Sort by type", () => tree.ClickSortByType(tree.SelectedNodes)));
			// The root can't be deleted: its menu item and toolbar button follow the selection.
			menu.Popup += (s, e) => deleteItem.Enabled = !tree.SelectedNodes.Contains(root);
			tree.ContextMenu = menu;

			tree.Add += (s, e) =>
			{
				CustomTreeNode node = null;
				added++;
				tree.AddHelper(Folder(e), "New node " + added, "item", "N", "new" + added, 0, true, ref node, true);
			};
			tree.Delete += (s, e) =>
			{
				if (!e.selectedNodes.Contains(root))
					tree.DeleteHelper(e.selectedNodes, null);
			};
			tree.Rename += (s, e) => tree.RenameHelper(Folder(e), null);
			tree.SortByName += (s, e) => tree.SortByNameHelper(Folder(e));
			tree.SortByType += (s, e) => tree.SortByPropertyHelper(Folder(e));
			tree.DragDrop += (s, e) => tree.DropHelper(tree.SelectedNodes, (CustomTreeNode)tree.GetNodeAt(tree.PointToClient(new Point(e.X, e.Y))));

			Controls.Add(tree);
			Controls.Add(toolbar);
		}

		private static MenuItem Item(string text, Func<bool> click)
		{
			CMenuItem item = new CMenuItem { Text = text };
			item.Click += (s, e) => click();
			return item;
		}

		/// <summary>
		/// The node an operation works on: the first selected node, or the root.
		/// </summary>
		private CustomTreeNode Folder(CustomTreeView.CustomTreeView.OperateEventArgs e)
		{
			ArrayList nodes = e.selectedNodes;
			return (nodes != null && nodes.Count > 0) ? (CustomTreeNode)nodes[0] : (CustomTreeNode)tree.Nodes[0];
		}
	}
}
