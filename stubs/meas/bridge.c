/* meas stand-in: the bridge commands (measurements, calibration, service, slave modes). Not answered yet. */

#include "meas.h"

void cmd_bridge(const void* cmd, int len)
{
}

void cmd_cal(const void* cmd, int len)
{
}

void cmd_service(const void* cmd, int len)
{
}

void cmd_slave(const void* cmd, int len)
{
}
