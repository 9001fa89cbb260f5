/* meas stand-in: the status commands (stop, device info, option file, beep, remote unit info). */

#include <stdio.h>
#include <string.h>
#include <strings.h>
#include "meas.h"

static void read_date(const char* key, const char* def, int16_t* date)
{
    int y = 0, m = 0, d = 0;
    sscanf(line_str(key, def), "%d %d %d", &y, &m, &d);
    date[0] = y; date[1] = m; date[2] = d;
}

/* cmd 1: the program waits for no answer */
void cmd_stop(const void* cmd, int len)
{
    bridge_stop();
    level_stop();
}

/* cmd 20: the beep is silent here */
void cmd_beep(const void* cmd, int len)
{
}

/* cmd 9: identity and hardware bits from the line file; the licence option bytes stay 0, only
   byte 11, the local system type (0 none, 1 DT, 2 TI), comes from the line file */
void cmd_info(const void* cmd, int len)
{
    struct infores r;
    int gfast = line_num("gfast", 0) != 0;
    const char* bridge = line_str("bridge", "none");
    char card[32];

    memset(&r, 0, sizeof r);
    r.size = sizeof r;
    r.res = 9;
    r.version = line_num("version", 1);
    r.hw = gfast ? 4 : 2;
    if (!strcasecmp(bridge, "active") || !strcasecmp(bridge, "passive")) r.hw |= 1;
    r.cal = line_num("cal", 1);
    r.picver = line_num("picver", 1);
    copy_text(r.name, 16, line_str("name", gfast ? "ELQ200" : "TALRIVIO35"));
    copy_text(r.sernum, 16, line_str("serial", "00000000"));
    copy_text(r.subver, 16, line_str("subver", ""));
    copy_text(r.cpucard, 16, line_str("cpucard", ""));
    snprintf(card, sizeof card, "%.14s%s", line_str("bridgecard", ""), strcasecmp(bridge, "passive") ? "" : "P");
    copy_text(r.bridgecard, 16, card);
    copy_text(r.levelcard, 16, line_str("levelcard", ""));
    copy_text(r.swver, 16, line_str("swver", ""));
    read_date("caldate", "2024 1 1", r.caldate);
    r.options[11] = line_num("localsystem", 0);
    queue_result(&r, sizeof r);
}

/* cmd 18: writing an option file into the EEPROM is always refused (flag 0 would accept it) */
void cmd_setopt(const void* cmd, int len)
{
    struct optres r = { sizeof r, 18, 1 };
    queue_result(&r, sizeof r);
}

/* cmd 5: commands to the remote bridge unit: the far-end loop (scmd 1-4, set only when a unit
   is there, no answer), the ECFL30S identity (scmd 12), battery (scmd 13) and Graaf readings
   (scmd 10). flag 1: no answer from the far end; a tester as the far-end unit (type 3) never
   answers. */
void cmd_bridgeslave(const void* cmd, int len)
{
    const struct bridgeslavecmd* c = cmd;
    struct ecfl30sinfores r;

    if (c->scmd >= 1 && c->scmd <= 4) {
        if (line_num("slave", 0) != 0) bridge_farend(c->scmd);
        return;
    }
    if ((c->type & 15) == 3) {
        struct bridgeslaveres b = { sizeof b, 5, c->sn, 1 };
        queue_result(&b, sizeof b);
        return;
    }
    if ((c->type & 15) == 2 && c->scmd == 10) {
        struct graafres g = { sizeof g, 5, c->sn, line_num("slave", 0) == 0 };
        if (!g.flag) bridge_graaf(g.mres, g.sres);
        queue_result(&g, sizeof g);
        return;
    }
    if ((c->type & 15) != 2 || (c->scmd != 12 && c->scmd != 13)) return;
    memset(&r, 0, sizeof r);
    r.size = sizeof r;
    r.res = 5;
    r.sn = c->sn;
    if (line_num("slave", 0) == 0) r.flag = 1;
    else {
        r.swver = line_num("slave_swver", 1);
        r.batt = line_num("slave_batt", 6) * 100 + 0.5;
        copy_text(r.sernum, 16, line_str("slave_serial", "00000000"));
        read_date("slave_caldate", "2024 1 1", r.caldate);
    }
    queue_result(&r, sizeof r);
}
