/* Stand-in for 悦审软件 (the audit program, process "joyaudit"), not the real program.
   It owns the window title 悦审软件 through a FIFO (path rule in joyaudit.h) and prints
   each command it receives as a line "received: <command>" on stdout.
   SIGTERM/SIGINT: it prints what was sent before, removes the FIFO and exits 0. */
#include <fcntl.h>
#include <signal.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>
#include "joyaudit.h"

static char path[4096];
static int wfd;
static volatile sig_atomic_t stopping;

/* Queue an empty line behind what was already sent: main prints all before it, then stops. */
static void stop(int sig)
{
    (void)sig;
    stopping = 1;
    if (write(wfd, "\n", 1)) {}
}

int main(void)
{
    char line[65536];
    FILE *in;
    int fd;

    setvbuf(stdout, NULL, _IOLBF, 0);
    joyaudit_path(path, sizeof path, JOYAUDIT_TITLE);
    unlink(path);
    if (mkfifo(path, 0600) != 0) { perror(path); return 1; }

    fd = open(path, O_RDONLY | O_NONBLOCK);
    wfd = open(path, O_WRONLY); /* our own writer keeps EOF away when a client closes */
    if (fd < 0 || wfd < 0) { perror(path); unlink(path); return 1; }
    signal(SIGTERM, stop);
    signal(SIGINT, stop);
    fcntl(fd, F_SETFL, fcntl(fd, F_GETFL) & ~O_NONBLOCK);
    in = fdopen(fd, "r");

    printf("joyaudit: window %s at %s\n", JOYAUDIT_TITLE, path);
    while (fgets(line, sizeof line, in)) {
        line[strcspn(line, "\n")] = '\0';
        if (stopping && !line[0]) break;
        printf("received: %s\n", line);
    }
    unlink(path);
    return 0;
}
