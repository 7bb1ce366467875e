/* Stand-in for a serial port's modem lines and line settings, preloaded with LD_PRELOAD: a
   pseudo-terminal has no modem lines, so the modem-line ioctls fail on it. Where the real ioctl
   fails, this answers TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC from a kept line state, with CTS,
   DSR and CD always raised, as a printer that is ready to take data. A pseudo-terminal also keeps
   no parity and always 8 data bits, so tcsetattr fails with EINVAL when Even parity or 5-7 data
   bits are asked for; there this reports success, as a real serial port that takes them. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>

static int lines = 0;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == 0 || arg == 0)
        return result;
    switch (request) {
    case TIOCMGET: *(int *)arg = lines | TIOCM_CTS | TIOCM_DSR | TIOCM_CD; return 0;
    case TIOCMSET: lines = *(int *)arg; return 0;
    case TIOCMBIS: lines |= *(int *)arg; return 0;
    case TIOCMBIC: lines &= ~*(int *)arg; return 0;
    }
    return result;
}

int tcsetattr(int fd, int actions, const struct termios *settings)
{
    static int (*real_tcsetattr)(int, int, const struct termios *);
    if (!real_tcsetattr)
        real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
    int result = real_tcsetattr(fd, actions, settings);
    return result != 0 && errno == EINVAL ? 0 : result;
}
