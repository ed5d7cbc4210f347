/*
 * Stand-in for the modem lines (DTR, RTS, CTS, DSR, CD, RI) of a serial port, for pseudo-terminals,
 * which have none.
 *
 * Mono's SerialPort sets DTR and RTS when it opens a port (TIOCMGET, then TIOCMSET). On a
 * pseudo-terminal current kernels answer those ioctls with ENOTTY (older ones answered EINVAL, which
 * Mono lets pass), so Open() throws and a pty pair cannot stand in for a serial cable.
 * Preloaded into mono (LD_PRELOAD), this library answers TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC
 * on a terminal that refuses them as a serial port would: it keeps the lines' state per device,
 * DTR and RTS up as after open. Nothing drives the input lines, so CTS, DSR, CD and RI read low.
 * Every other ioctl, and every device that has modem lines, goes to the C library unchanged.
 *
 * Build: sh stubs/SerialLines/build.sh (gives stubs/SerialLines/bin/libseriallines.so).
 * Use:   LD_PRELOAD=$PWD/stubs/SerialLines/bin/libseriallines.so mono program.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <termios.h>
#include <unistd.h>
#include <pthread.h>

#define MAX_DEVICES 64

static struct { dev_t device; int lines; } s_devices[MAX_DEVICES];
static int s_count;
static pthread_mutex_t s_lock = PTHREAD_MUTEX_INITIALIZER;

/* The lines of the terminal behind fd, or NULL when the table is full. */
static int *lines_of(int fd)
{
	struct stat st;
	int i;

	if (fstat(fd, &st) != 0)
		return NULL;
	for (i = 0; i < s_count; i++)
		if (s_devices[i].device == st.st_rdev)
			return &s_devices[i].lines;
	if (s_count == MAX_DEVICES)
		return NULL;
	s_devices[s_count].device = st.st_rdev;
	s_devices[s_count].lines = TIOCM_DTR | TIOCM_RTS;
	return &s_devices[s_count++].lines;
}

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list args;
	void *arg;
	int result, saved, *lines, *value;

	va_start(args, request);
	arg = va_arg(args, void *);
	va_end(args);
	if (real_ioctl == NULL)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

	result = real_ioctl(fd, request, arg);
	if (result != -1 || errno != ENOTTY)
		return result;
	if (request != TIOCMGET && request != TIOCMSET && request != TIOCMBIS && request != TIOCMBIC)
		return result;
	saved = errno;
	if (!isatty(fd)) {
		errno = saved;
		return result;
	}

	value = (int *)arg;
	pthread_mutex_lock(&s_lock);
	lines = lines_of(fd);
	if (lines != NULL) {
		if (request == TIOCMGET)
			*value = *lines;
		else if (request == TIOCMSET)
			*lines = *value & (TIOCM_DTR | TIOCM_RTS);
		else if (request == TIOCMBIS)
			*lines |= *value & (TIOCM_DTR | TIOCM_RTS);
		else
			*lines &= ~(*value & (TIOCM_DTR | TIOCM_RTS));
	}
	pthread_mutex_unlock(&s_lock);
	if (lines == NULL) {
		errno = saved;
		return -1;
	}
	return 0;
}
