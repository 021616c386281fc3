/* Stand-in for warndlg.dll, the product's start-up warnings: it shows no dialog and returns how
   the program was launched, from the environment variable WARNDLG_RESULT (0 when unset):
   non-zero as help or at boot-up, 1 also asks for maintenance. */
#include <stdint.h>
#include <stdlib.h>

intptr_t ShowWarnings(void)
{
    const char *result = getenv("WARNDLG_RESULT");
    return NULL != result ? strtol(result, NULL, 10) : 0;
}
