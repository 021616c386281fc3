/* Stand-in for landetro_log.dll, the product's logging library: each log is a CSV file in the
   working directory, one line an entry (date and time, type, source, message). Strings arrive
   as UTF-16 and are written as UTF-8. A handle is the log file's descriptor. */
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <time.h>

#define MAX_LOGS 1024

static FILE *logs[MAX_LOGS];
static char *sources[MAX_LOGS];
static const char *const types[] = { "Error", "Warning", "Information" };
static const int leads[] = { 0, 0xC0, 0xE0, 0xF0 };

static void write_utf8(FILE *file, const uint16_t *text)
{
    for (; NULL != text && 0 != *text; text++)
    {
        uint32_t c = *text;
        if (0xD800 <= c && c < 0xDC00 && 0xDC00 <= text[1] && text[1] < 0xE000)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (*++text - 0xDC00);
        }
        if (c < 0x80)
        {
            fputc(c, file);
            continue;
        }
        int extra = c < 0x800 ? 1 : c < 0x10000 ? 2 : 3;
        fputc(leads[extra] | (c >> (6 * extra)), file);
        while (0 < extra--)
        {
            fputc(0x80 | ((c >> (6 * extra)) & 0x3F), file);
        }
    }
}

static char *to_utf8(const uint16_t *text)
{
    char *result = NULL;
    size_t length = 0;
    FILE *stream = open_memstream(&result, &length);
    write_utf8(stream, text);
    fclose(stream);
    return result;
}

static int write_entry(uint32_t handle, uint32_t type, const char *source, const uint16_t *message)
{
    if (MAX_LOGS <= handle || NULL == logs[handle])
    {
        return 0;
    }
    char stamp[32];
    time_t now = time(NULL);
    strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", localtime(&now));
    fprintf(logs[handle], "%s,%s,%s,", stamp, type < 3 ? types[type] : types[2], source);
    write_utf8(logs[handle], message);
    fputc('\n', logs[handle]);
    return 0 == fflush(logs[handle]);
}

int gfilog_start_ex_w(uintptr_t *handle, const uint16_t *request, const uint16_t *source, int locking,
                      const uint16_t *log_file, const uint16_t *registry_key, int output_type, int limit)
{
    char *name = to_utf8(log_file);
    int descriptor = open(name, O_WRONLY | O_APPEND | O_CREAT, 0644);
    free(name);
    if (descriptor < 0 || MAX_LOGS <= descriptor)
    {
        return 0;
    }
    logs[descriptor] = fdopen(descriptor, "a");
    sources[descriptor] = to_utf8(source);
    *handle = descriptor;
    return 1;
}

int gfilog_AddLogEntry(uint32_t handle, uint32_t type, const uint16_t *source, const uint16_t *message)
{
    char *name = to_utf8(source);
    int written = write_entry(handle, type, name, message);
    free(name);
    return written;
}

int gfilog_log_w(uint32_t handle, uint32_t type, int level, void *data, int data_size,
                 const uint16_t *message, const uint16_t *extra)
{
    return MAX_LOGS > handle && write_entry(handle, type, sources[handle], message);
}

void gfilog_stop(uint32_t handle)
{
    if (MAX_LOGS > handle && NULL != logs[handle])
    {
        fclose(logs[handle]);
        free(sources[handle]);
        logs[handle] = NULL;
        sources[handle] = NULL;
    }
}
