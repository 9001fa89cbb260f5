/* meas stand-in: the master/slave command of the automatic tests. Not answered yet. */

#include "meas.h"

void cmd_masterslave(const void* cmd, int len)
{
}
