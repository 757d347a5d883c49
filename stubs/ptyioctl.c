/* Stand-in for the modem lines of a serial port, for the pseudo-terminal that carries the scale stand-in.
 * Mono's SerialPort sets DTR and RTS by ioctl, which a pty refuses ("Inappropriate ioctl for device").
 * Loaded with LD_PRELOAD, this lets TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC succeed on a pty
 * (TIOCMGET reads no line set); every other ioctl goes through unchanged.
 * Build: gcc -shared -fPIC -o stubs/ptyioctl.so stubs/ptyioctl.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result < 0 && errno == ENOTTY
        && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
