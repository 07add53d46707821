/*
 * Drives a CustomTreeView subclass on a shown form through its protected input handlers. Each test
 * starts from the same tree: Root over Alpha, Bravo and Charlie, with Delta under Charlie. The
 * tests assert on selection, colours, sorting, deletion, drag and drop, search and renaming. Ctrl
 * and Shift are faked by writing into Mono's X11 keyboard state table, and that state is cleared
 * after each click and again in Dispose, so a held modifier can't leak into another test.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CustomTreeView;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The control as shipped, on a form under Xvfb. Input goes through the control's own On*
	/// overrides, which a derived class may call.
	/// </summary>
	[Collection("Serial")]
	public class CustomTreeViewTests : IDisposable
	{
		private class Tree : CustomTreeView.CustomTreeView
		{
			/// <summary>
			/// Presses and releases at a point two pixels inside the node's left edge and at its
			/// vertical middle, so the hit test lands on that node.
			/// </summary>
			public void Click(CustomTreeNode node, MouseButtons button)
			{
				Rectangle bounds = node.Bounds;
				OnMouseDown(new MouseEventArgs(button, 1, bounds.X + 2, bounds.Y + bounds.Height / 2, 0));
				OnMouseUp(new MouseEventArgs(button, 1, bounds.X + 2, bounds.Y + bounds.Height / 2, 0));
			}
			public void Key(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
			public void Focus(bool gained) { if (gained) OnGotFocus(EventArgs.Empty); else OnLostFocus(EventArgs.Empty); }
			public void Leave() { OnDragLeave(EventArgs.Empty); }
			public void EditKey(Keys keys)
			{
				// Only the key-code bits go into wParam; for Shift|F10 that is F10, and Shift
				// travels in the keys argument alone.
				Message message = Message.Create(Handle, 0x100, (IntPtr)(int)(keys & Keys.KeyCode), IntPtr.Zero);
				ProcessCmdKey(ref message, keys);
			}
		}

		private readonly Form form = new Form();
		private readonly Tree tree = new Tree();
		private readonly CustomTreeNode root, a, b, c, d;

		public CustomTreeViewTests()
		{
			tree.Dock = DockStyle.Fill;
			// Every Ctrl and Shift test depends on multiple selection being on.
			tree.MultipleSelection = true;
			form.Controls.Add(tree);
			root = Node(null, "Root", "r");
			a = Node(root, "Alpha", "a");
			b = Node(root, "Bravo", "b");
			c = Node(root, "Charlie", "c");
			d = Node(c, "Delta", "d");
			tree.Nodes.Add(root);
			// Nodes are expanded and the form shown and pumped before any test, so Bounds, which
			// the clicks are computed from, refer to displayed rows.
			tree.ExpandAll();
			form.Show();
			Application.DoEvents();
		}

		public void Dispose()
		{
			// Released first so a test that failed mid-click can't leave Ctrl or Shift down for
			// the next one.
			SetModifiers(Keys.None);
			form.Dispose();
		}

		/// <summary>
		/// The root is built directly because AddHelper needs a parent; for children AddHelper
		/// fills node through its ref argument.
		/// </summary>
		private CustomTreeNode Node(CustomTreeNode parent, string text, string id)
		{
			CustomTreeNode node = null;
			if (parent == null)
			{
				node = new CustomTreeNode { Text = text, ID = id, Tag = "tag-" + id, Enabled = true };
			}
			else
			{
				tree.AddHelper(parent, text, "tag-" + id, "type", id, 0, true, ref node, true);
			}
			return node;
		}

		/// <summary>
		/// Mono's X11 driver answers Control.ModifierKeys from its own key state table.
		/// </summary>
		private static void SetModifiers(Keys keys)
		{
			// The fields are private and reached by name; if one is absent, GetField returns null
			// and the next call in the chain throws.
			Type xplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
			object driver = xplatUI.GetField("driver", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			object keyboard = driver.GetType().GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).GetValue(driver);
			byte[] state = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(keyboard);
			// Only Control and Shift are written, each set to 0x80 when its flag is in keys and to
			// 0 otherwise, so Keys.None releases both.
			state[(int)Keys.ControlKey] = (byte)((keys & Keys.Control) != 0 ? 0x80 : 0);
			state[(int)Keys.ShiftKey] = (byte)((keys & Keys.Shift) != 0 ? 0x80 : 0);
		}

		private void ClickWith(Keys modifiers, CustomTreeNode node)
		{
			// The release after the click is skipped if the click throws; Dispose then clears the
			// modifiers instead.
			SetModifiers(modifiers);
			tree.Click(node, MouseButtons.Left);
			SetModifiers(Keys.None);
		}

		private ArrayList Selection { get { return tree.SelectedNodes; } }

		[Fact]
		public void Click_SelectsOneNodeAndPaintsIt()
		{
			tree.Click(b, MouseButtons.Left);
			Assert.Equal(new object[] { b }, Selection.ToArray());
			Assert.Equal(SystemColors.Highlight, b.BackColor);
			tree.Click(a, MouseButtons.Left);
			Assert.Equal(new object[] { a }, Selection.ToArray());
			Assert.Equal(tree.BackColor, b.BackColor);
		}

		[Fact]
		public void CtrlClick_AddsASiblingOnlyUnderAListedParent()
		{
			tree.Click(a, MouseButtons.Left);
			ClickWith(Keys.Control, b);
			// Root isn't yet in m_NodesForMultipleSelection, so the Ctrl-click on b is ignored and
			// a stays alone.
			Assert.Equal(new object[] { a }, Selection.ToArray());

			tree.m_NodesForMultipleSelection.Add(root);
			ClickWith(Keys.Control, b);
			Assert.Equal(new object[] { a, b }, Selection.ToArray());
			// Delta's parent is Charlie, not a listed node, so it isn't added.
			ClickWith(Keys.Control, d);
			Assert.Equal(new object[] { a, b }, Selection.ToArray());
		}

		[Fact]
		public void ShiftClick_SelectsTheSiblingRange()
		{
			tree.Click(c, MouseButtons.Left);
			// From c back to a, every sibling between is taken, in tree order rather than click
			// order.
			ClickWith(Keys.Shift, a);
			Assert.Equal(new object[] { a, b, c }, Selection.ToArray());
		}

		[Fact]
		public void RightClick_SelectsANodeOutsideTheMultipleSelection()
		{
			tree.m_NodesForMultipleSelection.Add(root);
			tree.Click(a, MouseButtons.Left);
			ClickWith(Keys.Control, b);
			tree.Click(b, MouseButtons.Right);
			// Right-clicking a node already in the selection keeps the selection; one outside it
			// replaces the selection.
			Assert.Equal(new object[] { a, b }, Selection.ToArray());
			tree.Click(c, MouseButtons.Right);
			Assert.Equal(new object[] { c }, Selection.ToArray());
		}

		[Fact]
		public void Keys_MoveTheSelection()
		{
			ClickWith(Keys.Control, b);
			tree.Key(Keys.Down);
			Assert.Same(c, tree.SelectedNode);
			tree.Click(a, MouseButtons.Left);
			tree.Key(Keys.Down);
			Assert.Same(b, tree.SelectedNode);
			tree.Key(Keys.Up);
			Assert.Same(a, tree.SelectedNode);
			tree.Key(Keys.Left);
			Assert.Same(root, tree.SelectedNode);
			tree.Key(Keys.Right);
			Assert.Same(a, tree.SelectedNode);
			// A letter key moves from a to the next node whose text starts with that letter, here
			// Charlie.
			tree.Key(Keys.C);
			Assert.Same(c, tree.SelectedNode);
			// With b's text empty, the letter search must step past it and still reach Charlie.
			b.Text = "";
			tree.Click(a, MouseButtons.Left);
			tree.Key(Keys.C);
			Assert.Same(c, tree.SelectedNode);
		}

		[Fact]
		public void Focus_GreysTheSelectionAndRepaintsIt()
		{
			tree.Click(a, MouseButtons.Left);
			tree.Focus(false);
			// Losing focus greys the selected node to Silver; regaining focus paints it Highlight
			// again.
			Assert.Equal(Color.Silver, a.BackColor);
			tree.Focus(true);
			Assert.Equal(SystemColors.Highlight, a.BackColor);
		}

		[Fact]
		public void SelectTreeNode_SelectsAndReportsARepeat()
		{
			// already starts true to show that a first selection overwrites it with false.
			bool already = true;
			Assert.True(tree.SelectTreeNode(b, ref already));
			Assert.False(already);
			Assert.Equal(new object[] { b }, Selection.ToArray());
			tree.SelectTreeNode(b, ref already);
			Assert.True(already);
		}

		[Fact]
		public void ClickOperations_RaiseTheirEventsWithTheNodes()
		{
			ArrayList seen = new ArrayList();
			CustomTreeView.CustomTreeView.OperateEventHandler record = (s, e) => seen.Add(e.selectedNodes);
			tree.Add += record;
			tree.Delete += record;
			tree.Rename += record;
			tree.SortByName += record;
			tree.SortByType += record;
			ArrayList nodes = new ArrayList { a };
			Assert.True(tree.ClickAdd(nodes));
			Assert.True(tree.ClickDelete(nodes));
			Assert.True(tree.ClickRename(nodes));
			Assert.True(tree.ClickSortByName(nodes));
			Assert.True(tree.ClickSortByType(nodes));
			// Each Click method passes the very list it was given to its event, and the events
			// fire in call order.
			Assert.Equal(new object[] { nodes, nodes, nodes, nodes, nodes }, seen.ToArray());

			tree.Delete += (s, e) => { throw new InvalidOperationException(); };
			// A throwing subscriber makes ClickDelete return false instead of letting the
			// exception through.
			Assert.False(tree.ClickDelete(nodes));
		}

		[Fact]
		public void DeleteHelper_SelectsTheNextNodeOrElseTheParent()
		{
			// Deleting a moves the selection to its next sibling b; deleting d, Charlie's only
			// child, falls back to Charlie.
			Assert.True(tree.DeleteHelper(new ArrayList { a }, null));
			Assert.Equal(new[] { "Bravo", "Charlie" }, Texts(root));
			Assert.Same(b, tree.SelectedNode);
			tree.DeleteHelper(new ArrayList { d }, null);
			Assert.Same(c, tree.SelectedNode);
		}

		[Fact]
		public void Sorts_ByNameByPropertyAndByPosition()
		{
			// A second Alpha checks equal names, and the disabled b feeds the property sort.
			CustomTreeNode echo = Node(root, "Alpha", "e");
			b.Enabled = false;
			Assert.True(tree.SortByNameHelper(root));
			Assert.Equal(new[] { "Alpha", "Alpha", "Bravo", "Charlie" }, Texts(root));

			Assert.True(tree.SortByPropertyHelper(root));
			// From name order, the disabled Bravo ends up last.
			Assert.Equal(new[] { "Alpha", "Charlie", "Alpha", "Bravo" }, Texts(root));

			// A delete then an add gives two children the same Position.
			tree.DeleteHelper(new ArrayList { a }, null);
			CustomTreeNode foxtrot = Node(root, "Foxtrot", "f");
			// Foxtrot takes the Position that echo already holds, so the position sort must keep
			// both, echo first.
			Assert.Equal(foxtrot.Position, echo.Position);
			Assert.True(tree.SortByPositionHelper(root));
			Assert.Equal(new[] { "Bravo", "Charlie", "Alpha", "Foxtrot" }, Texts(root));
		}

		[Fact]
		public void DropAndLeave_CopyUnderTheTargetAndHandOnTheSelection()
		{
			tree.m_NodesForMultipleSelection.Add(root);
			tree.Click(b, MouseButtons.Left);
			ClickWith(Keys.Control, a);
			// The red on the source checks that the copy gets the tree's BackColor, not a's
			// colour.
			a.BackColor = Color.Red;
			Assert.True(tree.DropHelper(new ArrayList { a }, c));
			Assert.Equal(new[] { "Delta", "Alpha" }, Texts(c));
			Assert.Equal(tree.BackColor, c.Nodes[1].BackColor);

			ArrayList handedOn = null;
			tree.CrossDragDrop += (s, e) => handedOn = e.selectedNodes;
			tree.Leave();
			// Leaving hands on the whole selection with a before b, though b was clicked first.
			Assert.Equal(new object[] { a, b }, handedOn.ToArray());
		}

		[Fact]
		public void SearchNode_MatchesTextIdAndTag()
		{
			CustomTreeNode found;
			Assert.True(tree.SearchNode("Delta", "d", "tag-d", out found));
			Assert.Same(d, found);
			// Text, ID and tag must all match; a wrong ID alone gives false and a null node.
			Assert.False(tree.SearchNode("Delta", "x", "tag-d", out found));
			Assert.Null(found);
		}

		[Fact]
		public void RenameMenu_HooksThroughMonoAndTheStandIn()
		{
			tree.Click(b, MouseButtons.Left);
			// RenameHelper opens the edit on b with "abc"; the Copy and Paste items follow the
			// clipboard and the edit box's state.
			Assert.True(tree.RenameHelper(b, "abc"));
			Assert.True(b.IsEditing);
			tree.EditKey(Keys.Shift | Keys.F10);
			Clipboard.SetText("pasted");
			tree.UpdateRenameMenu();
			Assert.False(tree.RenameCopyMenu.Enabled);
			Assert.True(tree.RenamePasteMenu.Enabled);

			// The edit box's context menu, with an item added after the listener was hooked.
			tree.RenameContextMenu.MenuItems.Add("Extra");
			// The listener is private, so reflection delivers the message straight to its WndProc
			// while the extra item is on the menu.
			object listener = typeof(CustomTreeView.CustomTreeView).GetField("renameEditControlListener", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tree);
			Message contextMenu = Message.Create(IntPtr.Zero, 0x007B, IntPtr.Zero, (IntPtr)(-1));
			listener.GetType().GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(listener, new object[] { contextMenu });
			// Closes the edit box that RenameHelper opened.
			b.EndEdit(true);
		}

		[Fact]
		public void CMenuItem_EnabledFollowsToTheLinkedButton()
		{
			bravitix.CMenuItem item = new bravitix.CMenuItem();
			item.LinkedToolbarButton = new ToolBarButton();
			item.Enabled = false;
			// Disabling the menu item carries over to its linked toolbar button.
			Assert.False(item.LinkedToolbarButton.Enabled);
		}

		/// <summary>
		/// Child texts in their current order, which the delete, sort and drop tests compare
		/// against.
		/// </summary>
		private static string[] Texts(CustomTreeNode parent)
		{
			string[] texts = new string[parent.Nodes.Count];
			for (int i = 0; i < texts.Length; i++)
			{
				texts[i] = parent.Nodes[i].Text;
			}
			return texts;
		}
	}
}
