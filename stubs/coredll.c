/* Stand-in for coredll.dll, the Windows CE system library that AlarmPanel calls through
 * DllImport. Built by the build into libcoredll.so beside AlarmPanel.exe, where Mono finds it.
 * GetLocalTime gives this machine's local time; SetLocalTime leaves the clock alone and prints
 * the time it was asked to set; SetSystemMemoryDivision does nothing; PlaySound prints a line
 * for each beep. */
#include <stdio.h>
#include <time.h>
#include <sys/time.h>

typedef struct
{
	unsigned short wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

void GetLocalTime(SYSTEMTIME *st)
{
	struct timeval tv;
	struct tm tm;

	gettimeofday(&tv, NULL);
	localtime_r(&tv.tv_sec, &tm);
	st->wYear = tm.tm_year + 1900;
	st->wMonth = tm.tm_mon + 1;
	st->wDayOfWeek = tm.tm_wday;
	st->wDay = tm.tm_mday;
	st->wHour = tm.tm_hour;
	st->wMinute = tm.tm_min;
	st->wSecond = tm.tm_sec;
	st->wMilliseconds = tv.tv_usec / 1000;
}

unsigned int SetLocalTime(SYSTEMTIME *st)
{
	printf("coredll stand-in: SetLocalTime %04u-%02u-%02u %02u:%02u:%02u (clock left alone)\n",
		st->wYear, st->wMonth, st->wDay, st->wHour, st->wMinute, st->wSecond);
	fflush(stdout);
	return 1;
}

unsigned int SetSystemMemoryDivision(int pages)
{
	return 0;
}

unsigned int PlaySound(const char *wav, void *module, unsigned int flags)
{
	printf("coredll stand-in: beep\n");
	fflush(stdout);
	return 1;
}
