/* A stand-in for the Win32 and MSVC runtime functions that Jalderio.dll calls, for machines that are not
   Windows (Jalderio.dll.config maps user32, gdi32, kernel32 and msvcrt here). GDI goes through libgdiplus,
   whose GpGraphics* and GpBitmap* Mono's System.Drawing hands out as HDC and HBITMAP. The window manager
   is not rebuilt: windows are only handles whose enabled state is kept in a table. */
#include <iconv.h>
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define UNIT_PIXEL 2
#define DT_CALCRECT 0x400

typedef struct { float x, y, width, height; } RectF;
typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct {
    int32_t height, ascent, descent, internalLeading, externalLeading, aveCharWidth, maxCharWidth, weight;
    int32_t overhang, digitizedAspectX, digitizedAspectY;
    uint16_t firstChar, lastChar, defaultChar, breakChar;
    uint8_t italic, underlined, struckOut, pitchAndFamily, charSet;
} TEXTMETRICW;
typedef struct { int32_t type, width, height, widthBytes; uint16_t planes, bitsPixel; void *bits; } BITMAP;

int GdipGetGenericFontFamilySansSerif(void **family);
int GdipCreateFont(void *family, float size, int style, int unit, void **font);
int GdipGetEmHeight(void *family, int style, uint16_t *height);
int GdipGetCellAscent(void *family, int style, uint16_t *ascent);
int GdipGetCellDescent(void *family, int style, uint16_t *descent);
int GdipGetLineSpacing(void *family, int style, uint16_t *spacing);
int GdipCreateSolidFill(uint32_t argb, void **brush);
int GdipDeleteBrush(void *brush);
int GdipMeasureString(void *graphics, const uint16_t *text, int length, void *font, const RectF *layout,
                      void *format, RectF *box, int *fitted, int *lines);
int GdipDrawString(void *graphics, const uint16_t *text, int length, void *font, const RectF *layout,
                   void *format, void *brush);
int GdipGetImageWidth(void *image, uint32_t *width);
int GdipGetImageHeight(void *image, uint32_t *height);
int GdipGetImagePixelFormat(void *image, int32_t *format);
int GdipDisposeImage(void *image);
int GdipCreateBitmapFromFile(const uint16_t *path, void **bitmap);

static size_t len16(const uint16_t *s) {
    size_t n = 0;
    while (s[n]) {
        n++;
    }
    return n;
}

static size_t convert(const char *to, const char *from, const void *in, size_t size, void *out, size_t room) {
    iconv_t cd = iconv_open(to, from);
    char *input = (char *)in, *output = out;
    size_t left = room;
    iconv(cd, &input, &size, &output, &left);
    iconv_close(cd);
    return room - left;
}

static char *narrow(const uint16_t *s) {
    size_t n = len16(s);
    char *out = calloc(4 * n + 1, 1);
    convert("UTF-8", "UTF-16LE", s, 2 * n, out, 4 * n);
    return out;
}

/* kernel32 */

uint32_t GetCurrentDirectoryW(uint32_t size, uint16_t *buffer) {
    char path[4096];
    uint16_t wide[4096];
    if (!getcwd(path, sizeof path)) {
        return 0;
    }
    uint32_t n = convert("UTF-16LE", "UTF-8", path, strlen(path), wide, sizeof wide) / 2;
    if (!buffer || size <= n) {
        return n + 1;
    }
    memcpy(buffer, wide, 2 * n);
    buffer[n] = 0;
    return n;
}

int CreateDirectoryW(const uint16_t *name, void *security) {
    char *path = narrow(name);
    int made = mkdir(path, 0777) == 0;
    free(path);
    return made;
}

int DeleteFileW(const uint16_t *name) {
    char *path = narrow(name);
    int deleted = unlink(path) == 0;
    free(path);
    return deleted;
}

/* msvcrt, over 16-bit characters */

uint16_t *wcschr(const uint16_t *s, uint16_t c) {
    for (;; s++) {
        if (*s == c) {
            return (uint16_t *)s;
        }
        if (!*s) {
            return NULL;
        }
    }
}

uint16_t *wcsrchr(const uint16_t *s, uint16_t c) {
    const uint16_t *found = NULL;
    do {
        if (*s == c) {
            found = s;
        }
    } while (*s++);
    return (uint16_t *)found;
}

uint16_t *wcsstr(const uint16_t *s, const uint16_t *sub) {
    for (;; s++) {
        size_t i = 0;
        while (sub[i] && s[i] == sub[i]) {
            i++;
        }
        if (!sub[i]) {
            return (uint16_t *)s;
        }
        if (!*s) {
            return NULL;
        }
    }
}

static int number(const uint16_t **format, const char **ap) {
    int n = 0;
    if (**format == '*') {
        n = *(const int *)*ap;
        *ap += sizeof(void *);
        ++*format;
    }
    while (**format >= '0' && **format <= '9') {
        n = 10 * n + *(*format)++ - '0';
    }
    return n;
}

int _vswprintf(uint16_t *buffer, const uint16_t *format, const char *ap) {
    int n = 0;
    for (; *format; format++) {
        if (*format != '%') {
            buffer[n++] = *format;
            continue;
        }
        char spec[16] = "%", text[512];
        size_t flags = 1;
        while (*++format && *format < 128 && strchr("-+ #0", *format)) {
            spec[flags++] = (char)*format;
        }
        int width = number(&format, &ap), precision = -1;
        if (*format == '.') {
            format++;
            precision = number(&format, &ap);
        }
        uint16_t conversion = *format;
        if (!conversion) {
            break;
        }
        snprintf(spec + flags, sizeof spec - flags, "*.*%c", (char)conversion);
        int length = 0;
        switch (conversion) {
        case 'd': case 'i':
            length = snprintf(text, sizeof text, spec, width, precision, *(const int *)ap);
            break;
        case 'u': case 'x': case 'X':
            length = snprintf(text, sizeof text, spec, width, precision, *(const unsigned *)ap);
            break;
        case 'f': case 'e': case 'g':
            length = snprintf(text, sizeof text, spec, width, precision, *(const double *)ap);
            break;
        case 'c': case 's': {
            uint16_t c[2] = { *(const uint16_t *)ap, 0 };
            const uint16_t *s = conversion == 'c' ? c : *(const uint16_t *const *)ap;
            int count = (int)len16(s), left = width < 0 || strchr(spec, '-');
            if (conversion == 's' && precision >= 0 && precision < count) {
                count = precision;
            }
            int pad = abs(width) - count;
            for (; !left && pad > 0; pad--) {
                buffer[n++] = ' ';
            }
            memcpy(buffer + n, s, 2 * count);
            n += count;
            for (; pad > 0; pad--) {
                buffer[n++] = ' ';
            }
            ap += sizeof(void *);
            continue;
        }
        default:
            buffer[n++] = conversion;
            continue;
        }
        ap += sizeof(void *);
        for (int i = 0; i < length && i < (int)sizeof text - 1; i++) {
            buffer[n++] = (unsigned char)text[i];
        }
    }
    buffer[n] = 0;
    return n;
}

/* user32: windows and messages */

static void **disabled;
static int disabled_count;

static int find_disabled(void *hwnd) {
    for (int i = 0; i < disabled_count; i++) {
        if (disabled[i] == hwnd) {
            return i;
        }
    }
    return -1;
}

int IsWindowEnabled(void *hwnd) {
    return find_disabled(hwnd) < 0;
}

int EnableWindow(void *hwnd, int enable) {
    int i = find_disabled(hwnd);
    if (enable && i >= 0) {
        disabled[i] = disabled[--disabled_count];
    } else if (!enable && i < 0) {
        disabled = realloc(disabled, (disabled_count + 1) * sizeof *disabled);
        disabled[disabled_count++] = hwnd;
    }
    return i >= 0;
}

intptr_t SendMessageW(void *hwnd, uint32_t message, uintptr_t wparam, intptr_t lparam) {
    return 0;
}

int MessageBoxW(void *hwnd, const uint16_t *text, const uint16_t *caption, uint32_t type) {
    static const int first_button[] = { 1, 1, 3, 6, 6, 4, 2 };
    char *title = caption ? narrow(caption) : strdup("Error"), *message = narrow(text);
    fprintf(stderr, "%s: %s\n", title, message);
    free(title);
    free(message);
    return first_button[(type & 0xF) < 7 ? type & 0xF : 0];
}

/* GDI through libgdiplus, in one font: sans-serif, 13 pixels */

static void *family, *sans;

static void *font(void) {
    if (!sans) {
        GdipGetGenericFontFamilySansSerif(&family);
        GdipCreateFont(family, 13, 0, UNIT_PIXEL, &sans);
    }
    return sans;
}

static RectF measure(void *hdc, const uint16_t *text, int length, const RectF *layout) {
    RectF box = { 0, 0, 0, 0 };
    GdipMeasureString(hdc, text, length, font(), layout, NULL, &box, NULL, NULL);
    return box;
}

int DrawTextW(void *hdc, const uint16_t *text, int count, RECT *rect, uint32_t format) {
    RectF layout = { rect->left, rect->top, 0, 0 };
    if (count < 0) {
        count = (int)len16(text);
    }
    if (!(format & DT_CALCRECT)) {
        layout.width = rect->right - rect->left;
        layout.height = rect->bottom - rect->top;
    }
    RectF box = measure(hdc, text, count, &layout);
    if (format & DT_CALCRECT) {
        rect->right = rect->left + (int32_t)ceilf(box.width);
        rect->bottom = rect->top + (int32_t)ceilf(box.height);
    } else {
        void *black;
        GdipCreateSolidFill(0xFF000000, &black);
        GdipDrawString(hdc, text, count, font(), &layout, NULL, black);
        GdipDeleteBrush(black);
    }
    return (int)ceilf(box.height);
}

int GetTextMetricsW(void *hdc, TEXTMETRICW *metrics) {
    static const RectF unbounded = { 0, 0, 0, 0 };
    uint16_t em, ascent, descent, spacing;
    font();
    GdipGetEmHeight(family, 0, &em);
    GdipGetCellAscent(family, 0, &ascent);
    GdipGetCellDescent(family, 0, &descent);
    GdipGetLineSpacing(family, 0, &spacing);
    memset(metrics, 0, sizeof *metrics);
    metrics->ascent = (int32_t)lroundf(13.0f * ascent / em);
    metrics->descent = (int32_t)lroundf(13.0f * descent / em);
    metrics->height = metrics->ascent + metrics->descent;
    metrics->internalLeading = metrics->height - 13;
    metrics->externalLeading = (int32_t)lroundf(13.0f * spacing / em) - metrics->height;
    if (metrics->externalLeading < 0) {
        metrics->externalLeading = 0;
    }
    const uint16_t *letters = (const uint16_t *)u"abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
    metrics->aveCharWidth = (int32_t)lroundf(measure(hdc, letters, 52, &unbounded).width / 52);
    metrics->maxCharWidth = (int32_t)ceilf(measure(hdc, (const uint16_t *)u"W", 1, &unbounded).width);
    metrics->weight = 400;
    return 1;
}

int GetObjectW(void *object, int size, void *buffer) {
    BITMAP *bitmap = buffer;
    uint32_t width, height;
    int32_t format;
    if (!buffer) {
        return sizeof *bitmap;
    }
    if (size < (int)sizeof *bitmap || GdipGetImageWidth(object, &width) || GdipGetImageHeight(object, &height)
        || GdipGetImagePixelFormat(object, &format)) {
        return 0;
    }
    memset(bitmap, 0, sizeof *bitmap);
    bitmap->width = (int32_t)width;
    bitmap->height = (int32_t)height;
    bitmap->bitsPixel = (uint16_t)(format >> 8 & 0xFF);
    bitmap->widthBytes = (int32_t)((width * bitmap->bitsPixel + 15) / 16 * 2);
    bitmap->planes = 1;
    return sizeof *bitmap;
}

int DeleteObject(void *object) {
    return GdipDisposeImage(object) == 0;
}

void *LoadBitmapW(void *instance, const uint16_t *name) {
    uint16_t path[4096];
    size_t n = 0;
    if ((uintptr_t)name < 0x10000) {
        char number[16];
        snprintf(number, sizeof number, "%u", (unsigned)(uintptr_t)name);
        for (; number[n]; n++) {
            path[n] = (unsigned char)number[n];
        }
    } else {
        n = len16(name);
        memcpy(path, name, 2 * n);
    }
    memcpy(path + n, u".bmp", 10);
    void *bitmap = NULL;
    return GdipCreateBitmapFromFile(path, &bitmap) == 0 ? bitmap : NULL;
}
