/* Shared by the meas stand-in's sources: the line file, the result queue and the command and
   result structs, laid out as the program's CommonForm structs are marshalled (sequential,
   natural alignment). */

#include <complex.h>
#include <stdint.h>

const char* line_str(const char* key, const char* def);
double line_num(const char* key, double def);
void copy_text(unsigned char* dst, int size, const char* s);
const char* cal_dir(void);
void queue_result(const void* res, int len);
double km(void);
int16_t val(double v);              /* rounded and held within int16 */
double complex gamma_km(double f, double complex* z0);   /* per km, with the line's z0 */

/* every command starts with its size and its id; every result with its size and the id of the
   command it answers */
struct cmdhead { int16_t size, cmd; };

struct beepcmd { int16_t size, cmd, time; };
struct optcmd { int16_t size, cmd; uint8_t data[256]; };
struct optres { int16_t size, res, flag; };
struct bridgeslavecmd { int16_t size, cmd, sn, type, scmd, stime; };
struct graafres { int16_t size, res, sn, flag, mres[14], sres[14]; };
struct bridgeslaveres { int16_t size, res, sn, flag; uint16_t data[73]; };
struct ecfl30sinfores {
    int16_t size, res, sn, flag, swver, batt;
    uint8_t sernum[16];
    int16_t caldate[3];
};
struct infores {
    int16_t size, res, version, hw, cal, picver;
    uint8_t name[16], sernum[16], subver[16], cpucard[16], bridgecard[16], levelcard[16], swver[16];
    uint8_t options[16];
    int16_t caldate[3];
};

void cmd_stop(const void* cmd, int len);
void cmd_bridgeslave(const void* cmd, int len);
void cmd_info(const void* cmd, int len);
void cmd_setopt(const void* cmd, int len);
void cmd_beep(const void* cmd, int len);
void cmd_tdr(const void* cmd, int len);          /* tdr.c */
void cmd_autotdr(const void* cmd, int len);
void cmd_bridge(const void* cmd, int len);       /* bridge.c */
void cmd_cal(const void* cmd, int len);
void cmd_service(const void* cmd, int len);
void cmd_slave(const void* cmd, int len);
void bridge_stop(void);
void bridge_farend(int scmd);
void bridge_graaf(int16_t* mres, int16_t* sres);
void cmd_level(const void* cmd, int len);        /* level.c */
void level_stop(void);
void cmd_tel(const void* cmd, int len);
void cmd_interruption(const void* cmd, int len);
void cmd_seloss(const void* cmd, int len);
void cmd_tdrtone(const void* cmd, int len);
void cmd_masterslave(const void* cmd, int len);  /* auto.c */
