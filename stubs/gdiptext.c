/* Stand-in for the text part of the renderer under Mono: Debian's libgdiplus 6.1 places and measures text in pixels
 * whatever the Graphics' PageUnit, while it draws lines in that unit, so the printout (PageUnit Millimeter) puts all
 * its text at the top left. Built as libgdiptext.so on non-Windows; the mono.config made in the build (MONO_CONFIG)
 * maps gdiplus to it. It hands every call on to libgdiplus, converting the layout rectangle of GdipDrawString and
 * GdipMeasureString from the page unit to pixels and the measured box back (libgdiplus clips to the rectangle in the
 * page unit, so drawn text is not clipped). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stddef.h>

typedef struct { float X, Y, Width, Height; } RectF;
enum { UnitPoint = 3, UnitInch = 4, UnitDocument = 5, UnitMillimeter = 6 };
#define StringFormatFlagsNoClip 0x4000

static void *real(const char *name)
{
	return dlsym(RTLD_NEXT, name);
}

/* the printer's pages, whose device unit is the PostScript point whatever its dpi: Mono's printing hands
 * libgdiplus' PostScript context to Graphics.FromHdc, which gives that context back as the graphics of every
 * page, each page keeping the transformation of the page before; a page's drawing starts by setting the page
 * unit: there it starts untransformed, as with the new graphics of each page on Windows */
static void *postscript;

int GdipCreateFromHDC(void *hdc, void **graphics)
{
	int res = ((int (*)(void *, void **))real("GdipCreateFromHDC"))(hdc, graphics);
	if (res == 0 && *graphics == hdc)
		postscript = *graphics;
	return res;
}

int GdipSetPageUnit(void *graphics, int unit)
{
	if (graphics == postscript)
		((int (*)(void *))real("GdipResetWorldTransform"))(graphics);
	return ((int (*)(void *, int))real("GdipSetPageUnit"))(graphics, unit);
}

int GdipDeleteGraphics(void *graphics)
{
	if (graphics == postscript)
		postscript = NULL;
	return ((int (*)(void *))real("GdipDeleteGraphics"))(graphics);
}

static float pixels_per_unit(void *graphics)
{
	int unit = 0;
	float scale = 1, dpi = 72;
	((int (*)(void *, int *))real("GdipGetPageUnit"))(graphics, &unit);
	((int (*)(void *, float *))real("GdipGetPageScale"))(graphics, &scale);
	if (graphics != postscript)
		((int (*)(void *, float *))real("GdipGetDpiY"))(graphics, &dpi);
	switch (unit) {
	case UnitPoint: return scale * dpi / 72;
	case UnitInch: return scale * dpi;
	case UnitDocument: return scale * dpi / 300;
	case UnitMillimeter: return scale * dpi / 25.4f;
	default: return 1;
	}
}

int GdipDrawString(void *graphics, const void *text, int length, const void *font, const RectF *layout, const void *format, const void *brush)
{
	float f = pixels_per_unit(graphics);
	RectF rc = { layout->X * f, layout->Y * f, layout->Width * f, layout->Height * f };
	void *fmt = NULL;
	int flags = 0, res;
	if (format)
		((int (*)(const void *, void **))real("GdipCloneStringFormat"))(format, &fmt);
	else
		((int (*)(int, int, void **))real("GdipCreateStringFormat"))(0, 0, &fmt);
	((int (*)(void *, int *))real("GdipGetStringFormatFlags"))(fmt, &flags);
	((int (*)(void *, int))real("GdipSetStringFormatFlags"))(fmt, flags | StringFormatFlagsNoClip);
	res = ((int (*)(void *, const void *, int, const void *, const RectF *, const void *, const void *))real("GdipDrawString"))(graphics, text, length, font, &rc, fmt, brush);
	((int (*)(void *))real("GdipDeleteStringFormat"))(fmt);
	return res;
}

int GdipMeasureString(void *graphics, const void *text, int length, const void *font, const RectF *layout, const void *format, RectF *box, int *codepoints, int *lines)
{
	float f = pixels_per_unit(graphics);
	RectF rc = { layout->X * f, layout->Y * f, layout->Width * f, layout->Height * f };
	int res = ((int (*)(void *, const void *, int, const void *, const RectF *, const void *, RectF *, int *, int *))real("GdipMeasureString"))(graphics, text, length, font, &rc, format, box, codepoints, lines);
	if (box) {
		box->X /= f; box->Y /= f; box->Width /= f; box->Height /= f;
	}
	return res;
}
