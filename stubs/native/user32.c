/* Stand-in for the Windows library user32.dll (outside code): the calls of the portal window (011
 * NativeMethods), answered from the X server that Mono's WinForms draws on (a window handle there is
 * an X window id). Registered messages get ids from 0xC000 on, one per name; no window answers them
 * (SendMessage returns 0), as no skin manager runs here. libX11 is loaded at run time. */
#include <dlfcn.h>
#include <stdint.h>
#include <string.h>
#include <wchar.h>

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int cbSize; RECT rcWindow, rcClient; unsigned dwStyle, dwExStyle, dwWindowStatus;
                 int cxWindowBorders, cyWindowBorders; unsigned short atomWindowType, wCreatorVersion; } WINDOWINFO;

static char names[64][128];
static int count;

static int same(const uint16_t *w, const char *s)
{
	for (; *w && *s; w++, s++)
		if (*w != (unsigned char)*s) return 0;
	return *w == 0 && *s == 0;
}

unsigned RegisterWindowMessageW(const uint16_t *name)
{
	int i, n;
	for (i = 0; i < count; i++)
		if (same(name, names[i])) return 0xC000 + i;
	if (count == 64) return 0;
	for (n = 0; name[n] && n < 127; n++) names[count][n] = (char)name[n];
	names[count][n] = 0;
	return 0xC000 + count++;
}

intptr_t SendMessageW(intptr_t hwnd, unsigned msg, intptr_t w, intptr_t l) { return 0; }
intptr_t SendMessage(intptr_t hwnd, unsigned msg, intptr_t w, intptr_t l) { return 0; }
unsigned RegisterWindowMessage(const uint16_t *name) { return RegisterWindowMessageW(name); }

/* The screen rectangle of an X window through XGetWindowAttributes and XTranslateCoordinates. */
int GetWindowInfo(int hwnd, WINDOWINFO *info)
{
	static void *x11;
	static void *display;
	int attr[64]; /* XWindowAttributes: x, y, width, height, border_width first */
	int x = 0, y = 0;
	unsigned long child, root;
	int (*getAttributes)(void *, unsigned long, void *);
	int (*translate)(void *, unsigned long, unsigned long, int, int, int *, int *, unsigned long *);
	if (hwnd == 0 || info == 0) return 0;
	if (!x11 && !(x11 = dlopen("libX11.so.6", RTLD_LAZY))) return 0;
	if (!display) {
		void *(*openDisplay)(const char *) = (void *(*)(const char *))dlsym(x11, "XOpenDisplay");
		if (!openDisplay || !(display = openDisplay(0))) return 0;
	}
	getAttributes = (int (*)(void *, unsigned long, void *))dlsym(x11, "XGetWindowAttributes");
	translate = (int (*)(void *, unsigned long, unsigned long, int, int, int *, int *, unsigned long *))dlsym(x11, "XTranslateCoordinates");
	memset(attr, 0, sizeof attr);
	if (!getAttributes || !translate || !getAttributes(display, (unsigned long)hwnd, attr)) return 0;
	{
		unsigned long (*defaultRoot)(void *) = (unsigned long (*)(void *))dlsym(x11, "XDefaultRootWindow");
		root = defaultRoot ? defaultRoot(display) : 0;
	}
	if (!translate(display, (unsigned long)hwnd, root, 0, 0, &x, &y, &child)) return 0;
	info->rcWindow.left = info->rcClient.left = x;
	info->rcWindow.top = info->rcClient.top = y;
	info->rcWindow.right = info->rcClient.right = x + attr[2];
	info->rcWindow.bottom = info->rcClient.bottom = y + attr[3];
	info->cxWindowBorders = info->cyWindowBorders = attr[4];
	return 1;
}

intptr_t GetParent(intptr_t hwnd) { return 0; }
intptr_t GetWindow(intptr_t hwnd, unsigned cmd) { return hwnd; }
intptr_t GetForegroundWindow(void) { return 0; }
int GetWindowTextW(intptr_t hwnd, uint16_t *text, int max) { if (max > 0) text[0] = 0; return 0; }
int GetWindowText(intptr_t hwnd, uint16_t *text, int max) { return GetWindowTextW(hwnd, text, max); }
