using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CustomTreeView
{
	/// <summary>
	/// Subclasses the rename edit box so its context menu is shown, measured and drawn here instead
	/// of by the default edit menu.
	/// </summary>
	public class RenameEditControlListener : NativeWindow, IDisposable
	{
		private bool disposed = false;
		private bool subclassed = false;
		private ArrayList menuIDs;
		private CustomTreeView parent;

		public bool IsSubclassed 
		{
			get 
			{
				return subclassed;
			}
		}

		public RenameEditControlListener(CustomTreeView parent) 
		{
			this.parent = parent;
			// Menu IDs are read here and again each time the menu is shown, so items added to the
			// rename menu later are drawn and clicked too.
			menuIDs = new ArrayList(this.parent.RenameContextMenu.MenuItems.Count);
			GetMenuItemID();
		}

		public void AssignControlHandle(IntPtr handle) 
		{
			subclassed = true;
			this.AssignHandle(handle);
		}

		public void Dispose() 
		{
			if (!disposed) 
			{
				GC.SuppressFinalize(this);
				disposed = true;
			}
		}

		~RenameEditControlListener() 
		{
			Dispose();
		}
		
		private void GetMenuItemID() 
		{
			for (int i=0; i<this.parent.RenameContextMenu.MenuItems.Count;i++) 
			{
				// Entry i of menuIDs must stay aligned with MenuItems[i]; the draw, measure and
				// click lookups all rely on that index match.
				IntPtr ptr = Win32.GetMenuItemID(this.parent.RenameContextMenu.Handle, i);
				int id = ptr.ToInt32();
				menuIDs.Add(id);
			}
		}

		
		protected override void WndProc(ref Message m) 
		{
			if ( m.Msg == Win32.WM_DRAWITEM ) 
			{
				HandleDrawItem(ref m);
			}
			if ( m.Msg == Win32.WM_MEASUREITEM ) 
			{
				HandleMeasureItem(ref m);
			}
			// Returning without calling base keeps the edit box's own default context menu from
			// appearing as well.
			if ( m.Msg == Win32.WM_CONTEXTMENU ) 
			{
				ShowContextMenu(ref m);
				return;
			}
			// The handle is released on destroy so this listener no longer receives messages for a
			// window that is gone.
			if (m.Msg == Win32.WM_DESTROY ) 
			{
				this.ReleaseHandle();
				subclassed = false;
			}
			base.WndProc (ref m);
		}

		private void HandleDrawItem(ref Message m) 
		{
			if (this.parent.RenameContextMenu.OwnerDraw) 
			{
				//unmarshal structure
				Win32.DRAWITEMSTRUCT ds = (Win32.DRAWITEMSTRUCT) Marshal.PtrToStructure(m.LParam, typeof(Win32.DRAWITEMSTRUCT));

				Graphics g = Graphics.FromHdc(ds.hdc);
				try 
				{
					//get activation state
					DrawItemState dis = DrawItemState.Default;
					// Only the selected bit is mapped; any other item state is drawn as Default.
					if ((ds.itemState & Win32.ODS_SELECTED) > 0) 
					{
						dis = DrawItemState.Selected;
					}
					Rectangle r = new Rectangle(ds.rcItem.left, ds.rcItem.top, ds.rcItem.right - ds.rcItem.left, ds.rcItem.bottom - ds.rcItem.top);
					
                    DrawItemEventArgs dea = new DrawItemEventArgs(g, this.parent.Font, r, ds.itemID, dis);
					//call OwnerDraw Method for item by the used menu event handler
					for (int i=0; i<this.parent.RenameContextMenu.MenuItems.Count;i++) 
					{
						if ((int)menuIDs[i] == ds.itemID) 
						{
							if (this.parent.OnDrawMenu != null) 
							{
								this.parent.OnDrawMenu(this.parent.RenameContextMenu.MenuItems[i], dea);
							}
						}
					}
				}
				finally 
				{
					g.Dispose();
				}
			}
		}

		private void HandleMeasureItem(ref Message m) 
		{
			if (this.parent.RenameContextMenu.OwnerDraw) 
			{
                Graphics g; ;
                MeasureItemEventArgs mi ;

				Win32.MEASUREITEMSTRUCT mis = (Win32.MEASUREITEMSTRUCT)m.GetLParam(typeof(Win32.MEASUREITEMSTRUCT));
				g = System.Drawing.Graphics.FromHwnd(this.Handle);
				try 
				{
					mi = new MeasureItemEventArgs(g, mis.itemID);
					//call OwnerDraw Method for item by the used menu event handler
					for (int i=0; i<this.parent.RenameContextMenu.MenuItems.Count;i++) 
					{
						if ((int)menuIDs[i] == mis.itemID) 
						{
							if (this.parent.OnMeasureMenu != null) 
							{
								this.parent.OnMeasureMenu(this.parent.RenameContextMenu.MenuItems[i], mi);
								//copy back values
								mis.itemHeight = mi.ItemHeight;
								mis.itemWidth = mi.ItemWidth;
								Marshal.StructureToPtr(mis, m.LParam, false);
								// A nonzero result tells the menu the item size was supplied; when
								// no handler matches, the message falls through to base unchanged.
								m.Result = new IntPtr(1);
								return;
							}
						}
					}	
				}
				finally 
				{
					g.Dispose();
				}
			}
		}


		private void ShowContextMenu(ref Message m) 
		{
			long tmp=-1;
			int x=0;
			int y=0;

			// An lParam of -1 means the menu was opened from the keyboard, so there is no mouse
			// position to use.
			if ((int)m.LParam == -1) 
			{
				//context menu was invoked by keyboard --> show it in the middle of the edit control
				Win32.RECT rec = new Win32.RECT();
				Win32.GetWindowRect(this.Handle, ref rec);
				// Centre of the window rectangle, e.g. left 100 and right 301 give 100 +
				// floor(201/2) = 200.
				x = rec.left + (int)Math.Floor((decimal)(rec.right-rec.left)/2);
				y = rec.top + (int)Math.Floor((decimal)(rec.bottom-rec.top)/2);
			} 
			else 
			{
				// context menu was invoked by the mouse --> show it at the mouse position
				// Screen coordinates packed into lParam, low word x and high word y.
				x = Win32.LoWord(m.LParam.ToInt32());
				y = Win32.HiWord(m.LParam.ToInt32());
			}
			
			//update all OwnerDraw MenuItems
			parent.UpdateRenameMenu();
			menuIDs.Clear();
			GetMenuItemID();

			//show and track context menu
			tmp = Win32.TrackPopupMenuEx(this.parent.RenameContextMenu.Handle, (uint)Win32.TPM_TOPALIGN | (uint)Win32.TPM_LEFTALIGN | (uint)Win32.TPM_RETURNCMD, 
				x, y, this.Handle, new IntPtr(0));
			
			//do the method for the selected item
			for (int i=0; i<parent.RenameContextMenu.MenuItems.Count; i++) 
			{
				if ((int)menuIDs[i] == tmp) 
				{
					parent.RenameContextMenu.MenuItems[i].PerformClick();
				}
			}
		}
	}
}
