/* Stand-in for the modem-control lines (DTR, RTS, CTS ...) of the device's serial ports, for the
   pseudo-terminals that the WiFi and Bluetooth module stand-ins (stubs/wifi, stubs/bt) link
   under the ports' names. A pseudo-terminal has no such lines: TIOCMGET/TIOCMSET fail with
   ENOTTY, and Mono's SerialPort.Open, which always sets DTR, would throw. Loaded into the
   program with LD_PRELOAD, this keeps the lines of such a terminal as a word in memory. */

#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

#define NFDS 1024

static int lines[NFDS];

int ioctl(int fd, unsigned long req, ...)
{
    static int (*next)(int, unsigned long, void*);
    va_list ap;
    void* arg;
    int r;

    va_start(ap, req);
    arg = va_arg(ap, void*);
    va_end(ap);
    if (!next) next = (int (*)(int, unsigned long, void*))dlsym(RTLD_NEXT, "ioctl");
    r = next(fd, req, arg);
    if (r == -1 && errno == ENOTTY && fd >= 0 && fd < NFDS && (req == TIOCMGET || req == TIOCMSET))
    {
        if (req == TIOCMGET) *(int*)arg = lines[fd];
        else lines[fd] = *(int*)arg;
        return 0;
    }
    return r;
}
