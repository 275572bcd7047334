/* Stand-in for the Win32 user32.dll entry points the program P/Invokes (mapped by a dllmap on non-Windows). */
#include <stdio.h>

typedef struct
{
    unsigned int cbSize;
    void *hwnd;
    unsigned int dwFlags;
    unsigned int uCount;
    unsigned int dwTimeout;
} FLASHWINFO;

static struct
{
    void *hwnd;
    int id;
    unsigned int mods, vk;
} keys[64];
static int nkeys;

int IsWindowVisible(int hWnd)
{
    return hWnd != 0;
}

void SwitchToThisWindow(void *hWnd, int fAltTab)
{
    fprintf(stderr, "user32: SwitchToThisWindow %p\n", hWnd);
}

int FlashWindowEx(FLASHWINFO *f)
{
    fprintf(stderr, "user32: FlashWindowEx %p flags %u\n", f->hwnd, f->dwFlags);
    return 1;
}

int RegisterHotKey(void *hWnd, int id, unsigned int fsModifiers, unsigned int vk)
{
    int i;
    for (i = 0; i < nkeys; i++)
        if (keys[i].mods == fsModifiers && keys[i].vk == vk)
            return 0;
    if (nkeys == 64)
        return 0;
    keys[nkeys].hwnd = hWnd;
    keys[nkeys].id = id;
    keys[nkeys].mods = fsModifiers;
    keys[nkeys++].vk = vk;
    fprintf(stderr, "user32: RegisterHotKey %p id %d mods %u vk %u\n", hWnd, id, fsModifiers, vk);
    return 1;
}

int UnregisterHotKey(void *hWnd, int id)
{
    int i;
    for (i = 0; i < nkeys; i++)
        if (keys[i].hwnd == hWnd && keys[i].id == id)
        {
            keys[i] = keys[--nkeys];
            fprintf(stderr, "user32: UnregisterHotKey %p id %d\n", hWnd, id);
            return 1;
        }
    fprintf(stderr, "user32: UnregisterHotKey %p id %d not registered\n", hWnd, id);
    return 0;
}
