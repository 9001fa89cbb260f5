/* Stand-in for meas.dll, the library of the tester's measuring hardware. Every command struct
   sent by SendMeasCmd is answered at once by the result struct the program reads for it,
   computed from a simulated line described in a text file (line.txt beside this library, or
   the file named by MEAS_LINE). Results wait in a queue; each is due DUE_MS after it is queued,
   as the device answers after its measuring time, and then posts message 0x8000 to the window
   that SendMeasNotify names at that time. */

#define _GNU_SOURCE
#include <dlfcn.h>
#include <locale.h>
#include <math.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include "meas.h"

int PostMessage(void* hwnd, int msg, int wparam, int lparam);   /* libcoredll */

#define WM_MEASRES 0x8000
#define MAXKEYS 128
#define DUE_MS 20

struct result { struct result* next; int len; unsigned char data[]; };

static pthread_mutex_t qlock = PTHREAD_MUTEX_INITIALIZER;
static struct result *qhead, *qtail;
static void* notifyhwnd;
static int undue;       /* results queued but not yet due */
static char caldir[512];
static char keys[MAXKEYS][40], vals[MAXKEYS][160];
static int nkeys = -1;

/* ---- simulated line ---- */

static char* trim(char* s)
{
    char* e;
    while (*s == ' ' || *s == '\t') s++;
    e = s + strlen(s);
    while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n')) *--e = 0;
    return s;
}

static void load_line(void)
{
    char path[600], buf[256], *p, *eq;
    const char* env = getenv("MEAS_LINE");
    Dl_info di;
    FILE* f;

    nkeys = 0;
    if (env && *env) snprintf(path, sizeof path, "%s", env);
    else if (dladdr((void*)load_line, &di) && di.dli_fname && (p = strrchr(di.dli_fname, '/')))
        snprintf(path, sizeof path, "%.*s/line.txt", (int)(p - di.dli_fname), di.dli_fname);
    else snprintf(path, sizeof path, "line.txt");
    if (!(f = fopen(path, "r"))) return;
    while (fgets(buf, sizeof buf, f) && nkeys < MAXKEYS) {
        if ((p = strchr(buf, '#'))) *p = 0;
        if (!(eq = strchr(buf, '='))) continue;
        *eq = 0;
        snprintf(keys[nkeys], sizeof keys[0], "%s", trim(buf));
        snprintf(vals[nkeys], sizeof vals[0], "%s", trim(eq + 1));
        nkeys++;
    }
    fclose(f);
}

const char* line_str(const char* key, const char* def)
{
    int i;
    if (nkeys < 0) load_line();
    for (i = 0; i < nkeys; i++)
        if (!strcasecmp(keys[i], key)) return vals[i];
    return def;
}

/* numbers are read with a '.' decimal point whatever the process locale */
double line_num(const char* key, double def)
{
    static locale_t cloc;
    const char* s = line_str(key, NULL);
    char* end;
    double v;
    if (!s) return def;
    if (!cloc) cloc = newlocale(LC_NUMERIC_MASK, "C", (locale_t)0);
    v = strtod_l(s, &end, cloc);
    return end == s ? def : v;
}

/* length of the line, km (at least a metre) */
double km(void) { double l = line_num("length", 1200) / 1000; return l < 0.001 ? 0.001 : l; }

int16_t val(double v)
{
    v = floor(v + 0.5);
    return (int16_t)(v > 32767 ? 32767 : (v < -32767 ? -32767 : v));
}

/* propagation constant per km at f Hz */
double complex gamma_km(double f, double complex* z0)
{
    double r0 = (line_num("r_a", 130) + line_num("r_b", 130)) / km(), c = line_num("c_ab", 54) * 1e-9 / km();
    double l = line_num("ind", 0.6) * 1e-3, w = 2 * M_PI * (f < 1 ? 1 : f);
    double r1 = line_num("atten", 12) / 8.686 * 2 * sqrt(l / c), r = r0;
    double complex zs, yp;
    if (r1 > r0 && f > 1e6 * (r0 / r1) * (r0 / r1)) r = r1 * sqrt(f / 1e6);
    zs = r + I * w * l;
    yp = I * w * c;
    if (z0) *z0 = csqrt(zs / yp);
    return csqrt(zs * yp);
}

void copy_text(unsigned char* dst, int size, const char* s)
{
    memset(dst, 0, size);
    strncpy((char*)dst, s, size - 1);
}

const char* cal_dir(void) { return caldir; }

/* ---- result queue ---- */

/* one result is due: it is announced to the window registered now */
static void* deliver(void* arg)
{
    struct timespec t = { 0, DUE_MS * 1000000L };
    void* hwnd;
    nanosleep(&t, NULL);
    pthread_mutex_lock(&qlock);
    undue--;
    hwnd = notifyhwnd;
    pthread_mutex_unlock(&qlock);
    if (hwnd) PostMessage(hwnd, WM_MEASRES, 0, 0);
    return NULL;
}

void queue_result(const void* res, int len)
{
    struct result* r = malloc(sizeof *r + len);
    pthread_t t;
    r->next = NULL;
    r->len = len;
    memcpy(r->data, res, len);
    pthread_mutex_lock(&qlock);
    if (qtail) qtail->next = r; else qhead = r;
    qtail = r;
    undue++;
    pthread_mutex_unlock(&qlock);
    if (pthread_create(&t, NULL, deliver, NULL) == 0) pthread_detach(t);
}

static void clear_queue(void)
{
    struct result* r;
    pthread_mutex_lock(&qlock);
    while ((r = qhead)) { qhead = r->next; free(r); }
    qtail = NULL;
    pthread_mutex_unlock(&qlock);
}

/* ---- entry points ---- */

/* flag 1: start, caldir is the calibration folder (a CE path); flag 0: stop, ending any running
   measurement */
void measinit(int flag, const char* dir)
{
    char* p;
    if (flag) {
        snprintf(caldir, sizeof caldir, "%s", dir ? dir : "");
        for (p = caldir; *p; p++) if (*p == '\\') *p = '/';
        load_line();
    }
    else {
        bridge_stop();
        level_stop();
        notifyhwnd = NULL;
        clear_queue();
    }
}

void SendMeasCmd(const void* buf, int len)
{
    const struct cmdhead* h = buf;
    if (len < (int)sizeof *h) return;
    switch (h->cmd) {
    case 1:  cmd_stop(buf, len); break;
    case 2:  cmd_tdr(buf, len); break;
    case 3:  cmd_bridge(buf, len); break;
    case 4:  cmd_cal(buf, len); break;
    case 5:  cmd_bridgeslave(buf, len); break;
    case 6:  cmd_service(buf, len); break;   /* the service dialogue's replies */
    case 7:  cmd_service(buf, len); break;
    case 8:  cmd_level(buf, len); break;
    case 9:  cmd_info(buf, len); break;
    case 10: cmd_tel(buf, len); break;
    case 11: cmd_masterslave(buf, len); break;
    case 12: cmd_slave(buf, len); break;
    case 14: cmd_interruption(buf, len); break;
    case 15: cmd_seloss(buf, len); break;
    case 16: cmd_autotdr(buf, len); break;
    case 19: cmd_tdrtone(buf, len); break;
    case 18: cmd_setopt(buf, len); break;
    case 20: cmd_beep(buf, len); break;
    default: break;   /* unknown commands are not answered */
    }
}

int GetMeasRes(void* buf, int maxlen)
{
    struct result* r;
    int len;
    pthread_mutex_lock(&qlock);
    if ((r = qhead) && !(qhead = r->next)) qtail = NULL;
    pthread_mutex_unlock(&qlock);
    if (!r) return 0;
    len = r->len;
    memcpy(buf, r->data, len < maxlen ? len : maxlen);
    free(r);
    return len;
}

/* hwnd 0 stops the notifications; otherwise every result still queued that is already due is
   announced now (the others when they are due) */
void SendMeasNotify(void* hwnd)
{
    struct result* r;
    int n = 0;
    pthread_mutex_lock(&qlock);
    notifyhwnd = hwnd;
    for (r = qhead; r; r = r->next) n++;
    n -= undue;
    pthread_mutex_unlock(&qlock);
    if (hwnd) while (n-- > 0) PostMessage(hwnd, WM_MEASRES, 0, 0);
}
