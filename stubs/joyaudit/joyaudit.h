/* Shared by the stand-ins joyaudit.c and user32.c: where the window of a title lives.
   A window titled T is the FIFO ${JOYAUDIT_DIR:-/tmp}/joyaudit-T.fifo (T as its UTF-8 bytes). */
#include <stdio.h>
#include <stdlib.h>

#define JOYAUDIT_TITLE "悦审软件"

static void joyaudit_path(char *buf, size_t size, const char *title)
{
    const char *dir = getenv("JOYAUDIT_DIR");
    snprintf(buf, size, "%s/joyaudit-%s.fifo", dir && *dir ? dir : "/tmp", title);
}
