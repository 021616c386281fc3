/* Stand-in for update.exe, the product's updater, which can't be had: it appends its arguments
   as one line to update.log in the working directory and exits 0. */
#include <stdio.h>

int main(int argc, char **argv)
{
    FILE *log = fopen("update.log", "a");
    if (NULL == log)
    {
        return 1;
    }
    for (int i = 1; i < argc; i++)
    {
        fprintf(log, 1 == i ? "%s" : " %s", argv[i]);
    }
    fputc('\n', log);
    return 0 == fclose(log) ? 0 : 1;
}
