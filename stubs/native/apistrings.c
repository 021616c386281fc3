/* Stand-in for apistrings.dll, the product's branding strings. Its table is this stand-in's data. */
#include <stddef.h>
#include <stdint.h>

static const char *const branding[] =
{
    [4] = "LanGuard",
    [6] = "lnss",
    [8] = "9",
    [9] = "5",
    [20] = "lnssattendant",
    [23] = "Software\\LANDETRO\\LNSS9",
    [26] = "1033",
    [29] = "Lite",
    [30] = "Full",
};

/* Copies the string for id into buffer as UTF-16, at most max units with the NUL; "" for an unknown id. */
int LoadBrandingString(int id, uint16_t *buffer, int max)
{
    const char *text = (0 <= id && id < (int)(sizeof branding / sizeof *branding) && NULL != branding[id]) ? branding[id] : "";
    int length = 0;
    if (max <= 0)
    {
        return 0;
    }
    for (; 0 != text[length] && length < max - 1; length++)
    {
        buffer[length] = (unsigned char)text[length];
    }
    buffer[length] = 0;
    return length;
}
