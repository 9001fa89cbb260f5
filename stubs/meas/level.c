/* meas stand-in: the level commands (level meters, telephone, interruption, single-ended loss, TDR tone). Not answered yet. */

#include "meas.h"

void cmd_level(const void* cmd, int len)
{
}

void cmd_tel(const void* cmd, int len)
{
}

void cmd_interruption(const void* cmd, int len)
{
}

void cmd_seloss(const void* cmd, int len)
{
}

void cmd_tdrtone(const void* cmd, int len)
{
}
