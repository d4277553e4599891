/*
 * Stand-in for a USB serial adapter's driver: an LD_PRELOAD shim that answers the modem-control
 * and serial-info ioctls, which a pseudo-terminal refuses with ENOTTY, so that Mono's SerialPort can
 * open the simulated device's pty at any baud rate. Every other call goes to the C library.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <linux/serial.h>
#include <stdarg.h>
#include <stdio.h>
#include <string.h>
#include <sys/ioctl.h>
#include <unistd.h>

static int is_pty(int fd)
{
	char link[64], target[64];
	ssize_t n;
	snprintf(link, sizeof link, "/proc/self/fd/%d", fd);
	n = readlink(link, target, sizeof target - 1);
	if (n <= 0)
		return 0;
	target[n] = 0;
	return strncmp(target, "/dev/pts/", 9) == 0;
}

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list args;
	void *arg;
	int result;
	va_start(args, request);
	arg = va_arg(args, void *);
	va_end(args);
	if (!real_ioctl)
		real_ioctl = dlsym(RTLD_NEXT, "ioctl");
	result = real_ioctl(fd, request, arg);
	if (result == -1 && (errno == ENOTTY || errno == EINVAL) && is_pty(fd)) {
		switch (request) {
		case TIOCMGET:
			*(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CAR;
			return 0;
		case TIOCGSERIAL:
			memset(arg, 0, sizeof(struct serial_struct));
			((struct serial_struct *)arg)->baud_base = 24000000;
			return 0;
		case TIOCMSET:
		case TIOCMBIS:
		case TIOCMBIC:
		case TIOCSSERIAL:
			return 0;
		}
	}
	return result;
}
