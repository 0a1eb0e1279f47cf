/* Stand-in for the Windows user32 GetLastInputInfo under Mono on Linux: Mono resolves
 * "user32.dll" to this libuser32.so beside the program. The last input time is the monotonic
 * clock in milliseconds (what Mono's Environment.TickCount counts) less the X server's idle time.
 * Build: gcc -shared -fPIC -o libuser32.so user32.c -lX11 -lXss */
#include <pthread.h>
#include <stdint.h>
#include <time.h>
#include <X11/Xlib.h>
#include <X11/extensions/scrnsaver.h>

typedef struct
{
	uint32_t cbSize;
	uint32_t dwTime;
} LASTINPUTINFO;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Display *display;
static XScreenSaverInfo *info;

__attribute__((visibility("default"))) int GetLastInputInfo(LASTINPUTINFO *plii)
{
	struct timespec now;
	int ok = 0;

	pthread_mutex_lock(&lock);
	if (display == NULL)
		display = XOpenDisplay(NULL);
	if (info == NULL)
		info = XScreenSaverAllocInfo();
	if (display != NULL && info != NULL
		&& XScreenSaverQueryInfo(display, DefaultRootWindow(display), info)
		&& clock_gettime(CLOCK_MONOTONIC, &now) == 0)
	{
		uint32_t ms = (uint32_t)((uint64_t)now.tv_sec * 1000 + now.tv_nsec / 1000000);
		plii->dwTime = ms - (uint32_t)info->idle;
		ok = 1;
	}
	pthread_mutex_unlock(&lock);
	return ok;
}
