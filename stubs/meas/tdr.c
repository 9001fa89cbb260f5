/* meas stand-in: the TDR commands (trace, automatic TDR). Not answered yet. */

#include "meas.h"

void cmd_tdr(const void* cmd, int len)
{
}

void cmd_autotdr(const void* cmd, int len)
{
}
