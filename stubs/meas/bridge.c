/* meas stand-in: the bridge commands (cmd 3 measurements, cmd 4 calibration, cmd 7 service and
   its replies, cmd 6, cmd 12 slave modes). A bridge measurement runs until it is stopped (cmd 1, a
   discharge or a new command): a worker thread queues one bridgeresstruct every SAMPLE_MS for the
   running command, computed by nodal analysis of the line file's pair (wires a, b in NSEG sections
   with their leakages and capacitances, the fault, the far end) with the bridge's source on the
   terminals that the meas code names, against the line's foreign DC voltages. The passive
   bridge's null indicator and dial (meas 6) follow the line file's "dial"; the far-end unit's
   Graaf readings come from here too (bridge_graaf), and a slave mode plays the course of a master
   at the far end (line file "master"). */

#include <complex.h>
#include <math.h>
#include <pthread.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <unistd.h>
#include "meas.h"

#define SAMPLE_MS 50
#define NSEG 20
#define MAXN (2 * (NSEG + 3) + 2)
#define VOVER 400.0     /* foreign voltage (peak) that overdrives the voltmeter */
#define VOVERB 100.0    /* ... that overdrives a resistance or capacitance measurement */
#define VWARN 10.0      /* ... that gives a warning (status 2) */
#define ACAMP 10.0      /* amplitude and frequency of the capacitance measurement */
#define ACFREQ 25.0
#define LCLCAL 40.0    /* balance of the LCL calibrator, dB */

struct bridgecmd { int16_t size, cmd, sn, meas, volt, vgain; int32_t cgain; int16_t beep, port; };
struct bridgeres {
    int16_t size, res, sn;
    uint8_t status;
    float a1, a2, a3, b1, b2, b3, c1;
};
struct calcmd { int16_t size, cmd, flag; };
struct calres { int16_t size, res, flag; };
struct slavecmd { int16_t size, cmd, mode, comp; uint8_t swver[2]; };
struct slaveres { int16_t size, res, sn, flag; };

static pthread_mutex_t blk = PTHREAD_MUTEX_INITIALIZER;
static pthread_t worker;
static int started, running;
static struct bridgecmd cur;
static int loopstate = -1;    /* far end set by the slave: 1 a-b joined, 2 a-b-E joined, -1 none */
static int mirror;            /* 1: the fault is seen from the far end (3-point over the far end) */
static int lastbal = 7, lastac; /* the last balance the bridge was set to, for the dial reading */
static int course, talked;    /* number of the far-end master's course (cmd 12; a new one or cmd 1
                                 ends it), and 1 once its talk request is made */
static double coursestep;
static char courseflags[8];

/* ---- the line as a network ---- */

static double complex Y[MAXN][MAXN], J[MAXN];

static void stamp(int p, int q, double complex y)   /* node -1 is E */
{
    if (p >= 0) Y[p][p] += y;
    if (q >= 0) Y[q][q] += y;
    if (p >= 0 && q >= 0) { Y[p][q] -= y; Y[q][p] -= y; }
}

static int solve(int n)
{
    int i, j, k, m;
    double complex t;
    for (k = 0; k < n; k++) {
        for (m = k, i = k + 1; i < n; i++) if (cabs(Y[i][k]) > cabs(Y[m][k])) m = i;
        if (cabs(Y[m][k]) == 0) return 0;
        for (j = 0; j < n; j++) { t = Y[k][j]; Y[k][j] = Y[m][j]; Y[m][j] = t; }
        t = J[k]; J[k] = J[m]; J[m] = t;
        for (i = k + 1; i < n; i++) {
            t = Y[i][k] / Y[k][k];
            for (j = k; j < n; j++) Y[i][j] -= t * Y[k][j];
            J[i] -= t * J[k];
        }
    }
    for (k = n - 1; k >= 0; k--) {
        for (j = k + 1; j < n; j++) J[k] -= Y[k][j] * J[j];
        J[k] /= Y[k][k];
    }
    return 1;
}

static int farend(void)
{
    const char* s;
    if (loopstate >= 0) return loopstate;
    s = line_str("farend", "open");
    if (!strcasecmp(s, "ab")) return 1;
    if (!strcasecmp(s, "abe")) return 2;
    return 0;
}

/* Drives the near ends: ua, ub are the voltages of a and b against E (NAN: terminal left open);
   floating: one source ua between a and b, E left out. Returns the currents the bridge sends
   into a and b. */
static void network(double w, double ua, double ub, int floating, double complex* ia, double complex* ib)
{
    double len = line_num("length", 1000), fpos = line_num("fault_pos", 0), fr = line_num("fault_r", 1) * 1e6;
    double frb = line_num("fault_rb", 1) * 1e6;
    double ra = line_num("r_a", 100), rb = line_num("r_b", 100);
    double gab = 1 / (line_num("riso_ab", 1e4) * 1e6), gae = 1 / (line_num("riso_ae", 1e4) * 1e6);
    double gbe = 1 / (line_num("riso_be", 1e4) * 1e6);
    double cab = line_num("c_ab", 50) * 1e-9, cae = line_num("c_ae", 80) * 1e-9, cbe = line_num("c_be", 80) * 1e-9;
    const char* fault = line_str("fault", "none");
    double pos[NSEG + 3], d;
    int np = 0, i, fi = -1, A, B, fe = farend(), n, open = !strcasecmp(fault, "open");
    int opena = open || !strcasecmp(fault, "open_a"), openb = open || !strcasecmp(fault, "open_b"), k;
    double complex ya, yb, yab;

    if (len <= 0) len = 1;
    if (fpos < 0) fpos = 0;
    if (fpos > len) fpos = len;
    if (mirror) fpos = len - fpos;
    for (i = 0; i <= NSEG; i++) {
        d = len * i / NSEG;
        if (fi < 0 && strcasecmp(fault, "none") && fpos <= d) {
            fi = np;                              /* an open has a node on each side of the break */
            for (k = (fpos < d) + (opena || openb); k > 0; k--) pos[np++] = fpos;
        }
        pos[np++] = d;
    }
    /* nodes: a_i = i, b_i = np + i; then the sources' currents (floating: one) */
    n = 2 * np;
    memset(Y, 0, sizeof Y);
    memset(J, 0, sizeof J);
    for (i = 0; i + 1 < np; i++) {
        d = (pos[i + 1] - pos[i]) / len;
        if (!(opena && i == fi)) stamp(i, i + 1, 1 / fmax(ra * d, 1e-6));    /* wire broken after the fault node */
        if (!(openb && i == fi)) stamp(np + i, np + i + 1, 1 / fmax(rb * d, 1e-6));
    }
    for (i = 0; i < np; i++) {                     /* leakage and capacitance, half of each section to its ends */
        d = ((i > 0 ? pos[i] - pos[i - 1] : 0) + (i + 1 < np ? pos[i + 1] - pos[i] : 0)) / 2 / len;
        yab = (gab + I * w * cab) * d; ya = (gae + I * w * cae) * d; yb = (gbe + I * w * cbe) * d;
        stamp(i, np + i, yab);
        stamp(i, -1, ya);
        stamp(np + i, -1, yb);
    }
    if (fi >= 0) {
        if (!strcasecmp(fault, "short")) stamp(fi, np + fi, 1 / fr);
        if (!strcasecmp(fault, "earth_a") || !strcasecmp(fault, "earth_ab")) stamp(fi, -1, 1 / fr);
        if (!strcasecmp(fault, "earth_b")) stamp(np + fi, -1, 1 / fr);
        if (!strcasecmp(fault, "earth_ab")) stamp(np + fi, -1, 1 / frb);
    }
    if (fe >= 1) stamp(np - 1, 2 * np - 1, 1 / 0.01);
    if (fe == 2) stamp(np - 1, -1, 1 / 0.01);
    A = n; B = n + 1;
    if (floating) {                               /* V(a0) - V(b0) = ua, source current x */
        Y[0][A] += 1; Y[np][A] -= 1; Y[A][0] += 1; Y[A][np] -= 1; J[A] = ua;
        n++;
    }
    else {
        if (!isnan(ua)) { Y[0][A] += 1; Y[A][0] += 1; J[A] = ua; }
        else Y[A][A] = 1;
        if (!isnan(ub)) { Y[np][B] += 1; Y[B][np] += 1; J[B] = ub; }
        else Y[B][B] = 1;
        n += 2;
    }
    if (!solve(n)) { *ia = *ib = 0; return; }
    *ia = isnan(ua) && !floating ? 0 : -J[A];
    *ib = floating ? -J[A] : isnan(ub) ? 0 : -J[B];
}

/* bridge test voltage of a volt code: 100 V (250 V with bit 16), reversed with bit 8 (the screens
   pair code+8 with code and take the differences) */
static double testvolt(int volt)
{
    double u = (volt & 16) ? 250 : 100;
    return (volt & 8) ? -u : u;
}

static double foreign(const char* dc, const char* ac)
{
    return fabs(line_num(dc, 0)) + fabs(line_num(ac, 0)) * sqrt(2);
}

/* resistance seen from the driven terminal (100 V), for the passive bridge's readings (ohm) */
static double resistance(double ua, double ub, int floating, int which)
{
    double complex ia, ib;
    network(0, ua, ub, floating, &ia, &ib);
    return fabs(100 / creal(which ? ib : ia));
}

/* Passive bridge balance: a and b at the same potential against E (DC, or the AC source), the
   ratio arms take the wires' currents. The share of b, |Ib| / (|Ia| + |Ib|), is where the dial
   balances the bridge (the dial reads M = 2000 * share); meas 8 and 12 have a and b swapped,
   10 and 12 see the fault from the far end (3-point). */
static double balshare(int meas, int ac)
{
    double complex ia, ib;
    mirror = meas == 10 || meas == 12;
    network(ac ? 2 * M_PI * ACFREQ : 0, ac ? ACAMP : 100, ac ? ACAMP : 100, 0, &ia, &ib);
    mirror = 0;
    if (cabs(ia) + cabs(ib) == 0) return 0.5;
    return (meas == 8 || meas == 12 ? cabs(ia) : cabs(ib)) / (cabs(ia) + cabs(ib));
}

/* the dial setting in thousandths (0..2000): the line file's "dial", or the balance point the
   operator turns it to */
static double dial(double share)
{
    const char* s = line_str("dial", "balance");
    return strcasecmp(s, "balance") ? line_num("dial", 1000) : fmin(fmax(2000 * share, 0), 2000);
}

/* The test leads' tips joined instead of the line (line file "terminals = leads"): the
   resistance (ohm) of the two leads that a lead calibration code drives (active 19-21, passive
   13-15); NAN for the line or any other code. */
static double leadpair(int meas)
{
    double ra = line_num("lead_a", 0.1), rb = line_num("lead_b", 0.1), re = line_num("lead_e", 0.1);
    if (strcasecmp(line_str("terminals", "line"), "leads")) return NAN;
    switch (meas) {
    case 13: case 19: return ra + rb;
    case 14: case 20: return ra + re;
    case 15: case 21: return rb + re;
    }
    return NAN;
}

static void measure(const struct bridgecmd* c, struct bridgeres* r)
{
    double u = testvolt(c->volt), fv, nan = NAN, lead = leadpair(c->meas);
    double complex ia = 0, ib = 0;
    int ac = c->volt == 4;
    double w = ac ? 2 * M_PI * ACFREQ : 0, v = ac ? ACAMP : u;
    /* the line's foreign DC voltages (its open-circuit voltages) drive currents of their own
       into the DC measurements; the screens take two test voltages and their differences */
    double fab = ac ? 0 : line_num("dcv_ab", 0), fa = ac ? 0 : line_num("dcv_ae", 0), fb = ac ? 0 : line_num("dcv_be", 0);

    memset(r, 0, sizeof *r);
    r->size = sizeof *r;
    r->res = 3;
    r->sn = c->sn;
    fv = isnan(lead) ? fmax(foreign("dcv_ab", "acv_ab"), fmax(foreign("dcv_ae", "acv_ae"), foreign("dcv_be", "acv_be"))) : 0;
    if (!isnan(lead)) {         /* joined leads: passive a1 in ohm, active the current through the pair */
        if (c->meas <= 15) r->a1 = lead;
        else { ia = c->meas == 21 ? 0 : v / lead; ib = c->meas == 20 ? 0 : v / lead; }
    }
    else switch (c->meas) {
    case 1: case 2: case 3: {   /* voltmeter: a1 DC, a2 AC rms */
        static const char* dc[] = { "dcv_ab", "dcv_ae", "dcv_be" }, *acv[] = { "acv_ab", "acv_ae", "acv_be" };
        r->a1 = line_num(dc[c->meas - 1], 0);
        r->a2 = line_num(acv[c->meas - 1], 0);
        if (foreign(dc[c->meas - 1], acv[c->meas - 1]) > VOVER) r->status = 4;
        return;
    }
    case 28:                    /* telephone port on hook: a-b DC and AC rms volts, AC Hz */
        r->a1 = line_num("dcv_ab", 0);
        r->a2 = line_num("acv_ab", 0);
        r->a3 = r->a2 ? line_num("acv_freq", 50) : 0;
        return;
    case 4:                     /* DC loop current a-b, A */
        r->a1 = line_num("dci_ab", 0) / 1000;
        return;
    case 19: case 29:           /* a against b, E left open */
        network(w, v - fab, 0, 1, &ia, &ib);
        break;
    case 20:                    /* a against E, b open */
        network(w, v - fa, nan, 0, &ia, &ib);
        break;
    case 21:                    /* b against E, a open */
        network(w, nan, v - fb, 0, &ia, &ib);
        break;
    case 22:                    /* a and b together against E */
        network(w, v - fa, v - fb, 0, &ia, &ib);
        break;
    case 25:                    /* the same with the fault seen from the far end (3-point) */
        mirror = 1;
        network(w, v - fa, v - fb, 0, &ia, &ib);
        mirror = 0;
        break;
    case 23:                    /* a against b and E */
        network(w, v - fa, -fb, 0, &ia, &ib);
        break;
    case 24:                    /* b against a and E */
        network(w, -fa, v - fb, 0, &ia, &ib);
        break;
    /* passive bridge: a1 is the resistance (ohm) the bridge reads */
    case 13:                    /* loop a-b */
        r->a1 = resistance(100, 0, 1, 0);
        break;
    case 14:                    /* a against E */
        r->a1 = resistance(100, nan, 0, 0);
        break;
    case 15:                    /* b against E */
        r->a1 = resistance(nan, 100, 0, 1);
        break;
    case 16:                    /* a and b against E */
        network(0, 100, 100, 0, &ia, &ib);
        r->a1 = fabs(100 / creal(ia + ib));
        ia = ib = 0;
        break;
    case 17:                    /* b against a and E */
        r->a1 = resistance(0, 100, 0, 1);
        break;
    case 18:                    /* a against b and E */
        r->a1 = resistance(100, 0, 0, 0);
        break;
    case 6:                     /* the dial of the last balance */
        r->a1 = dial(balshare(lastbal, lastac));
        break;
    case 7: case 8: case 10: case 12: {   /* null indicator: off balance times the source (bit 8: source off) */
        double s = balshare(c->meas, ac), off = s - dial(s) / 2000;
        r->a1 = ac ? ACAMP * fabs(off) : (c->volt & 8) ? 0 : 100 * off;
        break;
    }
    default:
        break;
    }
    if (c->meas <= 18) ia = ib = 0;
    else if (ac) {
        r->a1 = ACAMP;
        r->a2 = cabs(ia);
        r->a3 = cabs(ib);
        r->b1 = 0;
        r->b2 = carg(ia);
        r->b3 = carg(ib);
        r->c1 = ACFREQ;
    }
    else if (c->meas >= 19) {
        r->a1 = u;
        r->a2 = creal(ia);
        r->a3 = creal(ib);
    }
    if (fv > VOVERB) r->status = 4;
    else if (fv > VWARN) r->status = 2;
}

/* The worker ends with the measurement: the program's runtime, which the worker's posts reach,
   waits at exit for every thread that has called into it. */
static void* stream(void* arg)
{
    struct bridgeres r;
    struct timespec t = { 0, SAMPLE_MS * 1000000L };
    for (;;) {
        nanosleep(&t, NULL);
        pthread_mutex_lock(&blk);
        if (!running) break;
        measure(&cur, &r);
        queue_result(&r, sizeof r);
        pthread_mutex_unlock(&blk);
    }
    started = 0;
    pthread_mutex_unlock(&blk);
    return NULL;
}

/* cmd 1 and a discharge end the running measurement; cmd 1 also the far-end master's course */
void bridge_stop(void)
{
    pthread_mutex_lock(&blk);
    running = 0;
    course++;
    talked = 0;
    pthread_mutex_unlock(&blk);
}

/* scmd 1 releases the far end (as the line file says), 2 joins a and b, 3 joins a, b and E, 4
   (three-point) joins a and b */
void bridge_farend(int scmd)
{
    pthread_mutex_lock(&blk);
    loopstate = scmd == 3 ? 2 : scmd == 2 || scmd == 4 ? 1 : -1;
    pthread_mutex_unlock(&blk);
}

/* Graaf readings of the far-end unit (cmd 5 scmd 10): seven pairs, each a reading with the current
   one way (even index) and reversed (odd). The master's reading is the drop, in 10 uV, over the
   faulty wire beyond the earth fault while the unit at the far end drives the current into it;
   the unit's reading the drop before the fault while the master drives (1 mA, less when 100 V
   cannot drive it through the fault). */
void bridge_graaf(int16_t* mres, int16_t* sres)
{
    double len = line_num("length", 1000), fpos = line_num("fault_pos", 0), fr = line_num("fault_r", 1) * 1e6;
    const char* fault = line_str("fault", "none");
    double rw = line_num(strcasecmp(fault, "earth_b") ? "r_a" : "r_b", 100), rx, ry, m = 0, s = 0;
    int i;

    if (len <= 0) len = 1;
    fpos = fmin(fmax(fpos, 0), len);
    rx = rw * fpos / len;
    ry = rw - rx;
    if (!strcasecmp(fault, "earth_a") || !strcasecmp(fault, "earth_b") || !strcasecmp(fault, "earth_ab")) {
        m = fmin(32767, ry * fmin(1e-3, 100 / (ry + fr)) * 1e5);
        s = fmin(32767, rx * fmin(1e-3, 100 / (rx + fr)) * 1e5);
    }
    for (i = 0; i < 14; i++) {
        mres[i] = (i & 1 ? -m : m);
        sres[i] = (i & 1 ? -s : s);
    }
}

/* cmd 3: meas 5 discharges the cable (no answer); every other code starts streaming */
void cmd_bridge(const void* cmd, int len)
{
    const struct bridgecmd* c = cmd;
    if (len < (int)sizeof *c) return;
    pthread_mutex_lock(&blk);
    running = c->meas != 5;
    cur = *c;
    if (c->meas == 7 || c->meas == 8 || c->meas == 10 || c->meas == 12) {
        lastbal = c->meas;
        lastac = c->volt == 4;
    }
    if (running && !started && (started = pthread_create(&worker, NULL, stream, NULL) == 0)) pthread_detach(worker);
    pthread_mutex_unlock(&blk);
}

/* cmd 4: flag 1 is the bridge self-calibration, which passes and writes bcal.dat into the
   calibration folder (the bridge screens look for it). The level port calibrations pass (flag 0)
   only with what they need on the ports (line file "calport"), else fail (flag 1): the loss
   calibration (flag 2) sends on L1 and must get its level back on L2, within 1 dB, through the
   lead joining them (on the line, L2 gets only L1's crosstalk); the balance calibration (flag 3)
   must read the LCL calibrator's nominal balance. */
void cmd_cal(const void* cmd, int len)
{
    const struct calcmd* c = cmd;
    struct calres r = { sizeof r, 4, 0 };
    const char* port = line_str("calport", "line");
    char path[600];
    FILE* f;
    time_t now = time(NULL);

    if (c->flag == 1) {
        snprintf(path, sizeof path, "%s/bcal.dat", cal_dir());
        if ((f = fopen(path, "w"))) {
            fprintf(f, "bridge self-calibration %s", ctime(&now));
            fclose(f);
        }
        else r.flag = 1;
    }
    else if (c->flag == 2) {
        double loss = strcasecmp(port, "l1l2") ? line_num("next", 65) : 0;
        r.flag = fabs(loss) > 1;
    }
    else if (c->flag == 3) {
        double bal = strcasecmp(port, "lclcal") ? line_num("lcl", 52) : LCLCAL;
        r.flag = fabs(bal - LCLCAL) > 1;
    }
    queue_result(&r, sizeof r);
}

/* cmd 7 opens the service dialogue with the date of the day; the dialogue page the instrument
   shows (res 6: title, text, button captions) lists the device and the line file's calibration.
   The screen answers each page with cmd 6 (the pressed button): button 0, Exit, ends the
   dialogue (res 7); any other gets the page again. */
void cmd_service(const void* cmd, int len)
{
    static struct { int16_t size, cmd, year, month, day; } day;
    const struct { int16_t size, cmd, bnum; uint8_t input[16]; }* d = cmd;
    struct {
        int16_t size, res, flag;
        uint8_t input[16], title[48], btxt[8][16], mtext[1024];
    } r;
    char text[1024];

    if (d->cmd == 7) memcpy(&day, cmd, len < (int)sizeof day ? len : (int)sizeof day);
    else if (d->bnum == 0) {
        struct cmdhead end = { sizeof end, 7 };
        queue_result(&end, sizeof end);
        return;
    }
    memset(&r, 0, sizeof r);
    r.size = sizeof r;
    r.res = 6;
    copy_text(r.title, sizeof r.title, "Service");
    copy_text(r.btxt[0], 16, "Exit");
    snprintf(text, sizeof text, "%s %s\nSerial number: %s\nCards: %s %s%s %s\nFirmware: v%.2f\n"
        "Calibrated: %s\nToday: %d %d %d\n", line_str("name", line_num("gfast", 0) ? "ELQ200" : "TALRIVIO35"),
        line_str("subver", ""), line_str("serial", ""), line_str("cpucard", ""), line_str("bridgecard", ""),
        strcasecmp(line_str("bridge", "none"), "passive") ? "" : "P", line_str("levelcard", ""),
        line_num("version", 1), line_str("caldate", ""), day.year, day.month, day.day);
    copy_text(r.mtext, sizeof r.mtext, text);
    queue_result(&r, sizeof r);
}

/* the master's course: the next flag every coursestep s while arg is still the course */
static void* master(void* arg)
{
    struct slaveres r = { sizeof r, 12, 0, 0 };
    struct timespec t = { (time_t)coursestep, (long)((coursestep - (time_t)coursestep) * 1e9) };
    int i;
    for (i = 0; ; i++) {
        nanosleep(&t, NULL);
        pthread_mutex_lock(&blk);
        if (course != (intptr_t)arg || !courseflags[i]) break;
        r.flag = courseflags[i] - '0';
        talked = r.flag == 5;
        queue_result(&r, sizeof r);
        pthread_mutex_unlock(&blk);
    }
    pthread_mutex_unlock(&blk);
    return NULL;
}

/* cmd 12: slave modes 1 (leased) and 2 (switched) answer "waiting" (flag 1); mode 3 (Graaf
   slave) waits for a Graaf master and answers nothing. With a master at the far end (line file
   "master", its measuring time in s) that reaches the slave over a pair with no open wire, the
   master's course follows, a step every quarter of that time: measuring (flag 2), on hook (3), off
   hook (4), its talk request (5); the slave command sent after the talk resumes it: measuring,
   on hook, and the end, waiting again. */
void cmd_slave(const void* cmd, int len)
{
    const struct slavecmd* c = cmd;
    struct slaveres r = { sizeof r, 12, 0, 1 };
    pthread_t t;
    if (c->mode != 1 && c->mode != 2) return;
    pthread_mutex_lock(&blk);
    if (talked) r.flag = 2;
    queue_result(&r, sizeof r);
    coursestep = line_num("master", 0) / 4;
    snprintf(courseflags, sizeof courseflags, talked ? "31" : "2345");
    talked = 0;
    if (coursestep > 0 && strncasecmp(line_str("fault", "none"), "open", 4)
        && pthread_create(&t, NULL, master, (void*)(intptr_t)++course) == 0) pthread_detach(t);
    pthread_mutex_unlock(&blk);
}
