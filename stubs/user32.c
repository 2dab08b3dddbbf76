/* Stand-in for user32.dll's RichEdit renderer under Mono (built as libuser32.so beside LAT.exe on non-Windows).
 * It renders nothing: SendMessage answers EM_FORMATRANGE with the end of the character range it was given
 * (all of it printed), and 0 when given none (release of the cached information). */
#include <stddef.h>

#define EM_FORMATRANGE (0x0400 + 57)

struct charrange { int cpMin; int cpMax; };
struct rect { int left; int top; int right; int bottom; };
struct formatrange { void *hdc; void *hdcTarget; struct rect rc; struct rect rcPage; struct charrange chrg; };

int SendMessage(void *hWnd, int msg, int wParam, struct formatrange *lParam)
{
	if (msg != EM_FORMATRANGE || lParam == NULL)
		return 0;
	return lParam->chrg.cpMax;
}
