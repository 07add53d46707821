using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CustomTreeView
{
	/// <summary>
	/// Provides functionality for the CustomTreeView custom control.
	/// CustomTreeView inherites from the TreeView control. 
	/// Supports menus and multiple selection
	/// </summary>
	public class CustomTreeView : TreeView
	{
		#region Definition Section

		/// <summary>
		/// Number of rename menu entries, counting the context menu itself and its four items.
		/// </summary>
		private const int RENAME_MENU_COUNT = 5;
		private const int NEGATIVE_ONE = -1;
      		/// <summary>
      		/// Extended window style that mirrors the window layout; CreateParams adds it when
      		/// Mirrored is true.
      		/// </summary>
      		private const int WS_EX_LAYOUTRTL = 0x00400000;
		private const int TV_FIRST = 0x1100;
		private const int WM_USER = 0x0400;
		private const int EM_CUT = 0x0300;
		private const int EM_COPY = 0x0301;
		private const int EM_PASTE = 0x0302;
		private const int EM_CLEAR = 0x0303;
		private const int EM_UNDO = 0x0304;
		private const int EM_GETSEL = 0x00B0;
		private const int WM_HSCROLL = 0x114;
		private const int WM_VSCROLL = 0x115;
		private const int WM_MOUSEACTIVATE = 0x0021;

		/// <summary>
		/// Only the int-returning SendMessage is declared, so every Win32 message below goes
		/// through this one signature.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, int lParam);

		// Custom public UI components that need to be set at design time
		public CustomTreeNode m_tCurrentClickedNode;
		/// <summary>
		/// Nodes whose children may be joined into a Ctrl or Shift multiple selection; OnMouseDown
		/// checks the clicked node's Parent against this list.
		/// </summary>
		public System.Collections.ArrayList m_NodesForMultipleSelection;
		/// <summary>
		/// The real selection. The native TreeView selection is always cancelled in OnBeforeSelect,
		/// so this list and the node colors are the only record of what is selected.
		/// </summary>
		public System.Collections.ArrayList m_tCollectionOfNodes;
		/// <summary>
		/// Image index queues for expand and collapse. Each event uses only element 0 and then
		/// clears the list, so the host must refill it before each expand or collapse.
		/// </summary>
		public System.Collections.ArrayList m_alExpandedIcons;
		public System.Collections.ArrayList m_alCollapsedIcons;
		/// <summary>
		/// Created here rather than in the constructor, so it is never null.
		/// </summary>
		public System.Collections.ArrayList m_alNodesToBeDeleted = new ArrayList();

		public string m_RenameValidChars;
		public bool m_bRenameMessage;

		// Custom private member objects
		private bool m_bMultipleSelection = true;
		/// <summary>
		/// Last node clicked with the left button; the Shift range check reads its Parent.
		/// </summary>
		protected CustomTreeNode m_tLastNode;
		/// <summary>
		/// Anchor of a selection. Shift ranges start from it, and Up and Down move from it rather
		/// than from the current node.
		/// </summary>
		protected CustomTreeNode m_tFirstNode;
		private Cursor m_Cursor;
		/// <summary>
		/// Node highlighted under the cursor during the last DragOver, so its colors can be
		/// restored when the hover moves or the drag ends.
		/// </summary>
		private CustomTreeNode m_OldNode;
		private System.ComponentModel.Container m_components;
		private bool m_bRTL;
		private bool m_bReselect;
		/// <summary>
		/// Message sent from OnBeforeLabelEdit to get the handle of the label edit box.
		/// </summary>
		private int TVM_GETEDITCONTROL = TV_FIRST + 71;
		public EditMessageDelegate OnEditMessage = null;
		public MenuDrawDelegate OnDrawMenu = null;
		public MenuMeasureDelegate OnMeasureMenu = null;
		private RenameEditControlListener renameEditControlListener = null;
		/// <summary>
		/// Handle of the label edit box, taken when a label edit starts. The Edit* methods and
		/// IsSelectedText send their messages to it.
		/// </summary>
		private long editHwnd = 0;
		public DeleOnMouseActivate m_DeleOnMouseActivate;

		// The context menu itself
		private bravitix.CMenuItem renameContextMenu;
		private bravitix.CMenuItem renameCutMenu;
		private bravitix.CMenuItem renameCopyMenu;
		private bravitix.CMenuItem renamePasteMenu;
		private bravitix.CMenuItem renameDeleteMenu;

		public bool nodeChanged;
		#endregion

		#region Properties
		/// <summary>
		/// Set to true whenever a click or key changes the current node or the selection; code in
		/// this class never sets it back to false except in the constructor and on a refused
		/// Ctrl+click.
		/// </summary>
		public bool NodeChanged
		{
			get{   return nodeChanged;}
			set{	nodeChanged=value;}
		}

		public bravitix.CMenuItem RenameContextMenu
		{
			get{ return renameContextMenu;}
		}
		public bravitix.CMenuItem RenameCutMenu
		{
			get{ return renameCutMenu;}
		}
		public bravitix.CMenuItem RenameCopyMenu
		{
			get{ return renameCopyMenu;}
		}
		public bravitix.CMenuItem RenamePasteMenu
		{
			get{ return renamePasteMenu;}
		}
		public bravitix.CMenuItem RenameDeleteMenu
		{
			get{ return renameDeleteMenu;}
		}
        /// <summary>
        /// Get the selected nodes collection.
        /// </summary>
        /// <value>
        /// The collection of all the selected nodes.
        /// </value>
        [DescriptionAttribute("The collection of the selected nodes."),
        CategoryAttribute("Customization")]
        public System.Collections.ArrayList SelectedNodes
        {
            get { return m_tCollectionOfNodes; }
            // Clears the old list before replacing it, so any other holder of the old list sees it
            // emptied.
            set
            {
                m_tCollectionOfNodes.Clear();
                m_tCollectionOfNodes = value;
            }
        }

        /// <summary>
        /// Get the selected node.
        /// </summary>
        /// <value>
        /// The selected node. If in multiple selection, return the first clicked node.
        /// </value>
        [DescriptionAttribute("The collection of the selected node."),
        CategoryAttribute("Customization")]
        public CustomTreeNode SelectedNode
        {
            get{ return m_tCurrentClickedNode; }
            set{ m_tCurrentClickedNode = value; }
        }

        /// <summary>
        /// Get the first selected node.
        /// </summary>
        /// <value>
        /// The first clicked node in a multiselection.
        /// </value>
        [DescriptionAttribute("The first clicked node in a multiselection."),
        CategoryAttribute("Customization")]
        public CustomTreeNode FirstSelectedNode
        {
            get { return m_tFirstNode; }
            set { m_tFirstNode = value; }
        }

		/// <summary>
		///  Changes to the right-to-left layout.
		/// </summary>
		/// <value>
		///  true if  the control is listed in a mirrored list.
		/// </value>
              [Localizable(true), CategoryAttribute("Appearance"),
              BrowsableAttribute(true), DefaultValue(false),
              DescriptionAttribute("Change to the right-to-left layout.")]
              public bool Mirrored
              {
                get{
                return (m_bRTL); 
              }
                // The new value only reaches the window style through CreateParams, which is read
                // when the handle is created.
                set{
                if (m_bRTL != value){
                        m_bRTL = value;
                }
                base.OnRightToLeftChanged(new EventArgs());
              }
              }

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;

				// The style bit goes into CreateParams, so it applies only when the window handle
				// is created.
				if (this.Mirrored)
					cp.ExStyle |= WS_EX_LAYOUTRTL;

				return cp;
			}
		}

		/// <summary>
		/// Gets or Sets the MultipleSelection
		/// </summary>
		/// <value>
		/// <para>To determine if we allow multiple selection</para>
		/// </value>
		///
		[DefaultValue(true), Localizable(true),CategoryAttribute("Appearance"),
		BrowsableAttribute(true), DescriptionAttribute("To determine if we allow multiple selection")]
		public bool MultipleSelection
		{
			get{ return m_bMultipleSelection; }

			set{ if (m_bMultipleSelection != value){ m_bMultipleSelection = value;} }
		}

		#endregion

		#region Delegates and Events

	        /// <summary>
	        /// Event method that responds foe the menu item Add click event.
	        /// User can define their own callback method.
	        /// </summary>
	        [DescriptionAttribute("The Click event of the menu item 'Add'."),
	        CategoryAttribute("Customization")]
	        public event OperateEventHandler Add;
	
	        /// <summary>
	        /// Event method that responds foe the menu item Delete click event.
	        /// </summary>
	        [DescriptionAttribute("The Click event of the menu item 'Delete'."),
	        CategoryAttribute("Customization")]
	        public event OperateEventHandler Delete;
	
	        /// <summary>
	        /// Event method that responds foe the menu item Rename click event.
	        /// </summary>
	        [DescriptionAttribute("The Click event of the menu item 'Rename'."),
	        CategoryAttribute("Customization")]
	        public event OperateEventHandler Rename;
	
        	/// <summary>
        	/// Event method that responds foe the menu item Sort By Name click event.
        	/// </summary>
        	[DescriptionAttribute("The Click event of the menu item 'Sort By Name'."),
        	CategoryAttribute("Customization")]
        	public event OperateEventHandler SortByName;
	
	        /// <summary>
	        /// Event method that responds foe the menu item Sort By Type click event.
	        /// </summary>
	        [DescriptionAttribute("The Click event of the menu item 'Sort By Type'."),
	        CategoryAttribute("Customization")]
	        public event OperateEventHandler SortByType;
	
        	/// <summary>
        	/// Event method that responds foe the  multiple selection Drag and Drop operation.
        	/// </summary>
        	[DescriptionAttribute("The event of the multiple Drag and Drop operation."),
        	CategoryAttribute("Customization")]
        	public event OperateEventHandler MultipleDragDrop;
	
	        /// <summary>
	        /// Event method that responds foe the Drag and Drop operation across TreeView controls.
	        /// </summary>
	        [DescriptionAttribute("The event of the cross Drag and Drop operation."),
	        CategoryAttribute("Customization")]
	        public event OperateEventHandler CrossDragDrop;


		#region delegates to define the context menu actions
		/// <summary>
		/// Deletages to define the custom OnMouseActivate logic.
		/// </summary>
		public delegate void DeleOnMouseActivate();

		/// <summary>
		/// Deletages to define the custom OnEditMessage logic.
		/// </summary>
		public delegate void EditMessageDelegate();

		/// <summary>
		/// Deletages to define the custom MenuMeasure logic.
		/// </summary>
		public delegate void MenuMeasureDelegate(object sender, MeasureItemEventArgs e);

		/// <summary>
		/// Deletages to define the custom MenuDraw logic.
		/// </summary>
		public delegate void MenuDrawDelegate(object sender, DrawItemEventArgs e);
		/// <summary>
		/// Provides data for custon event.
		/// </summary>
		/// <remarks>
		/// Indludes SelectedNodes(ArrayList) and the node to drop on (CustomTreeNode) 
		/// in addition to inherited properties from EventArgs.
		/// SelectedNodes specifies the arraylist of the dragged nodes in a drag-drop operation.
		/// </remarks>
		public class OperateEventArgs : EventArgs
		{
			/// <summary>
			/// The arraylist of the selected nodes
			/// </summary>
			public System.Collections.ArrayList selectedNodes;

			/// <summary>
			/// Drop node
			/// </summary>
			public CustomTreeNode nodeOnDrop;

			/// <summary>
			/// nodeOnDrop stays null with this constructor.
			/// </summary>
			public OperateEventArgs(System.Collections.ArrayList selectedNodes)
			{
				this.selectedNodes = selectedNodes;
			}

			public OperateEventArgs(System.Collections.ArrayList selectedNodes, CustomTreeNode nodeOnDrop)
			{
				this.selectedNodes = selectedNodes;
				this.nodeOnDrop = nodeOnDrop;
			}
		}

		/// <summary>
		/// Deletages to define the custom OperateEventHandler logic.
		/// </summary>
		public delegate void OperateEventHandler(Object sender, OperateEventArgs e);
		#endregion
		#endregion

		public CustomTreeView()
		{
			// Creates m_components, which Dispose releases.
			InitializeComponent();

			// Initialize the custom public UI components that need to be set at design time
			m_alExpandedIcons = new System.Collections.ArrayList();
			m_alCollapsedIcons = new System.Collections.ArrayList();
			m_tCollectionOfNodes = new System.Collections.ArrayList();
			m_NodesForMultipleSelection = new System.Collections.ArrayList();

			// Initialize the custom private member objects
			m_OldNode = new CustomTreeNode();

			// The rename context menu with its Cut, Copy, Paste and Delete items
			renameContextMenu = new bravitix.CMenuItem();
			renameContextMenu.OwnerDraw = true;
 			// The item order in AddRange below sets the menu order: Cut, Copy, Paste, Delete.
 			renameCopyMenu = new bravitix.CMenuItem();
 			renamePasteMenu = new bravitix.CMenuItem();
			renameCutMenu = new bravitix.CMenuItem();
			renameDeleteMenu = new bravitix.CMenuItem();
 			renameContextMenu.MenuItems.AddRange(new bravitix.CMenuItem[]{renameCutMenu, renameCopyMenu, renamePasteMenu, renameDeleteMenu});
 			// Removing each handler before adding it keeps a handler from being attached twice if
 			// this wiring runs again.
 			renameCopyMenu.Click -= new EventHandler(RenameCopyMenu_Click);
 			renamePasteMenu.Click -= new EventHandler(RenamePasteMenu_Click);
 			renameCutMenu.Click -= new EventHandler(RenameCutMenu_Click);
 			renameDeleteMenu.Click -= new EventHandler(RenameDeleteMenu_Click);
 			renameCopyMenu.Click += new EventHandler(RenameCopyMenu_Click);
 			renamePasteMenu.Click += new EventHandler(RenamePasteMenu_Click);
 			renameCutMenu.Click += new EventHandler(RenameCutMenu_Click);
 			renameDeleteMenu.Click += new EventHandler(RenameDeleteMenu_Click);
 			// Every tree accepts drops; OnDragEnter and OnDragOver always report Copy.
 			this.AllowDrop = true;
			Scrollable = true;
			m_Cursor = Cursors.Default;
			NodeChanged = false;
			this.editHwnd = 0;
			m_DeleOnMouseActivate = null;
			this.renameEditControlListener = null;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(m_components != null)
					m_components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
                        this.m_components = new System.ComponentModel.Container();
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Raises the KeyDown event. 
		/// Provides the willingness to use keyboard arrow keys and Control key to select nodes.
		/// Can select from "A" to "Z" to select nodes, hold on Control key to operate on multiple selected nodes. 
		/// </summary>
		/// <param name="e">The KeyEventArgs Object that contains event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// With no current node there is nothing to move from, so only the default handling
			// runs.
			if(m_tCurrentClickedNode == null)
			{
				base.OnKeyDown(e);
				return;
			}
			// A first Ctrl or Shift click, or a node the host set, leaves no anchor yet; the arrows
			// then leave from the current node.
			if(m_tFirstNode == null)
				m_tFirstNode = m_tCurrentClickedNode;
			// KeyValue for letters is the upper case code, so this matches only node text that
			// begins with an upper case letter equal to the key.
			if(!e.Control && e.KeyValue >=(int)Keys.A &&	e.KeyValue <= (int)Keys.Z)
			{
				// The search starts below the current node and wraps to the first node at the end,
				// so pressing the same letter again steps to the next match.
				CustomTreeNode tnTemp = (CustomTreeNode)m_tCurrentClickedNode.NextVisibleNode;
				// Bounded by the number of nodes, so every expanded node can be reached and the
				// loop cannot spin forever.
				for(int i=0;i<this.GetNodeCount(true);i++)
				{
					if(tnTemp == null)
						tnTemp =(CustomTreeNode) Nodes[0];
					// A node renamed to nothing has no first letter and is stepped over.
					if(tnTemp.Text.Length > 0 && tnTemp.Text[0]==(char)e.KeyValue)
					{
						CustomTreeNode tnOldnode = m_tCurrentClickedNode;
						m_tCurrentClickedNode = tnTemp;
						if(tnOldnode !=tnTemp)
							NodeChanged = true;
						// Colors of the old selection are reset before the list is replaced; after
						// Clear they could no longer be found.
						removePaintFromNodes();
						m_tCollectionOfNodes.Clear();
						m_tCollectionOfNodes.Add(m_tCurrentClickedNode);
						m_tCurrentClickedNode.BackColor = SystemColors.Highlight;
						m_tCurrentClickedNode.ForeColor = SystemColors.HighlightText;
						m_tFirstNode = m_tCurrentClickedNode;
						break;
					}
					tnTemp = (CustomTreeNode)tnTemp.NextVisibleNode;
				}
			}
			else
				switch(e.KeyCode)
				{
					// Shift with multiple selection, Ctrl, or no node above all leave the
					// selection as it is, and the default handling runs at the end.
					case Keys.Up:
						if((e.Shift && MultipleSelection)||
							e.Control || 
							m_tFirstNode.PrevVisibleNode==null)
						{}
						else
						{
							// Moves from the anchor, not from the current node, so after a
							// multiple selection the arrow leaves from the anchor.
							m_tCurrentClickedNode = (CustomTreeNode)m_tFirstNode.PrevVisibleNode;
							m_tFirstNode = m_tCurrentClickedNode;
							NodeChanged = true;
							removePaintFromNodes();
							m_tCollectionOfNodes.Clear();
							m_tCollectionOfNodes.Add(m_tCurrentClickedNode);
							m_tCurrentClickedNode.BackColor = SystemColors.Highlight;
							m_tCurrentClickedNode.ForeColor = SystemColors.HighlightText;
							// Scrolls the new node into view when the move takes it outside the
							// visible area.
							if(m_tCurrentClickedNode.IsVisible == false)
								m_tCurrentClickedNode.EnsureVisible();
							break;
						}
						break;
					case Keys.Down:
						if((e.Shift && MultipleSelection)||
							e.Control ||
							m_tFirstNode.NextVisibleNode==null)
						{}
						else
						{
							m_tCurrentClickedNode = (CustomTreeNode)m_tFirstNode.NextVisibleNode;
							m_tFirstNode = m_tCurrentClickedNode;
							NodeChanged = true;
							removePaintFromNodes();
							m_tCollectionOfNodes.Clear();
							m_tCollectionOfNodes.Add(m_tCurrentClickedNode);
							m_tCurrentClickedNode.BackColor = SystemColors.Highlight;
							m_tCurrentClickedNode.ForeColor = SystemColors.HighlightText;
							if(m_tCurrentClickedNode.IsVisible == false)
								m_tCurrentClickedNode.EnsureVisible();
							break;
						}
						break;
					case Keys.Left:
						// Left arrow: a leaf with a parent selects the parent; an expanded node
						// collapses; a collapsed parent node selects its own parent.
						if(!e.Control)
							if(m_tCurrentClickedNode.GetNodeCount(false)==0 && m_tCurrentClickedNode.Parent!=null)
							{
								m_tCurrentClickedNode =(CustomTreeNode) m_tCurrentClickedNode.Parent;
								m_tFirstNode = m_tCurrentClickedNode;
								NodeChanged = true;
								removePaintFromNodes();
								m_tCollectionOfNodes.Clear();
								m_tCollectionOfNodes.Add(m_tCurrentClickedNode);
								m_tCurrentClickedNode.BackColor = SystemColors.Highlight;
								m_tCurrentClickedNode.ForeColor = SystemColors.HighlightText;
								break;
							}
							else
								if(m_tCurrentClickedNode.NextVisibleNode == m_tCurrentClickedNode.FirstNode)
								{
									m_tCurrentClickedNode.Collapse();
									break;
								}
								else if(m_tCurrentClickedNode.Parent!=null)
								{
									m_tCurrentClickedNode =(CustomTreeNode) m_tCurrentClickedNode.Parent;
									m_tFirstNode = m_tCurrentClickedNode;
									NodeChanged = true;
									removePaintFromNodes();
									m_tCollectionOfNodes.Clear();
									m_tCollectionOfNodes.Add(m_tCurrentClickedNode);
									m_tCurrentClickedNode.BackColor = SystemColors.Highlight;
									m_tCurrentClickedNode.ForeColor = SystemColors.HighlightText;
									break;
								}
						break;
					case Keys.Right:
						// Right arrow: an expanded node selects its first child; a collapsed one
						// expands; a leaf does nothing.
						if(!e.Control && m_tCurrentClickedNode.GetNodeCount(false)>0)
							if(m_tCurrentClickedNode.NextVisibleNode == m_tCurrentClickedNode.FirstNode)
							{
								m_tCurrentClickedNode =(CustomTreeNode) m_tCurrentClickedNode.NextVisibleNode;
								m_tFirstNode = m_tCurrentClickedNode;
								NodeChanged = true;
								removePaintFromNodes();
								m_tCollectionOfNodes.Clear();
								m_tCollectionOfNodes.Add(m_tCurrentClickedNode);
								m_tCurrentClickedNode.BackColor = SystemColors.Highlight;
								m_tCurrentClickedNode.ForeColor = SystemColors.HighlightText;
								}
							else
								m_tCurrentClickedNode.Expand();
						break;
					default:
						break;
				}
			base.OnKeyDown(e);
		}


		/// <summary>
		/// Processes "System Key" messages.
		/// Event order:  processing a context menu by pressing Alt+Down (to drop down the program menu) :
		///
		/// WM_SYSKEYDOWN AltPressed
		/// WM_KEYUP VK_DOWN
		/// WM_SYSKEYUP Alt
		/// WM_CANCELMODE
		/// WM_CONTEXTMENU
		/// </summary>
		/// <param name="msg">A Message, passed by reference, that represents the Win322 message to process.</param>
		/// <param name="keyData">One of the Keys values that represents the key to process.</param>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// 0x100 is WM_KEYDOWN and 0x104 is WM_SYSKEYDOWN.
			if (msg.Msg == 0x100 || msg.Msg == 0x104) //WM_KEYDOWN,WM_SYSKEYDOWN
			{
				Keys keyMods = keyData & Keys.Modifiers;
				// Removing the modifier bits lets the key code be matched by the switch.
				Keys keyPress = keyData & Keys.KeyCode; 		// Keep only the KeyCode value, repeat state removed, otherwise 'switch' does not work
				// Only while a label is being edited; the listener is hooked before Windows opens
				// the context menu on the edit box.
				if(this.SelectedNode != null && this.SelectedNode.IsEditing == true)
				{
					switch (keyMods)
					{
						case Keys.Shift:
						{
							switch (keyPress)
							{
								// Shift+F10 and the Application key both open a context menu, so
								// both hook the rename listener.
								case Keys.F10:   //Handle when user holds the shift key, releases it, then presses the ApplicationKey
								{
									HookRenameListener();
								}
								break;
							}
						}
						break;
						default:
						{
							switch (keyPress)
							{
								case Keys.Apps:		//Handle when user holds only the ApplicationKey down
								{
									HookRenameListener();
								}
								break;
							}
						}
						break;
					}
				}
			}
			// The key is always passed on, so hooking the listener never swallows the key.
			return base.ProcessCmdKey(ref msg, keyData);
		}


		/// <summary>
		/// Raises the LostFocus event. 
		/// Take the step to gray all the selected nodes when treeview control lost focus.
		/// </summary>
		/// <param name="e">The EventArgs Object that contains event data.</param>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			graySelectedNodes();
		}

		/// <summary>
		/// Gray all the nodes in the selected nodes collection.
		/// </summary>
		public void graySelectedNodes()
		{
			if (this.m_tCollectionOfNodes == null || this.m_tCollectionOfNodes.Count == 0)
				return;
			// Silver marks a selection that is kept while the control has no focus; OnGotFocus
			// paints it with the highlight colors again.
			Color selectedColor = Color.Silver;
			Color origForeColor = this.ForeColor;
			
			// BeginUpdate and EndUpdate group the color changes into one redraw.
			this.BeginUpdate();
			foreach (CustomTreeNode node in this.m_tCollectionOfNodes)
			{
				node.BackColor = selectedColor;
				node.ForeColor = origForeColor;
			}
			this.EndUpdate();
		}

		/// <summary>
		/// Raises the GetFoucs event. 
		/// Take the step to highlight all the selected nodes when treeview control get focus again.
		/// </summary>
		/// <param name="e">The EventArgs Object that contains event data.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (this.m_tCollectionOfNodes == null || this.m_tCollectionOfNodes.Count == 0)
				return;
			this.BeginUpdate();
			this.paintSelectedNodes();
			this.EndUpdate();
		}


		/// <summary>
		/// Raises the BeforeSelect event. 
		/// Override the logic to select nodes. Cancel event and do not select node as the default.
		/// </summary>
		/// <param name="e">The TreeViewCancelEventArgs Object that contains event data.</param>
		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			// Cancels every native selection, including those from the keyboard, so the control's
			// own colors are the only visible selection.
			e.Cancel = true;
			base.OnBeforeSelect (e);
		}

		/// <summary>
		/// Raises the MouseDown event. 
		/// Define the logic to select nodes.
		/// </summary>
		/// <param name="e">The MouseEventArgs Object that contains event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Clicks outside any node pass through with the selection unchanged.
			CustomTreeNode tnSelectedNode = (CustomTreeNode)this.GetNodeAt(e.X, e.Y);
			
			if(tnSelectedNode == null)
			{
				base.OnMouseDown(e);
				return;
			}
			if(e.Button == MouseButtons.Right)
			{
				// if the right-clicked node is part of a multiple selection, keep the selection for the context menu
				if (this.m_tCollectionOfNodes != null && this.m_tCollectionOfNodes.Count > 1 && this.m_tCollectionOfNodes.Contains(tnSelectedNode))
				{
					base.OnMouseDown(e);
					return;
				}
				// track the newly clicked node
				if(this.m_tCurrentClickedNode != tnSelectedNode )
				{
					NodeChanged = true;
					this.m_tCurrentClickedNode = tnSelectedNode;
				}

				// normal right button selected
				removePaintFromNodes();
				m_tCollectionOfNodes.Clear();
				m_tCollectionOfNodes.Add(m_tCurrentClickedNode);
				m_tFirstNode = m_tCurrentClickedNode;
				paintSelectedNodes();
    
				base.OnMouseDown(e);
				return;
			}
			// The current node changes on every left or middle click, before any modifier key is
			// looked at.
			if(this.m_tCurrentClickedNode != tnSelectedNode)
			{
				 NodeChanged = true;
			}
			this.m_tCurrentClickedNode = tnSelectedNode;

			if (e.Button == MouseButtons.Left)
			{
				// Ctrl and Shift count only when pressed alone; Ctrl+Shift counts as a plain
				// click.
				bool multipleSelect = Control.ModifierKeys == Keys.Control && MultipleSelection;
				bool extendSelect = Control.ModifierKeys == Keys.Shift && MultipleSelection;
				m_tLastNode = m_tCurrentClickedNode;
				// A Ctrl or Shift click with nothing selected does nothing but record the node.
				if (m_tCollectionOfNodes == null || (m_tCollectionOfNodes.Count==0 && (extendSelect || multipleSelect)))
				{
					base.OnMouseDown(e);
					return;
				}
				if (!extendSelect && !multipleSelect)
				{
					m_tFirstNode = m_tCurrentClickedNode;
				}

				if (multipleSelect)	// using Ctrl key to hold multiple selections
				{
					if (m_tCollectionOfNodes.Count <= 0)
					{
						NodeChanged = true;
						m_tCollectionOfNodes.Add(m_tCurrentClickedNode);
						paintSelectedNodes();
						base.OnMouseDown(e);
						return;
					}
					else if (!m_tCollectionOfNodes.Contains(m_tCurrentClickedNode))
					{
						// A Ctrl click adds the node only if its parent is listed in
						// m_NodesForMultipleSelection and it is a sibling of the first selected
						// node; otherwise its colors are reset and it is not selected.
						if (m_NodesForMultipleSelection.Count >0 && m_NodesForMultipleSelection.Contains(m_tCurrentClickedNode.Parent) && isSibling((CustomTreeNode)m_tCollectionOfNodes[0], m_tCurrentClickedNode))
						{
							NodeChanged = true;
							m_tCollectionOfNodes.Add(m_tCurrentClickedNode);
							paintSelectedNodes();		// need to repaint selected nodes because the repaint of origin ones are failed somehow
						}
						else		//restore colors
						{
							m_tCurrentClickedNode.BackColor = m_tCurrentClickedNode.TreeView.BackColor;
							m_tCurrentClickedNode.ForeColor = m_tCurrentClickedNode.TreeView.ForeColor;
							NodeChanged = false;
						}
					}
					else
					{
						// A Ctrl click on the only selected node keeps it, so a selection never
						// becomes empty this way.
						if (m_tCollectionOfNodes.Count == 1)
						{
							paintSelectedNodes();
							base.OnMouseDown(e);
							return;
						}
						else
						{
							NodeChanged = true;
							// Colors are reset on the whole list before the removal, because the
							// removed node must lose its highlight too.
							removePaintFromNodes();
							m_tCollectionOfNodes.Remove(m_tCurrentClickedNode);
						    		// When the anchor is removed, the remaining node with the
						    		// lowest Position becomes the new anchor.
						    		if ( m_tCurrentClickedNode.ID == m_tFirstNode.ID && m_tCurrentClickedNode.Text.Equals(m_tFirstNode.Text ) && m_tCollectionOfNodes.Count > 0 )
							{
								m_tFirstNode = (CustomTreeNode)m_tCollectionOfNodes[0];					
								for(int i=0;i<m_tCollectionOfNodes.Count;i++)	
								{
									if (((CustomTreeNode)m_tCollectionOfNodes[i]).Position < m_tFirstNode.Position )
									{
										m_tFirstNode = (CustomTreeNode)m_tCollectionOfNodes[i];
									}
								}
							}
							 paintSelectedNodes();
							base.OnMouseDown(e);
							return;
						}
					}
				} 
				else if(extendSelect)
				{
					// A Shift range is allowed when no parents are listed, or when the clicked
					// node's parent is listed.
					if ((m_NodesForMultipleSelection == null) || (m_NodesForMultipleSelection.Count == 0) || (m_NodesForMultipleSelection.Count > 0 && m_NodesForMultipleSelection.Contains(m_tLastNode.Parent)))
					{
						Queue qTemp = new Queue();
						CustomTreeNode n0 = this.m_tFirstNode;
						CustomTreeNode n1 = this.m_tCurrentClickedNode;

						// Only siblings form a range. If the two nodes are not siblings the queue
						// stays empty and the selection is cleared.
						if(isSibling(n0,n1))
						{
							// The range runs by Index, for example anchor Index 2 and click Index
							// 5 selects the nodes with Index 2, 3, 4 and 5, in either click order.
							int index0 = n0.Index;
							int index1 = n1.Index;
							// Dealing with the "upward selection" (m_tCurrentClickedNode is above m_tFirstNode).
							// Exchange pointers to make sure n0 is the upper node no matter where 	
							// m_tCurrentClickedNode is. Notice that the value of CustomNode.Position property
							// is not counted in.
							if(index1<index0)
							{
								CustomTreeNode exchangeTemp = n0;
								n0 = n1;
								n1 = exchangeTemp;
								index0 = n0.Index;
								index1 = n1.Index;	
							}

							CustomTreeNode nodeTemp = n0;

							for(; index0<=index1; index0++)
							{
								qTemp.Enqueue(nodeTemp);
								// NextNode walks the siblings in order, so the range grows by one
								// node per step.
								nodeTemp = (CustomTreeNode)nodeTemp.NextNode;
							}
						}

						if (!SelectedNodes.Contains(m_tCurrentClickedNode))
							NodeChanged = true;

						// to make sure we are taking extendselect on a group of new nodes
						if (this.m_tCollectionOfNodes != null && m_tCollectionOfNodes.Count > 0)	
						{
							removePaintFromNodes();
							m_tCollectionOfNodes.Clear();	
						}
						m_tCollectionOfNodes.AddRange(qTemp);
						paintSelectedNodes();	
					}
					else if (!m_tCollectionOfNodes.Contains(m_tCurrentClickedNode))
					{
						// restore color
						m_tCurrentClickedNode.BackColor = m_tCurrentClickedNode.TreeView.BackColor;
						m_tCurrentClickedNode.ForeColor = m_tCurrentClickedNode.TreeView.ForeColor;
					}
				}
				else
				{
					// The non-short-circuit & still evaluates Count when the list is null.
					if (!(m_tCollectionOfNodes == null) &  m_tCollectionOfNodes.Count >1)
						NodeChanged = true;
	                        
					// to handle dragging multiple selected items, in which case we want to 
					// keep the currently highlighted set - as 
					// opposed to changing the selection to be only the node we just clicked
					// on.
					if (m_tCollectionOfNodes.Count >1 && m_tCollectionOfNodes.Contains(m_tCurrentClickedNode))
					{
						m_bReselect = true;
						//let ItemDrag event handle it
						base.OnMouseDown(e);
						return;
					}

					if(m_tCollectionOfNodes != null)
						if (m_tCollectionOfNodes.Count >0)
						{
							if (!m_tCollectionOfNodes.Contains(m_tCurrentClickedNode ))
								NodeChanged = true;
							removePaintFromNodes();
							m_tCollectionOfNodes.Clear();	
						}
					// Plain click: the clicked node becomes the only selection and the anchor.
					m_tCollectionOfNodes.Add(m_tCurrentClickedNode);
					paintSelectedNodes();
					m_tFirstNode = m_tCurrentClickedNode;
				}
			}
			base.OnMouseDown(e);
		}


		/// <summary>
		/// Raises the MouseUp event. 
		/// If the click on a multi-selection did not start a drag, 
		/// select only the clicked node. 
		/// </summary>
		/// <param name="e">The MouseEventArgs Object that contains event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// m_bReselect is set in OnMouseDown and cleared by OnItemDrag, so this runs only when
			// a click on a multiple selection did not start a drag.
			if (m_bReselect)
			{   //user clicked on multiple selected items without dragging them,
				//so select only the clicked node
				m_bReselect = false;
				removePaintFromNodes();
				m_tCollectionOfNodes.Clear();
				m_tCollectionOfNodes.Add(m_tCurrentClickedNode);
				paintSelectedNodes();
				NodeChanged = true;
			}
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Set user cursor when drag-drop.
		/// </summary>
		/// <param name="gfbevent">Feedback to the drag-drop with cursor.</param>
		protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
		{
			// Turning off the default cursors makes m_Cursor show for the whole drag.
			gfbevent.UseDefaultCursors = false;
			System.Windows.Forms.Cursor.Current = m_Cursor;
			base.OnGiveFeedback(gfbevent);
		}

		/// <summary>
		/// Perform the Drag operation.
		/// </summary>
		/// <param name="e">The ItemDragEventArgs Object that contains event data.</param>
		protected override void OnItemDrag(System.Windows.Forms.ItemDragEventArgs e)
		{
			// Clears the flag before the drag, so the mouse up after the drop keeps the whole
			// selection.
			m_bReselect = false;
			// DoDragDrop blocks until the drop or cancel, so base.OnItemDrag runs only afterwards.
			this.DoDragDrop(e.Item, DragDropEffects.Copy);
			base.OnItemDrag(e);
		}

		/// <summary>
		/// Raises the DragEnter event. 
		/// Accepts the dragged data as a copy.
		/// </summary>
		/// <param name="e">The DragEventArgs Object that contains event data.</param>
		protected override void OnDragEnter(DragEventArgs e)
		{
			e.Effect = DragDropEffects.Copy;
			base.OnDragEnter(e);
		}

		/// <summary>
		/// Raises the DragOver event. 
		/// </summary>
		/// <remarks>
		/// Highlights the node the user is currently hovering and restores 
		/// the colors of the previously hovered node.
		/// </remarks>
		/// <param name="drgevent">The DragEventArgs Object that contains event data.</param>
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			drgevent.Effect = DragDropEffects.Copy;
			// The selection loses its highlight during a drag, so only the node under the cursor
			// is highlighted.
			removePaintFromNodes();
			// ScrollTreeNode converts the drag's screen position to client coordinates and also
			// scrolls near the edges.
			CustomTreeNode tnNodeOver = ScrollTreeNode(drgevent.X, drgevent.Y);
			if(tnNodeOver!=null)
			{
				tnNodeOver.BackColor = SystemColors.Highlight;
				tnNodeOver.ForeColor = SystemColors.HighlightText;
				if(m_OldNode!=null && m_OldNode!=tnNodeOver)
				{
					m_OldNode.BackColor = this.BackColor;
					m_OldNode.ForeColor = this.ForeColor;
				}
                m_OldNode = tnNodeOver;
			}
			base.OnDragOver(drgevent);
		}

		/// <summary>
		/// Raises the DragLeave event. 
		/// Reset the background color of all dragged nodes, perform the cross-control
		/// Drag and Drop operation if there is one.
		/// </summary>
		/// <param name="e">The EventArgs Object that contains event data.</param>
		protected override void OnDragLeave(EventArgs e)
		{
			// if there is a drop node, restore the original background color
			if(m_OldNode!=null)
			{
				m_OldNode.BackColor = this.BackColor;
				m_OldNode.ForeColor = this.ForeColor;
			}
			// The selection colors come back when the drag leaves the control.
			paintSelectedNodes();

			// define the cross-control Drag-Drop function
			if(SelectedNodes.Count > 0)
			{
				System.Collections.ArrayList alTemp = SortNodesCollection(SelectedNodes);
				OperateEventArgs operEvent = new OperateEventArgs(alTemp);
				OnCrossDragDrop(operEvent);
			}
			base.OnDragLeave(e);
		}


		/// <summary>
		/// Raises the DragDrop event.
		/// Reset the background color of all dragged nodes.
		/// </summary>
		/// <param name="e">The DragEventArgs Object that contains event data.</param>
		protected override void OnDragDrop(DragEventArgs e)
		{
			if(m_OldNode!=null)
			{
				m_OldNode.BackColor = this.BackColor;
				m_OldNode.ForeColor = this.ForeColor;
			}
			// Restores the selection colors; base.OnDragDrop then raises DragDrop for the host.
			paintSelectedNodes();
			base.OnDragDrop(e);
		}

		/// <summary>
		/// Raises the AfterCollapse event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnAfterCollapse(TreeViewEventArgs e)
		{
			if(ImageList!=null && m_alCollapsedIcons.Count>0)
			{
                CustomTreeNode ctnCollapsed = (CustomTreeNode)e.Node;
				// Uses the queued index once; later collapses keep their image until the list is
				// filled again.
				ctnCollapsed.ImageIndex= (int)m_alCollapsedIcons[0];
				m_alCollapsedIcons.Clear();
			}
			base.OnAfterCollapse (e);
		}

		/// <summary>
		/// Raises the AfterExpand event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnAfterExpand(TreeViewEventArgs e)
		{
			if(ImageList!=null && m_alExpandedIcons.Count>0)
			{
                CustomTreeNode ctnExpanded = (CustomTreeNode)e.Node;
				ctnExpanded.ImageIndex= (int)m_alExpandedIcons[0];
				m_alExpandedIcons.Clear();
			}
			base.OnAfterExpand (e);
		}

		/// <summary>
		/// Raises the BeforeLabelEdit event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
		{
			// The edit box exists once BeginLabelEdit has started, so its handle is read after the
			// base call.
			base.OnBeforeLabelEdit(e);
			// used to track the edit control
			this.editHwnd = SendMessage(this.Handle, TVM_GETEDITCONTROL, (IntPtr)0,	0);
		}
		#endregion

		#region Custom Events

		/// <summary>
		/// Raises the Add event. 
		/// </summary>
		/// <param name="e">The OperateEventArgs Object that contains event data.</param>
		protected virtual void OnAdd(OperateEventArgs e)
		{
			if(Add!=null)
				Add(this,e);
		}

		/// <summary>
		/// Raises the Delete event. 
		/// </summary>
		/// <param name="e">The OperateEventArgs Object that contains event data.</param>
		protected virtual void OnDelete(OperateEventArgs e)
		{
			if(Delete!=null)
				Delete(this,e);
		}

		/// <summary>
		/// Raises the Rename event. 
		/// </summary>
		/// <param name="e">The OperateEventArgs Object that contains event data.</param>
		protected virtual void OnRename(OperateEventArgs e)
		{
			if(Rename!=null)
				Rename(this,e);
		}


		/// <summary>
		/// Raises the SortByName event. 
		/// </summary>
		/// <param name="e">The OperateEventArgs Object that contains event data.</param>
		protected virtual void OnSortByName(OperateEventArgs e)
		{
			if(SortByName!=null)
				SortByName(this,e);
		}

		/// <summary>
		/// Raises the SortByType event. 
		/// </summary>
		/// <param name="e">The OperateEventArgs Object that contains event data.</param>
		protected virtual void OnSortByType(OperateEventArgs e)
		{
			if(SortByType!=null)
				SortByType(this,e);
		}

		/// <summary>
		/// Raises the CrossDragDrop event. 
		/// </summary>
		/// <param name="e">The OperateEventArgs Object that contains event data.</param>
		protected virtual void OnCrossDragDrop(OperateEventArgs e)
		{
			if(CrossDragDrop!=null)
				CrossDragDrop(this,e);
		}

		/// <summary>
		/// Raises the MultipleDragDrop event. 
		/// </summary>
		/// <param name="e">The OperateEventArgs Object that contains event data.</param>
		protected virtual void OnMultipleDragDrop(OperateEventArgs e)
		{
			if(MultipleDragDrop!=null)
				MultipleDragDrop(this,e);
		}
		#endregion

		#region Utility Methods

		/// <summary>
		/// Perform Add function. 
		/// Should be called by context menu Add click event.
		/// Code can be called here, but in function of highly customed treeview,
		/// e.g. to meet the requirement that for the request Add node, check whether it is in the allowed node type range, 
		/// and that requires more parameters...so the call of the OnAdd event which is some type of Add function allow user-defined setup for Add and better controlling of code reusability. 
		/// </summary>
		/// <param name="TreeNodes">The selected nodes arraylist.</param>
		/// <returns>A value indicating the success or failure of the operation</returns>
		public bool ClickAdd(System.Collections.ArrayList TreeNodes)
		{
			// Exceptions thrown by the host's handler turn into a false return.
			try
			{
				OperateEventArgs e = new OperateEventArgs(TreeNodes);
				OnAdd(e);

				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Handle Add function.
		/// </summary>
		/// <param name="tnParent">The parent node of the node to add</param>
		/// <param name="sText">The text of the node to add</param>
		/// <param name="sTag">The tag of the node to add</param>
		/// <param name="sType">The "Type" custom property of the node to add</param>
		/// <param name="sID">The ID custom property of the node to add</param>
		/// <param name="uiImageIndex">The image bind to the image list in the treeview control</param>
		/// <param name="bEnabled">The "Enabled" custom property of the node to add</param>
		/// <param name="tnAdded">The return added node</param>
		/// <param name="bExpandParent">Where the parent node expands</param>
		/// <returns></returns>
		public bool AddHelper(CustomTreeNode tnParent, string sText, string sTag, string sType,
			string sID, int uiImageIndex, bool bEnabled, ref CustomTreeNode tnAdded,
			bool bExpandParent)
		{
			try
			{
                // A caller may pass its own node through tnAdded; otherwise a new one is made and
                // returned through tnAdded.
                if (tnAdded == null)
				    tnAdded = new CustomTreeNode();

				// Initialize 
				tnAdded.Text = sText;
				tnAdded.Tag = sTag;
				tnAdded.Type = sType;
				tnAdded.ID = sID;
				tnAdded.Enabled = bEnabled;
			
				// Image Changes
				if(this.ImageList == null ||this.ImageList.Images.Count <= uiImageIndex)
					uiImageIndex = NEGATIVE_ONE;
				
				if(uiImageIndex != NEGATIVE_ONE)
					tnAdded.ImageIndex = uiImageIndex;

				// Position counts from 1. For example, a parent with 3 children gives the new node
				// Position 4. SortByPositionHelper and CompareProperty sort by it.
				tnAdded.Position =tnParent.Nodes.Count+1;
				tnParent.Nodes.Add(tnAdded);

				if(bExpandParent == true)
					tnParent.Expand();

				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Perform Delete function. 
		/// Should be called by context menu Delete click event.
		/// Code can be called here, but in function of highly customed treeview,
		/// e.g. to meet the requirement that for the request Delete node, check whether it is in the allowed node type range, 
		/// and that requires more parameters...so the call of the OnDelete event which is some type of Delete function allow user-defined setup for Delete and better controlling of code reusability. 
		/// </summary>
		/// <returns>A value indicating the success or failure of the operation</returns>
		public bool ClickDelete(System.Collections.ArrayList TreeNodes)
		{
			try
			{
				OperateEventArgs e = new OperateEventArgs(TreeNodes);
				OnDelete(e);

				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Handle Delete function.
		/// </summary>
		/// <param name="selectednodes">The arraylist of the nodes to delete</param>
		/// <param name="highlightedafterdelete">The highlited node after delete</param>
		/// <returns>A value indicating the success or failure of the operation</returns>
		public bool DeleteHelper(System.Collections.ArrayList selectednodes, CustomTreeNode highlightedafterdelete)
		{
			try
			{
				// A node with empty Text stands for "no node to highlight"; the check below skips
				// the reselection when nothing else is found.
				if(highlightedafterdelete == null)
					highlightedafterdelete = new CustomTreeNode();

				// to reset the first selected node
				System.Collections.ArrayList tempCollection = SortNodesCollection(selectednodes);
				//find which node should be highlighted after delete
				foreach(CustomTreeNode tntemp in tempCollection)
				{
					if(null != tntemp.NextNode)
					{
						if(selectednodes.Contains(tntemp.NextNode))
							continue;
						else
						{
							highlightedafterdelete = (CustomTreeNode)tntemp.NextNode;
							break;
						}
					}
					else
					{
						highlightedafterdelete = (CustomTreeNode)tntemp.Parent;
						break;
					}
				}
	
				//delete the really node
				foreach(CustomTreeNode tntemp in selectednodes)
				{
					// Deletes through Parent, so a top level node, which has no Parent, throws and
					// the method returns false.
					tntemp.Parent.Nodes.Remove(tntemp);
				}
                
				// to set the new selected node. 	
				if(highlightedafterdelete.Text != String.Empty)
				{
					// The removed nodes' colors are not reset, because they have left the tree.
					if(m_tCollectionOfNodes !=null && m_tCollectionOfNodes.Count > 0)
						m_tCollectionOfNodes.Clear();
					m_tCollectionOfNodes.Add(highlightedafterdelete);
					m_tCurrentClickedNode = highlightedafterdelete;
					m_tFirstNode = m_tCurrentClickedNode;
					NodeChanged = true;
					paintSelectedNodes();
				}
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Perform Rename function. 
		/// Should be called by context menu Rename click event.
		/// Code can be called here, but in function of highly customed treeview,
		/// e.g. to meet the requirement that for the request Rename node, check whether it is in the allowed node type range, 
		/// and that requires more parameters...so the call of the OnRename event which is some type of Rename function allow user-defined setup for Rename and better controlling of code reusability. 
		/// </summary>
		/// <returns>A value indicating the success or failure of the operation</returns>
		public bool ClickRename(System.Collections.ArrayList TreeNodes)
		{
			try
			{
				OperateEventArgs e = new OperateEventArgs(TreeNodes);
				OnRename(e);

				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Handle Rename function.
		/// </summary>
		/// <param name="selectedNode">The node to rename</param>
		/// <param name="validchars">The valid chars user can edit in the rename text box</param>
		/// <returns>A value indicating the success or failure of the operation</returns>
		public bool RenameHelper(CustomTreeNode selectedNode, string validchars)
		{
			try
			{
				// Null keeps the characters set before.
				if (validchars!=null)
					m_RenameValidChars = validchars;
				// LabelEdit must be true or BeginEdit does nothing.
				LabelEdit = true;
				if(!selectedNode.IsEditing)
					selectedNode.BeginEdit();
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Perform SortByName function. 
		/// Should be called by context menu SortByName click event.
		/// Code can be called here, but in function of highly customed treeview,
		/// e.g. to meet the requirement that for the request SortByName node, check whether it is in the allowed node type range, 
		/// and that requires more parameters...so the call of the OnSortByName event which is some type of SortByName function allow user-defined setup for SortByName and better controlling of code reusability. 
		/// </summary>
		/// <returns>A value indicating the success or failure of the operation</returns>
		public bool ClickSortByName(System.Collections.ArrayList TreeNodes)
		{
			try
			{
				OperateEventArgs e = new OperateEventArgs(TreeNodes);
				OnSortByName(e);

				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Handle SortByName function. 
		/// </summary>
		/// <param name="tnFolder">The node to SortByName</param>
		/// <returns>A value indicating the success or failure of the operation</returns>
		public bool SortByNameHelper(CustomTreeNode tnFolder)
		{
			try
			{					
			
				// sort by keys....
				IEnumerator enumChildNodes	= tnFolder.Nodes.GetEnumerator();
				// CompareName never returns 0, so nodes with the same Text do not make Add throw
				// on a duplicate key.
				SortedList slChildNodes = new SortedList(new CompareName());
				CustomTreeNode tempTNNode = null;

				while (enumChildNodes.MoveNext())
				{                            
					tempTNNode = (CustomTreeNode)enumChildNodes.Current;
					// The key is the Text; CompareName compares keys with ToString.
					slChildNodes.Add( tempTNNode.Text ,tempTNNode );
				}

				// Converted sorted treeviewnodes into array
				ArrayList arChildNodes =  new ArrayList( slChildNodes.Values );
				// Cleared the unsorted nodes
				tnFolder.Nodes.Clear();

				foreach(object obj in arChildNodes)
				{
					tnFolder.Nodes.Add(obj as CustomTreeNode);
				}
													
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Handle SortByPosition function. 
		/// No context menu performs this function.
		/// </summary>
		/// <param name="tnFolder">The node to SortByPosition</param>
		/// <returns>A value indicating the success or failure of the operation</returns>
		public bool SortByPositionHelper(CustomTreeNode tnFolder)
		{
			try
			{
				// Sorts the Position values, then adds back for each value the first node with
				// that Position not yet placed.
				int iChildNodeCount = tnFolder.Nodes.Count;
				CustomTreeNode[] nodesCollection = new CustomTreeNode[iChildNodeCount];
				tnFolder.Nodes.CopyTo(nodesCollection,0);
				int[] iPosArray = new int[iChildNodeCount];

				int j = 0;
				for(;j<iChildNodeCount;j++)
				{
					iPosArray[j] = nodesCollection[j].Position;
				}

				Array.Sort(iPosArray);

				tnFolder.Nodes.Clear();

				j=0;
				for(;j<iChildNodeCount;j++)
				    foreach(CustomTreeNode node in nodesCollection)
				    {
					    if(iPosArray[j] == node.Position && !tnFolder.Nodes.Contains(node))
					    {
						    tnFolder.Nodes.Add(node);
						    break;
					    }
				    }
			
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Perform SortByType function. 
		/// Should be called by context menu SortByType click event.
		/// Code can be called here, but in function of highly customed treeview,
		/// e.g. to meet the requirement that for the request SortByType node, check whether it is in the allowed node type range, 
		/// and that requires more parameters...so the call of the OnSortByType event which is some type of SortByType function allow user-defined setup for SortByType and better controlling of code reusability. 
		/// </summary>
		/// <returns>A value indicating the success or failure of the operation</returns>
		public bool ClickSortByType(System.Collections.ArrayList TreeNodes)
		{
			try
			{
				OperateEventArgs e = new OperateEventArgs(TreeNodes);
				OnSortByType(e);
	
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Handle SortByType function. 
		/// </summary>
		/// <param name="tnFolder">The node to SortByType</param>
		/// <returns>A value indicating the success or failure of the operation</returns>
		public bool SortByPropertyHelper(CustomTreeNode tnFolder)
		{
			try
			{
				// CopyTo keeps the node objects, so they can be cleared from the tree and added
				// again.
				int iChildNodeCount = tnFolder.Nodes.Count;
				CustomTreeNode[] nodesCollection = new CustomTreeNode[iChildNodeCount];
				tnFolder.Nodes.CopyTo(nodesCollection,0);

				IComparer myComparer = new CompareProperty();
				Array.Sort(nodesCollection,myComparer);

				tnFolder.Nodes.Clear();

				foreach(CustomTreeNode node in nodesCollection)
					tnFolder.Nodes.Add(node);
			
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Handle DragDrop function.
		/// </summary>
		/// <param name="nodescollection">The nodes to do DragDrop</param>
		/// <param name="nodeOnDrop">The node user DragDrops to</param>
		/// <returns>A value indicating the success or failure of the operation</returns>
	    public bool DropHelper(System.Collections.ArrayList nodescollection, CustomTreeNode nodeOnDrop)
	    {

			try
			{
				// Drop targets take the tree colors, so the hover highlight does not stay on the
				// new children.
				Color nodeBackcolor = this.BackColor;
				Color nodeForecolor = this.ForeColor;
				if(nodescollection.Count !=0)
				{
				    foreach(CustomTreeNode tempNode in nodescollection)
				    {
					    // Clones are added, so the dragged nodes stay where they were; moving them
					    // is left to the host.
					    nodeOnDrop.Nodes.Add((CustomTreeNode)tempNode.Clone());									     
				    }
				    nodeOnDrop.ExpandAll();
				}
				// Resets the colors of all children of the target, not only the added ones.
				foreach(CustomTreeNode subNode in nodeOnDrop.Nodes)
				{
						subNode.BackColor = nodeBackcolor;
						subNode.ForeColor = nodeForecolor;
				}
				paintSelectedNodes();
			    return true;
			}
			catch(Exception)
			{
				return false;
			}
	    }

		/// <summary>
		/// Sort the nodes by the actual order in the tree in order to delete or manage the tree easier.
		/// </summary>
		/// <param name="oldCollection">The old arraylist of the selected nodes</param>
		/// <returns>The sorted arraylist of the nodes</returns>
		public System.Collections.ArrayList SortNodesCollection(System.Collections.ArrayList oldCollection)
		{
			System.Collections.ArrayList newCollection = new System.Collections.ArrayList();
			int iNodesCount = oldCollection.Count;

			int i = 0;
			int [] indexarray = new int[iNodesCount];
			// Sorts by Index only, so it gives tree order only for siblings; nodes with the same
			// Index under different parents map to the first one found.
			if(iNodesCount>1)
			{
				CustomTreeNode[] nodecollection = new CustomTreeNode[iNodesCount];
				oldCollection.CopyTo(nodecollection,0);
				
				i = 0;
				for(;i<iNodesCount;i++)
				{
					indexarray[i] = ((CustomTreeNode)oldCollection[i]).Index;
				}

				Array.Sort(indexarray);	

				i = 0;
				for(;i<iNodesCount;i++)
				{
					foreach(CustomTreeNode tempnode in nodecollection)
					{
						if(indexarray[i] == tempnode.Index)
						{
							newCollection.Add(tempnode);
							break;
						}
					}
				}
			}
			else if(iNodesCount == 1)
				return oldCollection;
			else
				return newCollection;

			return newCollection;
		}

		/// <summary>
		/// Not use Cut function of the TreeView control as it may affect deleting node and ID property.
		/// </summary>
		public void EditCut()
		{
			// The clipboard messages go to the label edit box rather than to the tree, so they
			// change only the text being edited.
			SendMessage((IntPtr)editHwnd, EM_CUT, (IntPtr)0, 0);
		}

		/// <summary>
		/// Copy string attribute to clip boad.
		/// </summary>
		public void EditCopy()
		{
			SendMessage((IntPtr)editHwnd, EM_COPY, (IntPtr)0, 0);
			if (this.SelectedNode != null && OnEditMessage!=null)
				OnEditMessage();
		}

		/// <summary>
		/// Paste string attribute from clip board.
		/// </summary>
		public void EditPaste()
		{
 			SendMessage((IntPtr)editHwnd, EM_PASTE, (IntPtr)0, 0);
		}

		/// <summary>
		/// Delete selected text in edit control.
		/// </summary>
		public void EditDelete()
		{
			SendMessage((IntPtr)editHwnd, EM_CLEAR, (IntPtr)0, 0);
		}

		/// <summary>
		/// Undo rename function. 
		/// </summary>
		public void EditUndo()
		{
			SendMessage((IntPtr)editHwnd, EM_UNDO, (IntPtr)0, 0);
		}

		/// <summary>
		/// Whether there is strings in the Clip Board
		/// </summary>
		/// <returns></returns>
		public bool EditCanPaste()
		{
			System.Windows.Forms.IDataObject data;
			data = Clipboard.GetDataObject();
			// Either text format counts as something to paste.
			return data.GetDataPresent(System.Windows.Forms.DataFormats.UnicodeText) ||	data.GetDataPresent(System.Windows.Forms.DataFormats.Text);
		}

		/// <summary>
		/// Whether make selction on the strings in the edit control.
		/// </summary>
		public bool IsSelectedText()
		{
			long lSel=0, lSelStart=0, lSelEnd=0;
			bool bRet = false;
			if (this.SelectedNode != null && this.SelectedNode.IsEditing)
			{
				// EM_GETSEL packs the start in the low 16 bits and the end in the high 16 bits.
				lSel = SendMessage((IntPtr)editHwnd, EM_GETSEL, (IntPtr)0, 0);

				if (lSel != 0)
				{
					// For example, 0x00050002 gives start 2 and end 5, so there is a selection;
					// equal start and end mean only a caret.
					lSelStart = (lSel & 0xffff);
					lSelEnd   = ((lSel >> 16) & 0xffff);
					if (lSelStart != lSelEnd)
						bRet = true;
				}
			}
			return bRet;
		}

		/// <summary>
		/// Hook up Message handler to listen in on the 
		/// rename edit control 
		/// </summary>
	 	private void HookRenameListener()
		{			
			// The edit box exists only while editing, so no hook is made without one.
			if (this.SelectedNode != null && this.SelectedNode.IsEditing)
			{  //only call when editing to avoid handle leaks
				if (renameEditControlListener != null)
				{
					// Reuses the listener and attaches it again only when it is not attached to a
					// window.
					if (!renameEditControlListener.IsSubclassed)
					{
						renameEditControlListener.AssignControlHandle(new IntPtr(editHwnd));
					}
				}
				else
				{
					renameEditControlListener = new RenameEditControlListener(this);
					renameEditControlListener.AssignControlHandle(new IntPtr(editHwnd));
				}
			}
		}

		/// <summary>
		/// Override WndProc to handle special messages
		/// </summary>
		protected  override void WndProc(ref Message m)
		{
			// The host callback runs before the default activation handling.
			if (m.Msg == WM_MOUSEACTIVATE)
			{
				if (m_DeleOnMouseActivate != null)
				{
					m_DeleOnMouseActivate();
				}
				base.WndProc (ref m);
				return;
			}

			// Default handling runs first, so the checks below see the state after this message.
			base.WndProc (ref m);

			if (this.SelectedNode != null && this.SelectedNode.IsEditing)
			{
				//First mouse down starts editing, need to hook rename aftwerwards
				if ((m.Msg == 0x0210) && (m.WParam == (IntPtr) 0x0204))
				{
					this.HookRenameListener();
					return;
				}
				// Every other message during editing raises OnEditMessage, so the host can update
				// the rename menu.
				if (OnEditMessage != null)
					OnEditMessage();
			}
		}

		/// <summary>
		/// Scroll the node while draging (mouse locate at the upper or lower level off the viewable 
		/// area of the tree node).
		/// </summary>
		/// <param name="x">The X-ordinate of the mouse</param>
		/// <param name="y">The Y-ordinate of the mouse</param>
		///<returns>The current node</returns>
		protected CustomTreeNode ScrollTreeNode(int x, int y)
		{
			// loop through all visible nodes, from the top one while no node was clicked
			CustomTreeNode n = (m_tCurrentClickedNode != null) ? m_tCurrentClickedNode : (CustomTreeNode)TopNode; 

			// position in client coords
			Point pt = new Point(x,y);

			// Drag coordinates come in screen coordinates.
			pt = PointToClient(pt);
			//add at the top and bottom 10 pixels 
			if(pt.Y+10 > this.ClientSize.Height) 
			    SendMessage(Handle, WM_VSCROLL, (System.IntPtr)1, 0); 
			// scroll up	
			else if(pt.Y < 10)  
			    SendMessage(Handle, WM_VSCROLL, (System.IntPtr)0, 0); 

			// recover back to the left and right 10 pixels
			if(pt.X+10 > this.ClientSize.Width)
				SendMessage(Handle, WM_HSCROLL, (System.IntPtr)1, 0);
			// scroll left	
			else if(pt.X < 10)
				SendMessage(Handle, WM_HSCROLL, (System.IntPtr)0, 0);

			// First walks up from the current node to the hit node or the top, then walks down, so
			// every visible node can be found.
			while(n != null) 
			{ 
				Rectangle rc = n.Bounds; 

				// this case is for the blank area is covered by the expanding sign "+" lines
				// in the node so that we miss the hit _rc with PointToClient member. In this
				// case, we track back up the nodes parallelly above the _rc, and see whether 
				// the correct pointer mark shows up. I think this is the easiest way which
				// help us avoid messing around with all the blank areas in a node.
				if(rc.Contains(pt))
					break;
				if(n.PrevVisibleNode != null)
						n = (CustomTreeNode)n.PrevVisibleNode;
				else
					break;
			} 

			// Returns null if no visible node contains the point.
			while(n != null) 
			{
				if(n.Bounds.Contains(pt))	// Find the point which is in the boundries of "n"
					break;
				n = (CustomTreeNode)n.NextVisibleNode;
			} 
			return n; 
		}

		/// <summary>
		/// Check if the node n0 is the sibling of n1. 
		/// </summary>
		/// <param name="n0">Node 1 in the friend context</param>
		/// <param name="n1">Node 2 in the friend context</param>
		/// <returns>A value indicating whether the nodes are sibling</returns>
		protected bool isSibling(CustomTreeNode n0, CustomTreeNode n1)
		{
			// Two top level nodes count as siblings; otherwise n0 must be a child of n1's parent.
			if ((n1.Parent == null && n0.Parent == null) ||
				(n1.Parent != null && n1.Parent.Nodes.Contains(n0)))
				return true;
			else
				return false;
		}

		///<summary>
		///paint the selected nodes
		///</summary>
		public void paintSelectedNodes()
		{
			// Only colors are set; it does not call BeginUpdate, so callers who want one redraw
			// wrap the call.
			if (this.m_tCollectionOfNodes == null || this.m_tCollectionOfNodes.Count <= 0)
				return;

			foreach (CustomTreeNode tnTemp in m_tCollectionOfNodes)
			{
				tnTemp.BackColor = SystemColors.Highlight;
				tnTemp.ForeColor = SystemColors.HighlightText;
			}	
		}
        
		///<summary>
		///remove paint from the selected nodes
		///</summary>
		public void removePaintFromNodes()
		{
			if (this.m_tCollectionOfNodes == null || this.m_tCollectionOfNodes.Count == 0)
				return;
			// Takes the tree colors, not the node's earlier colors.
			Color origBackColor = this.BackColor;
			Color origForeColor = this.ForeColor;

			foreach (CustomTreeNode tnNode in m_tCollectionOfNodes) 
			{
				tnNode.BackColor = origBackColor;
				tnNode.ForeColor = origForeColor;
			}
		}   

		private void RenameCopyMenu_Click(Object sender, EventArgs e)
		{
			this.EditCopy();
		}

		private void RenamePasteMenu_Click(Object sender, EventArgs e)
		{
			this.EditPaste();
		}

		private void RenameCutMenu_Click(Object sender, EventArgs e)
		{
			this.EditCut();
		}

		private void RenameDeleteMenu_Click(Object sender, EventArgs e)
		{
			this.EditDelete();
		}

		/// <summary>
		/// Update the context menu of rename
		/// </summary>
		public void UpdateRenameMenu()
		{
			//Update On/Off Stwate of Rename context menu
			if (this.SelectedNode != null && this.SelectedNode.IsEditing)
			{
				// Cut, Copy and Delete need selected text; Paste needs text on the clipboard.
				if (this.IsSelectedText())
				{
					this.RenameCutMenu.Enabled = true;
					this.RenameCopyMenu.Enabled = true;
					this.RenameDeleteMenu.Enabled = true;
				}
				else
				{
					this.RenameCutMenu.Enabled = false;
					this.RenameCopyMenu.Enabled = false;
					this.RenameDeleteMenu.Enabled = false;
				}
				if (this.EditCanPaste())
					this.RenamePasteMenu.Enabled = true;
				else
					this.RenamePasteMenu.Enabled = false;
			}
		}

		/// <summary>
		/// Option: to search a specified node in the tree
		/// </summary>
		/// <param name="searchText"></param>
		/// <param name="nodeId"></param>
		/// <param name="nodeTag"></param>
		/// <param name="nodeFound"></param>
		/// <returns></returns>
		public bool SearchNode(string searchText, string nodeId, string nodeTag, out CustomTreeNode nodeFound)
		{
			CustomTreeNode rootNode = null;   // root node saved here for search
			CustomTreeNode curNode = null;

			nodeFound = null;

			// The search covers only the first top level node and its subtree.
			if(this.Nodes==null || this.Nodes.Count==0 || this.Nodes[0]==null)
				return false;

			rootNode = (CustomTreeNode) this.Nodes[0];

			curNode = (CustomTreeNode) this.Nodes[0];

			// A match needs Text, ID and Tag string all equal; a null Tag throws.
			if(curNode.Text == searchText && curNode.ID == nodeId && curNode.Tag.ToString()== nodeTag)
			{
				nodeFound = curNode;
				return true;
			}

			if(curNode.Nodes==null || curNode.Nodes.Count==0 || curNode.Nodes[0]==null)
			{
				nodeFound = null;
				return false;
			}

			CustomTreeNode prevNode = curNode;
			CustomTreeNode tmpNode = (CustomTreeNode)curNode.FirstNode;  // the very first node

			// Depth first walk without recursion: prevNode is the parent of the level being
			// scanned.
			while( tmpNode!=null && tmpNode!=prevNode)
			{
				while(tmpNode != null)
				{
					if(tmpNode.Text==searchText && tmpNode.ID==nodeId && tmpNode.Tag.ToString()==nodeTag)
					{
						nodeFound = tmpNode;
						return true;
					}

					if(tmpNode.Nodes.Count>0)
					{
						prevNode = tmpNode;
						tmpNode = (CustomTreeNode) tmpNode.FirstNode;
					}
					else{
						// At the last child the inner loop stops and the loop below climbs back
						// up.
						if(tmpNode == prevNode.LastNode)
							break;
						tmpNode = (CustomTreeNode) tmpNode.NextNode;
					}
				}

				// Climbs while the node is the last child of its parent, then steps to the next
				// sibling.
				while(tmpNode != prevNode && tmpNode == prevNode.LastNode)
				{
					// Reaching the root's last child while climbing means the whole subtree has
					// been visited.
					if(tmpNode == rootNode.LastNode) // there are no more node in the tree to look for, the search fails.
						return false;

					tmpNode = prevNode;
					prevNode =(CustomTreeNode) prevNode.Parent;
				}

				if(tmpNode != prevNode)
					tmpNode = (CustomTreeNode) tmpNode.NextNode;
			}
			return false;
		}

		/// <summary>
		/// Select a specified node in the tree
		/// </summary>
		/// <param name="destNode"></param>
		/// <param name="alreadySelected"></param>
		/// <returns></returns>
		public bool SelectTreeNode(CustomTreeNode destNode, ref bool alreadySelected)
		{
			try
			{
				// A node that is already the only selection is left as it is, and nothing is
				// changed.
				if (SelectedNodes.Count == 1 && SelectedNodes.Contains(destNode))
				{
					alreadySelected = true;
					return true;
				}
				else	alreadySelected = false;

				removePaintFromNodes();
				SelectedNodes.Clear();
				m_tCurrentClickedNode = destNode;
				SelectedNodes.Add(destNode);
				// The node becomes the anchor and the last clicked node, so Shift ranges and arrow
				// keys start from it.
				FirstSelectedNode = m_tLastNode = destNode;
				NodeChanged = true;
				paintSelectedNodes();
				return true;
			}
			catch(Exception)
			{
				return false;
			}
		}

		#endregion

		#region Comparers : comparing nodes which helps to Sort the nodes when user triggers the sort context menu

		/// <summary>
		/// Provides the sorting of the custom treeview nodes by Type (the Tag property),
		/// and then by their string form.
		/// </summary>
		public class CompareType : IComparer
		{
			int IComparer.Compare(Object x, Object y)
			{
				try
				{
					int result = 0;
					// Compares by the Tag string, then by the node's ToString.
					result = String.Compare((x as CustomTreeNode).Tag.ToString(),
						(y as CustomTreeNode).Tag.ToString());
					if (result == 0)	// IF types are same, compare the string form of the nodes
					{
						result = String.Compare(x.ToString(), y.ToString());
					}
					return result;
				}
				catch(Exception e)
				{
					throw e;
				}
			}
		}

		/// <summary>
		/// Provides the sorting of the custom treeview nodes by property.
		/// </summary>
		public class CompareProperty : IComparer
		{
			int IComparer.Compare(Object x, Object y)
			{
				try
				{
					int result = 0;
					CustomTreeNode item1 = (CustomTreeNode) x;
					CustomTreeNode item2 = (CustomTreeNode) y;

					// sort the nodes by the enabled property, and then by the position.
					int type1 = item1.Enabled? 0:1;
					int type2 = item2.Enabled? 0:1;
					// 1073741823 is 2^30-1, so Enabled decides before Position. For example,
					// enabled Position 5 against disabled Position 3 gives -1073741823 + 2, which
					// is below 0, so the enabled node comes first.
					result = (type1-type2) * 1073741823 + (item1.Position - item2.Position);

					return result;
				}
				catch(Exception e)
				{
					throw e;
				}
			}
		}

		/// <summary>
		/// Provides the lexical sorting of the node names.
		/// Equal names never compare as equal, so that nodes with duplicated names
		/// can be kept in a sorted list.
		/// </summary>
		public class CompareName : IComparer
		{
			int IComparer.Compare(Object x, Object y)
			{
				int result = 0;
				result = String.Compare(x.ToString(), y.ToString());
				if(result == 0)
				{
					// Equal names never compare equal; a node with the same name sorts before the
					// other.
					result = NEGATIVE_ONE;
				}

				return result;
			}
		}

        #endregion
	}
}
