/*
 * Test helper, preloaded into the test run: Mono's SerialPort sets DTR and RTS when it opens a
 * port, through the modem-line ioctls, which the pseudo-terminal that stands in for the relay
 * board lacks. Those ioctls are answered with success; every other one goes on to libc.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*next)(int, unsigned long, void *);
	va_list args;
	void *arg;

	va_start(args, request);
	arg = va_arg(args, void *);
	va_end(args);

	if (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)
	{
		return 0;
	}
	if (!next)
	{
		next = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
	}
	return next(fd, request, arg);
}
