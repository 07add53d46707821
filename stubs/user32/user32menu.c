/*
 * Stand-in for the three entry points of Windows' user32.dll menu and window API that the
 * CustomTreeView rename listener calls and that Mono's own user32 support library lacks.
 * Mono's WinForms draws its menus itself, so there is no native menu behind these calls:
 * no item has a Win32 command ID, a popup tracked here selects nothing, and no window has a
 * native rectangle to report.
 */
#include <stdint.h>

typedef struct
{
	int32_t left;
	int32_t top;
	int32_t right;
	int32_t bottom;
} RECT;

/* No item has a command ID: Windows' answer for an item it can't give one for. */
intptr_t GetMenuItemID(void *hMenu, int32_t nPos)
{
	(void)hMenu;
	(void)nPos;
	return -1;
}

/* No popup opens, so no command is chosen. */
int32_t TrackPopupMenuEx(void *hMenu, uint32_t uFlags, int32_t x, int32_t y, void *hWnd, void *lptpm)
{
	(void)hMenu; (void)uFlags; (void)x; (void)y; (void)hWnd; (void)lptpm;
	return 0;
}

/* No native window: an empty rectangle and failure. */
int32_t GetWindowRect(void *hWnd, RECT *lpRect)
{
	(void)hWnd;
	if (lpRect != 0)
	{
		lpRect->left = lpRect->top = lpRect->right = lpRect->bottom = 0;
	}
	return 0;
}
