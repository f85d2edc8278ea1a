/*
 * Stand-in for the Windows API (user32 and kernel32), so that the program's
 * P/Invoke calls run under Mono on Linux. Built into libuser32.so and
 * libkernel32.so, which Mono loads for DllImport "user32.dll" and "kernel32"
 * (Mono's own config sends "kernel32.dll" to its runtime, which lacks these).
 * BOOL is a 4-byte int; strings from CharSet.Unicode declarations arrive as
 * UTF-16 (16-bit units, not Linux's 32-bit wchar_t).
 *
 * user32:
 *   RegisterHotKey, UnregisterHotKey - succeed: there are no global hotkeys here.
 *   GetForegroundWindow - returns 0: no foreground window exists here.
 *   ReleaseCapture - succeeds.
 *   SendMessageW - returns 0: there is no window dragging here.
 * kernel32:
 *   MoveFileW - a real rename; fails when the target exists, like MoveFile.
 *   GetVolumeInformationW - every drive stands in as NTFS.
 *   SetLocalTime - the clock stand-in: writes the time it is given as one line
 *     "YYYY-MM-DD HH:MM:SS" to the file named by $SDC_STUB_CLOCK (default
 *     stub-clock.txt in the current folder) and leaves the real clock alone.
 * Failures return 0 with errno set (Marshal.GetLastWin32Error reads it).
 */

#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/stat.h>

typedef struct
{
    uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

int RegisterHotKey(void *hWnd, int id, int fsModifiers, int vk)
{
    return 1;
}

int UnregisterHotKey(void *hWnd, int id)
{
    return 1;
}

void *GetForegroundWindow(void)
{
    return 0;
}

int ReleaseCapture(void)
{
    return 1;
}

intptr_t SendMessageW(void *hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
    return 0;
}

/* UTF-16 to a new UTF-8 string (free it); a lone surrogate is kept as its 3-byte form. */
static char *utf8(const uint16_t *s)
{
    size_t n = 0;
    while (s[n])
        n++;
    char *out = malloc(3 * n + 1);
    if (!out)
        return 0;
    char *p = out;
    for (size_t i = 0; i < n; i++)
    {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80)
            *p++ = (char)c;
        else if (c < 0x800)
        {
            *p++ = (char)(0xC0 | c >> 6);
            *p++ = (char)(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            *p++ = (char)(0xE0 | c >> 12);
            *p++ = (char)(0x80 | (c >> 6 & 0x3F));
            *p++ = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            *p++ = (char)(0xF0 | c >> 18);
            *p++ = (char)(0x80 | (c >> 12 & 0x3F));
            *p++ = (char)(0x80 | (c >> 6 & 0x3F));
            *p++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *p = 0;
    return out;
}

int MoveFileW(const uint16_t *from, const uint16_t *to)
{
    char *a = utf8(from);
    char *b = utf8(to);
    struct stat st;
    int ok = 0;
    if (a && b)
    {
        if (lstat(b, &st) == 0)
            errno = EEXIST;
        else
            ok = rename(a, b) == 0;
    }
    free(a);
    free(b);
    return ok;
}

int GetVolumeInformationW(const uint16_t *root, uint16_t *volName, int volNameSize,
    uint32_t *serial, uint32_t *maxComponentLength, uint32_t *flags,
    uint16_t *fsName, int fsNameSize)
{
    static const uint16_t ntfs[] = { 'N', 'T', 'F', 'S', 0 };
    if (fsName && fsNameSize < 5)
    {
        errno = ERANGE;
        return 0;
    }
    if (volName && volNameSize > 0)
        volName[0] = 0;
    if (serial)
        *serial = 0;
    if (maxComponentLength)
        *maxComponentLength = 0;
    if (flags)
        *flags = 0;
    if (fsName)
        for (int i = 0; i < 5; i++)
            fsName[i] = ntfs[i];
    return 1;
}

int SetLocalTime(const SYSTEMTIME *st)
{
    const char *name = getenv("SDC_STUB_CLOCK");
    FILE *f = fopen(name && *name ? name : "stub-clock.txt", "w");
    if (!f)
        return 0;
    int ok = fprintf(f, "%04u-%02u-%02u %02u:%02u:%02u\n", st->wYear, st->wMonth, st->wDay,
        st->wHour, st->wMinute, st->wSecond) > 0;
    if (fclose(f) != 0)
        ok = 0;
    return ok;
}
