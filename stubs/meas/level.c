/* meas stand-in: the level commands (cmd 8 level meters, 10 telephone, 14 interruption, 15
   single-ended loss, 19 TDR tone). A level or interruption measurement runs until it is stopped
   (cmd 1 or a new command): it is answered at once and then every rep ms (interruption: every
   second) by a worker thread, which ends when nothing runs (so that it keeps no .NET domain of
   the program alive). The line is the pair of the line file (R from r_a + r_b rising
   with the skin effect so that the loss at 1 MHz is atten, L ind, C c_ab) ended at its far end
   or at an open/short fault; on it lie a flat noise (noise, dBm/Hz), the far-end generator's tone
   (tone, level less the line loss), impulses and interruptions. Levels go to the program in
   hundredths of dB as voltages referred to 600 ohm (dBm - 10 log(600/Z)), the screens add the
   impedance term back. */

#include <complex.h>
#include <math.h>
#include <pthread.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include "meas.h"

struct levelcmd {
    int16_t size, cmd, sn, meas, imped, level;
    int32_t freq, step;
    int16_t num, smode, rep, rxgain;
    int32_t txfreq;
    int16_t tximped;
};
struct levelres { int16_t size, res; int32_t index; int16_t sn, data[501]; };
struct intcmd { int16_t size, cmd, sn, imped, level, thr, tx, tximped; };
struct intres { int16_t size, res, sn, flag; int32_t time, data[250]; };
struct selcmd { int16_t size, cmd, sn; };
struct selres { int16_t size, res, sn, num; struct { int16_t freq, dist, loss; } data[16]; };
struct telcmd { int16_t size, cmd, func, data[6]; };
struct slaveres { int16_t size, res, sn, flag; };
_Static_assert(sizeof(struct levelcmd) == 36 && sizeof(struct levelres) == 1012, "CommonForm.levelcmdstruct, LevelRes.levelresstruct");
_Static_assert(sizeof(struct intcmd) == 16 && sizeof(struct intres) == 1012, "CommonForm.interruptioncmdstruct, LevelRes.interruptionresstruct");
_Static_assert(sizeof(struct selres) == 104 && sizeof(struct telcmd) == 18, "LevelRes.selossresstruct, CommonForm.telcmdstruct");

#define TICKS 5000          /* interruption time stamps per second */
#define MINLEVEL -50.0      /* weakest far-end tone the interruption counter accepts, dBm */
#define MAXBREAKS 32

static pthread_mutex_t lk = PTHREAD_MUTEX_INITIALIZER;
static int alive;                   /* the worker runs; it ends when nothing is left to answer */
static int running;                 /* 0, 8 (level) or 14 (interruption) */
static struct levelcmd cur;
static struct intcmd icur;
static double t0, due;              /* start and next answer, s */
static int point, lasttick;
static double hangup;               /* master/slave call: the far end hangs up at this time, 0 never */

static double now(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec + t.tv_nsec / 1e9;
}

/* ---- the line ---- */

static const char* fault(void) { return line_str("fault", "none"); }

static int cut(void) { return !strcmp(fault(), "open") || !strcmp(fault(), "short"); }

/* length up to the end the signals see: the far end or an open/short fault, km */
static double endkm(void)
{
    double f = line_num("fault_pos", 800) / 1000;
    return cut() && f > 0.001 && f < km() ? f : km();
}

static double lossdb(double f, double len) { return 8.686 * creal(gamma_km(f, NULL)) * len; }

/* impedance at the tester: open end, or a short at a short fault or a joined far end */
static double complex zin(double f)
{
    double complex z0, t = ctanh(gamma_km(f, &z0) * endkm());
    const char* fe = line_str("farend", "open");
    if (!strcmp(fault(), "short") || (!cut() && strcasecmp(fe, "open"))) return z0 * t;
    return z0 / t;
}

static double retloss(double f, double zr)
{
    double complex z = zin(f);
    return fmin(60, 20 * log10(cabs((z + zr) / (z - zr))));
}

/* longitudinal balance: the pair's own (lcl at 1 MHz, 10 dB per decade) with the capacitive unbalance to earth */
static double balance(double f)
{
    double ca = line_num("c_ae", 90), cb = line_num("c_be", 90);
    double u = pow(10, -(line_num("lcl", 52) - 10 * log10(f / 1e6)) / 20);
    if (ca + cb > 0) u += fabs(ca - cb) / (ca + cb);
    return fmin(90, -20 * log10(u));
}

static double psum(double a, double b) { return 10 * log10(pow(10, a / 10) + pow(10, b / 10)); }

static double noise(double bw) { return line_num("noise", -140) + 10 * log10(bw < 1 ? 1 : bw); }

/* noise of the voice band (300-3400 Hz), psophometrically weighted, dBm */
static double psophnoise(void) { return noise(3100) - 2.5; }

/* the far-end tone: its frequency (0: none arrives) and the level it arrives with, dBm */
static double tone(double* rx)
{
    double f = line_num("tone", 1020);
    if (f <= 0 || cut()) return 0;
    *rx = line_num("level", 0) - lossdb(f, km());
    return f;
}

/* power in the band lo..hi Hz, dBm */
static double band(double lo, double hi)
{
    double rx, ft = tone(&rx), p = noise(hi - lo);
    return ft && ft >= lo && ft <= hi ? psum(p, rx) : p;
}

/* dBm to the value the program gets for input impedance code z */
static double volt(double dbm, int z)
{
    if (z == 150) return dbm - 15;          /* the probe, 15 dB down, on a 600 ohm line */
    if (z <= 0 || z == 4000) z = 600;       /* high impedance: a 600 ohm line */
    return dbm - 10 * log10(600.0 / z);
}

/* ---- cmd 8 ---- */

static int perpoint(int meas) { return meas >= 4 && meas <= 7; }

static void levelanswer(const struct levelcmd* c, double t, struct levelres* r)
{
    int i, n = c->num < 1 ? 1 : (c->num > 501 ? 501 : c->num);
    double f0 = c->freq / 2.0, df = c->step / 2.0, rx, ft = tone(&rx), v;

    memset(r, 0, sizeof *r);
    r->size = sizeof *r;
    r->res = 8;
    r->sn = c->sn;
    r->index = (int32_t)(t * 1000);
    switch (c->meas) {
    case 2:                     /* selective level: one frequency, a synchronised sweep or a spectrum */
        if (n == 1) {
            double bw = c->step == -40 ? 20 : df, afc = c->step == -40 ? 100 : bw / 2;
            v = noise(bw);
            if (ft && fabs(ft - f0) <= afc) v = psum(v, rx);
            r->data[0] = val(100 * volt(v, c->imped));
            r->data[1] = ft && fabs(ft - f0) <= afc && ft < 16000 ? val(2 * ft) : INT16_MIN;
        }
        else for (i = 0; i < n; i++) {
            double f = f0 + df * i;
            if (c->smode > 1) v = ft ? psum(noise(df), line_num("level", 0) - lossdb(f, km())) : noise(df);
            else v = ft && fabs(ft - f) < df / 2 ? psum(noise(df), rx) : noise(df);
            r->data[i] = val(100 * volt(v, c->imped));
        }
        break;
    case 3:
        if (c->num == 2) {      /* noise with tone: the noise (tone notched out), the tone */
            r->data[0] = val(100 * psophnoise());
            r->data[1] = val(100 * (ft ? rx : psophnoise()));
        }
        else if (c->freq == 0 && c->step == 0) r->data[0] = val(100 * volt(psum(psophnoise(), ft >= 300 && ft <= 3400 ? rx : -200), c->imped));
        else r->data[0] = val(100 * volt(band(f0, df), c->imped));
        break;
    case 4: case 5: case 6: case 7: {
        double f = f0 + df * point;
        if (f < 1) f = 1;
        r->index = point;
        if (c->meas == 4) r->data[0] = val(100 * fmin(90, line_num("next", 65) - 15 * log10(f / 1e6)));
        else if (c->meas == 5) r->data[0] = val(10 * cabs(zin(f)));
        else if (c->meas == 6) r->data[0] = val(100 * retloss(f, c->imped));
        else r->data[0] = val(100 * balance(f));
        break;
    }
    case 8: {                   /* impulses above the threshold (level, 0.1 mV) so far */
        double peak = line_num("imp_peak", 0) * 10;
        r->data[0] = peak > 0 && peak >= c->level ? val(floor(line_num("imp_rate", 0) * t / 60)) : 0;
        break;
    }
    case 9:                     /* the far end's group delay sweep: level, then absolute delay in us */
        for (i = 0; i < n && i < 40; i++) {
            double f = f0 + df * i, len = endkm();
            if (f < 10) f = 10;
            r->data[i] = val(100 * (ft ? line_num("level", 0) - lossdb(f, km()) : noise(df)));
            r->data[i + 40] = ft ? val(len * (cimag(gamma_km(f * 1.01, NULL)) - cimag(gamma_km(f, NULL))) / (2 * M_PI * f * 0.01) * 1e6) : 0;
        }
        break;
    case 10: {                  /* echo of a 0 dBm 1 kHz burst, 5 ms a sample: the near end, the line's end */
        double ne = -retloss(1000, 600), fe = -2 * lossdb(1000, endkm());
        int k = (int)(2 * endkm() * 1000 / (line_num("vf", 0.67) * 3e8) * 1000 / 5 + 0.5);
        for (i = 0; i < 501; i++) r->data[i] = val(100 * psophnoise());
        r->data[0] = val(100 * ne);
        if (k < 501) r->data[k] = val(100 * (k ? psum(fe, psophnoise()) : psum(ne, fe)));
        break;
    }
    case 15:                    /* phase jitter (deg x 100) the voice-band noise puts on the tone, frequency error, tone, level */
        if (ft) {
            r->data[0] = val(100 * 180 / M_PI * sqrt(pow(10, (psophnoise() - rx) / 10) / 2));
            r->data[1] = 0;
            r->data[2] = val(ft);
            r->data[3] = val(100 * rx);
        }
        else {
            r->data[0] = r->data[1] = INT16_MIN;
            r->data[3] = val(100 * psophnoise());
        }
        break;
    case 17: {                  /* events: the line's counts of 15 minutes, pro rata, hits only when their size
                                   reaches the threshold (amplitude dB x 100 in step, phase deg in num), impulses
                                   when their peak as the dBm of a sine reaches it (dBm x 100 in smode); the tone */
        double e[3] = { 0, 0, 0 }, h[2] = { 0, 0 }, peak = line_num("imp_peak", 0);
        sscanf(line_str("events", "0 0 0"), "%lf %lf %lf", &e[0], &e[1], &e[2]);
        sscanf(line_str("hit_size", "0 0"), "%lf %lf", &h[0], &h[1]);
        if (100 * h[0] < c->step) e[0] = 0;
        if (h[1] < c->num) e[1] = 0;
        for (i = 0; i < 3; i++) r->data[1 + i] = val(floor(e[i] * t / 900));
        if (peak > 0 && 100 * 20 * log10(peak / (1000 * 0.7746 * M_SQRT2)) >= c->smode)
            r->data[4] = val(floor(line_num("imp_rate", 0) * t / 60));
        r->data[6] = val(100 * (ft ? rx : psophnoise()));
        break;
    }
    }
}

static void level_tick(double t)
{
    struct levelres r;
    int n = cur.num < 1 ? 1 : cur.num;
    levelanswer(&cur, t, &r);
    queue_result(&r, sizeof r);
    if (perpoint(cur.meas)) point = (point + 1) % n;
}

/* ---- cmd 14 ---- */

static int breaks(double b[][2])
{
    const char* s = line_str("breaks", "");
    int n = 0, k;
    while (n < MAXBREAKS && sscanf(s, " %lf %lf%n", &b[n][0], &b[n][1], &k) == 2) {
        n++;
        s += k;
        if (*s != ',') break;
        s++;
    }
    return n;
}

/* one record of the loss entries since the last one: bit 31 set starts a loss (repeated while it
   lasts), clear ends it; time stamps in ticks */
static void int_tick(double t)
{
    struct intres r;
    double b[MAXBREAKS][2];
    int i, n = breaks(b), k = 0, tick = (int)(t * TICKS);

    memset(&r, 0, sizeof r);
    r.res = 14;
    r.sn = icur.sn;
    r.time = tick;
    for (i = 0; i < n && k < 247; i++) {
        int s = (int)(b[i][0] * TICKS), e = s + (int)(b[i][1] * TICKS / 1000);
        if (s > tick || e <= lasttick) continue;
        if (s > lasttick) r.data[k++] = (int32_t)(0x80000000u | s);
        if ((e > tick ? tick : e) - s >= 1500 || e > tick) r.data[k++] = (int32_t)(0x80000000u | s);
        if (e <= tick) r.data[k++] = e;
    }
    lasttick = tick;
    r.size = 12 + 4 * k;
    queue_result(&r, r.size);
}

/* ---- worker ---- */

static void* stream(void* arg)
{
    struct timespec ts = { 0, 10 * 1000000L };
    struct slaveres h = { sizeof h, 12, 0, 4 };
    for (;;) {
        double t;
        nanosleep(&ts, NULL);
        pthread_mutex_lock(&lk);
        if (!running && !hangup) {
            alive = 0;
            pthread_mutex_unlock(&lk);
            return NULL;
        }
        t = now();
        if (running && t >= due) {
            if (running == 8) {
                level_tick(t - t0);
                due += (cur.rep < 50 ? 50 : cur.rep) / 1000.0;
            }
            else {
                int_tick(t - t0);
                due += 1;
            }
        }
        if (hangup && t >= hangup) {
            hangup = 0;
            queue_result(&h, sizeof h);
        }
        pthread_mutex_unlock(&lk);
    }
}

/* called with lk held */
static void wake(void)
{
    pthread_t w;
    if (!alive && pthread_create(&w, NULL, stream, NULL) == 0) {
        pthread_detach(w);
        alive = 1;
    }
}

static void start(int kind)
{
    running = kind;
    t0 = now();
    point = lasttick = 0;
    wake();
}

/* cmd 1 ends the running measurement */
void level_stop(void)
{
    pthread_mutex_lock(&lk);
    running = 0;
    pthread_mutex_unlock(&lk);
}

/* cmd 8: meas 1 is the generator (no answer); every other code is measured until stopped */
void cmd_level(const void* cmd, int len)
{
    pthread_mutex_lock(&lk);
    running = 0;
    memset(&cur, 0, sizeof cur);
    memcpy(&cur, cmd, len < (int)sizeof cur ? len : (int)sizeof cur);
    if (cur.meas != 1) {
        start(8);
        level_tick(0);
        due = t0 + (cur.rep < 50 ? 50 : cur.rep) / 1000.0;
    }
    pthread_mutex_unlock(&lk);
}

/* cmd 10: telephone functions act on the hardware only; a master/slave call (func 9, or 10 with
   1) ends when the far end hangs up after ms_hangup s (res 12, flag 4), func 0 goes on hook */
void cmd_tel(const void* cmd, int len)
{
    const struct telcmd* c = cmd;
    double s = line_num("ms_hangup", 0);
    pthread_mutex_lock(&lk);
    if (c->func == 0 || (c->func == 10 && c->data[0] == 0)) hangup = 0;
    else if ((c->func == 9 || (c->func == 10 && c->data[0] == 1)) && s > 0 && line_num("slave", 0) != 0) {
        hangup = now() + s;
        wake();
    }
    pthread_mutex_unlock(&lk);
}

/* cmd 14: first the reference record (flag 1: data[0] the tone level, dB x 100, data[1] 1 when
   no usable tone arrives), then a record of the losses every second */
void cmd_interruption(const void* cmd, int len)
{
    struct intres r;
    double rx = -200;
    int ok;
    pthread_mutex_lock(&lk);
    running = 0;
    memset(&icur, 0, sizeof icur);
    memcpy(&icur, cmd, len < (int)sizeof icur ? len : (int)sizeof icur);
    ok = tone(&rx) && rx >= MINLEVEL;
    memset(&r, 0, sizeof r);
    r.size = 12 + 8;
    r.res = 14;
    r.sn = icur.sn;
    r.flag = 1;
    r.data[0] = (int32_t)floor(100 * rx + 0.5);
    r.data[1] = !ok;
    queue_result(&r, r.size);
    if (ok) {
        start(14);
        due = t0 + 1;
    }
    pthread_mutex_unlock(&lk);
}

/* cmd 15: the loss of the line up to its end (or an open/short fault) at 16 frequencies, kHz,
   with that distance in m */
void cmd_seloss(const void* cmd, int len)
{
    const struct selcmd* c = cmd;
    struct selres r;
    int i;
    level_stop();
    memset(&r, 0, sizeof r);
    r.size = sizeof r;
    r.res = 15;
    r.sn = c->sn;
    r.num = 16;
    for (i = 0; i < 16; i++) {
        r.data[i].freq = 100 * (i + 1);
        r.data[i].dist = val(endkm() * 1000);
        r.data[i].loss = val(100 * lossdb(r.data[i].freq * 1000.0, endkm()));
    }
    queue_result(&r, sizeof r);
}

/* cmd 19: the tone is heard on the line only */
void cmd_tdrtone(const void* cmd, int len)
{
}
