/* LD_PRELOAD helper for a pseudo-terminal used as a serial port (the stand-in instrument's line).
 * Mono's SerialPort.Open sets DTR/RTS with modem-line ioctls, which a pty refuses ("Inappropriate
 * ioctl for device"). This ioctl turns that refusal into success for those four requests only;
 * on a real serial port they succeed anyway, so nothing changes there. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int res;

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    res = real_ioctl(fd, request, arg);
    if (res == -1 && (errno == ENOTTY || errno == EINVAL) &&
        (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMSET || request == TIOCMGET)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        errno = 0;
        return 0;
    }
    return res;
}
