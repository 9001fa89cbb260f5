/* meas stand-in: the TDR commands (cmd 2 trace, cmd 16 automatic TDR), answered from the line
   file. Sample i of the 1596 is taken at round-trip time i*dt, dt = 3*range/(1600*c) (the range is
   metres at velocity factor 2/3; ten times longer with the loaded-cable pulse). The trace is
   the launch pulse plus one echo per discontinuity (open +1, short -1, wet joint about -0.25),
   each a raised-cosine pulse delayed by 2x/(vf*c), reduced by the partial reflections before it
   and by the cable loss (atten at 1 MHz scaled by the square root of the pulse frequency
   0.03/width), widened by that loss, amplified by the gain and clipped to +-32767. */

#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include "meas.h"

#define NS 1596
#define FS 32767.0
#define MAXEV 24

struct tdrcmd { int16_t size, cmd, sn, mode; int32_t range, pulse, gain, dg; int16_t la, slave, rep, port; };
struct tdrres { int16_t size, res, sn, line; int16_t data[NS]; int32_t curpos, markpos; };
struct autotdrcmd { int16_t size, cmd, sn, mode, maxdist, port; };
struct auttdr { int32_t range, pulse, gain, index; };
struct autotdrres { int16_t size, res, sn, num; struct auttdr data[MAXEV]; };
_Static_assert(sizeof(struct tdrcmd) == 32, "tdrcmdstruct");
_Static_assert(sizeof(struct tdrres) == 3208, "TdrRes.tdrresstruct");
_Static_assert(sizeof(struct autotdrcmd) == 12, "autotdrcmdstruct");
_Static_assert(sizeof(struct autotdrres) == 392, "autotdrresstruct");

enum { L1, L2, L1ANDL2, L1MINL2, XTALK };                 /* var.TDRModeType */
static const double pulse_ns[12] = { 4, 6, 10, 30, 60, 100, 300, 600, 1000, 3000, 6000, 330000 };
static const int ranges[11] = { 16, 32, 64, 160, 320, 640, 1600, 3200, 6400, 16000, 32000 };
static const int auto_pulse[11] = { 1, 1, 1, 1, 1, 1, 3, 6, 8, 9, 10 };   /* ns6 .. us6 */

struct event { double x, rho; };

static double vf(void) { return line_num("vf", 0.67); }

static double rho_of(const char* kind)
{
    if (!strcasecmp(kind, "open")) return 1;
    if (!strcasecmp(kind, "short")) return -1;
    if (!strcasecmp(kind, "wet")) return -0.25;
    return 0;
}

/* the discontinuities of pair L1 or L2 in distance order, ending with the line's end (L1's as
   farend says, L2's open); a wet joint's reflection changes from sweep to sweep (moisture) */
static int events(int l2, int sweep, struct event* ev)
{
    char buf[160], *tok, *save;
    const char* bf = line_str("fault", "none");
    double end = line_num("length", 1000), x;
    int n = 0, i, j;
    struct event t;

    snprintf(buf, sizeof buf, "%s", line_str(l2 ? "l2_faults" : "tdr_faults", ""));
    for (tok = strtok_r(buf, ",", &save); tok && n < MAXEV - 1; tok = strtok_r(NULL, ",", &save)) {
        char kind[16] = "";
        if (sscanf(tok, "%lf %15s", &x, kind) == 2 && rho_of(kind) != 0 && x < end) {
            ev[n].x = x;
            ev[n].rho = rho_of(kind);
            if (!strcasecmp(kind, "wet")) ev[n].rho *= 0.6 + 0.8 * ((sweep * 7919 + n * 104729) % 101) / 100.0;
            n++;
        }
    }
    /* the bridge fault of pair a-b cuts L1 there */
    if (!l2 && (!strcasecmp(bf, "open") || !strcasecmp(bf, "short")) && line_num("fault_pos", end) < end) {
        end = line_num("fault_pos", end);
        ev[n].x = end;
        ev[n++].rho = rho_of(bf);
    }
    else {
        ev[n].x = end;
        ev[n++].rho = l2 || !strcasecmp(line_str("farend", "open"), "open") ? 1 : -1;   /* ab, abe: short */
    }
    for (i = 1; i < n; i++)
        for (j = i; j > 0 && ev[j].x < ev[j - 1].x; j--) { t = ev[j]; ev[j] = ev[j - 1]; ev[j - 1] = t; }
    while (n > 0 && ev[n - 1].x > end) n--;
    return n;
}

/* round-trip loss in dB to distance x for the pulse width w (ns) */
static double loss(double x, double w)
{
    return line_num("atten", 12) * 2 * x / 1000 * sqrt(30 / w);
}

#define C 0.299792458   /* m/ns */

static double dt_ns(int range, int pulse) { return 3.0 * range / (1600 * C) * (pulse == 11 ? 10 : 1); }

/* sample where the echo from distance x starts */
static double echo_i(double x, int range) { return 2 * x / (vf() * C) / dt_ns(range, 0); }

static void add_pulse(double* s, double t0, double w, double a, double dt)
{
    double wd = w < 2 * dt ? 2 * dt : w;   /* a sample spans dt: a narrow pulse is spread over it */
    int i, i0 = (int)(t0 / dt), i1 = (int)((t0 + wd) / dt) + 1;
    a *= w / wd;
    if (i0 < 0) i0 = 0;
    for (i = i0; i <= i1 && i < NS; i++) {
        double tau = i * dt - t0;
        if (tau >= 0 && tau <= wd) s[i] += a * 0.5 * (1 - cos(2 * M_PI * tau / wd));
    }
}

/* one pair's trace at 0 dB, full scale 1; launch pulse 0.5 */
static void trace(double* s, int l2, int sweep, int range, int pulse, int launch)
{
    struct event ev[MAXEV];
    double w = pulse_ns[pulse < 0 || pulse > 11 ? 0 : pulse], dt = dt_ns(range, pulse), pass = 1, l;
    int n = events(l2, sweep, ev), k;

    memset(s, 0, NS * sizeof *s);
    if (launch) add_pulse(s, 0, w, 0.5, dt);
    for (k = 0; k < n; k++) {
        l = loss(ev[k].x, w);
        add_pulse(s, 2 * ev[k].x / (vf() * C), w * (1 + l / 20), 0.5 * ev[k].rho * pass * pow(10, -l / 20), dt);
        pass *= 1 - ev[k].rho * ev[k].rho;
    }
}

static double xtalk(void) { return pow(10, line_num("xtalk", -40) / 20); }

/* the trace the mode asks for, at 0 dB */
static void mode_trace(double* s, int mode, int l2, int sweep, int range, int pulse)
{
    double b[NS];
    int i;
    trace(s, mode == L2 || l2, sweep, range, pulse, 1);
    if (mode == L1MINL2) {
        trace(b, 1, sweep, range, pulse, 1);
        for (i = 0; i < NS; i++) s[i] -= b[i];
    }
    if (mode == XTALK)
        for (i = 0; i < NS; i++) s[i] *= xtalk();
}

static unsigned rnd_state = 12345;
static double rnd(void)
{
    rnd_state = rnd_state * 1103515245 + 12345;
    return ((rnd_state >> 8) & 0xffff) / 32768.0 - 1;
}

static void send_trace(const struct tdrcmd* c, int line, int sweep)
{
    struct tdrres r;
    double s[NS], g = pow(10, c->gain / 20.0), w = pulse_ns[c->pulse < 0 || c->pulse > 11 ? 0 : c->pulse];
    double nrms = pow(10, (line_num("noise", -140) + 100) / 20) / FS * 100 / sqrt(w / 4), v;
    int i, k, m = c->dg > 0 ? c->dg : 0;

    mode_trace(s, c->mode, line, sweep, c->range, c->pulse);
    memset(&r, 0, sizeof r);
    r.size = sizeof r;
    r.res = 2;
    r.sn = c->sn;
    r.line = line || c->mode == L2;
    for (i = 0; i < NS; i++) {
        for (v = 0, k = -m; k <= m; k++) v += s[i + k < 0 ? 0 : i + k >= NS ? NS - 1 : i + k];
        v = (v / (2 * m + 1) + nrms * rnd() / sqrt(2 * m + 1)) * g * FS;
        r.data[i] = v > FS ? FS : v < -FS ? -FS : (int16_t)v;
    }
    queue_result(&r, sizeof r);
}

/* cmd 2: the device sweeps while it runs: each command is answered by tdr_sweeps traces (L1 and
   L2 in turn when both are asked) */
void cmd_tdr(const void* cmd, int len)
{
    const struct tdrcmd* c = cmd;
    int n = c->rep ? line_num("tdr_sweeps", 4) : 1, i;
    if (len < (int)sizeof *c) return;
    for (i = 0; i < n; i++) {
        send_trace(c, 0, i);
        if (c->mode == L1ANDL2) send_trace(c, 1, i);
    }
}

/* cmd 16: for each discontinuity up to maxdist the shortest range that shows it in the first
   7/8 of the trace, that range's usual pulse and the least gain that lifts its echo to a quarter
   of full scale; index is the sample where the echo starts. Echoes that need more than 90 dB are
   not found. */
void cmd_autotdr(const void* cmd, int len)
{
    const struct autotdrcmd* c = cmd;
    struct autotdrres r;
    struct event ev[MAXEV];
    double s[NS], peak;
    int n, k, ri, g, i, idx, i1;

    if (len < (int)sizeof *c) return;
    memset(&r, 0, sizeof r);
    r.size = sizeof r;
    r.res = 16;
    r.sn = c->sn;
    n = events(0, 0, ev);
    for (k = 0; k < n && ev[k].x <= c->maxdist; k++) {
        for (ri = 0; ri < 10 && echo_i(ev[k].x, ranges[ri]) > NS * 7 / 8; ri++) ;
        idx = (int)(echo_i(ev[k].x, ranges[ri]) + 0.5);
        i1 = k + 1 < n ? (int)echo_i(ev[k + 1].x, ranges[ri]) : NS;
        mode_trace(s, c->mode == XTALK ? XTALK : L1, 0, 0, ranges[ri], auto_pulse[ri]);
        for (peak = 0, i = idx; i < i1 && i < NS; i++) if (fabs(s[i]) > peak) peak = fabs(s[i]);
        for (g = 0; g <= 90 && peak * pow(10, g / 20.0) < 0.25; g += 6) ;
        if (g > 90) continue;
        r.data[r.num].range = ranges[ri];
        r.data[r.num].pulse = auto_pulse[ri];
        r.data[r.num].gain = g;
        r.data[r.num].index = idx;
        r.num++;
    }
    queue_result(&r, sizeof r);
}
