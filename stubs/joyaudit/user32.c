/* Stand-in for Windows' User32.dll (libUser32.so, found by Mono for [DllImport("User32.dll")]).
   Only what the add-in calls: a window is the FIFO of its title (joyaudit.h) with a reader on it,
   e.g. the joyaudit stand-in for 悦审软件; WM_COPYDATA writes lpData plus '\n' into that FIFO. */
#include <fcntl.h>
#include <string.h>
#include <unistd.h>
#include "joyaudit.h"

#define WM_COPYDATA 74

typedef struct {
    void *dwData;
    int cbData;
    char *lpData;
} COPYDATASTRUCT;

static char found[4096];

int FindWindow(const char *cls, const char *title)
{
    char path[4096];
    int fd;

    (void)cls;
    if (!title) return 0;
    joyaudit_path(path, sizeof path, title);
    fd = open(path, O_WRONLY | O_NONBLOCK);
    if (fd < 0) return 0;
    close(fd);
    strcpy(found, path);
    return 1;
}

int SendMessage(int hwnd, int msg, int wparam, COPYDATASTRUCT *cds)
{
    size_t n;
    char *buf;
    int fd, ok;

    (void)wparam;
    if (msg != WM_COPYDATA || !hwnd || !found[0] || !cds || !cds->lpData) return 0;
    fd = open(found, O_WRONLY | O_NONBLOCK);
    if (fd < 0) return 0;
    n = strlen(cds->lpData);
    buf = malloc(n + 1);
    memcpy(buf, cds->lpData, n);
    buf[n] = '\n';
    ok = write(fd, buf, n + 1) == (ssize_t)(n + 1);
    free(buf);
    close(fd);
    return ok;
}

int SetForegroundWindow(void *hwnd) { (void)hwnd; return 1; }

int ShowWindowAsync(void *hwnd, int cmd) { (void)hwnd; (void)cmd; return 1; }
