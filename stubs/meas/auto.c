/* meas stand-in: the master/slave command of the automatic tests (cmd 11, AutomaticTest).
   Each step is measured on the simulated line, a twisted pair of primary constants R (from
   r_a + r_b, rising with the skin effect so that the loss at 1 MHz is atten), L (ind) and C
   (c_ab); its far end is closed by the slave (the command's impedance) once a slave check of
   this run found one, else left open. Answers: res 11 with the command's sn, flag bit 0 the
   side (0 master, 1 slave), bit 1 the last answer of the step. */

#include <complex.h>
#include <math.h>
#include <string.h>
#include "meas.h"

struct mscmd { int16_t size, cmd, sn, meas, imped, level; int32_t freq, step; int16_t num; };
struct msres { int16_t size, res, sn, flag, data[500]; };
_Static_assert(sizeof(struct mscmd) == 24 && sizeof(struct msres) == 1008, "CommonForm.masterslavecmdstruct, MasterSlaveRes");

enum { CONNECT, LOSS, NOISE, RETLOSS, IMPED, BALANCE, NEXT, FEXT, LOSSREF, PSOPHNOISE, TOTDIST, GROUPDELAY, JITTER, EVENTS };

static int linked;      /* the slave answered the slave check of this run */

static int slave_there(void)
{
    return line_num("slave", 1) != 0 && strcmp(line_str("fault", "none"), "open") != 0;
}

static double lossdb(double f) { return 8.686 * creal(gamma_km(f, NULL)) * km(); }

/* impedance seen at one end, the other closed by zl ohm (0: open) */
static double complex zin(double f, double zl)
{
    double complex z0, t = ctanh(gamma_km(f, &z0) * km());
    if (zl <= 0) return z0 / t;
    return z0 * (zl + z0 * t) / (z0 + zl * t);
}

/* longitudinal balance: the pair's own (lcl at 1 MHz, 10 dB per decade) with the capacitive unbalance to earth */
static double balance(double f)
{
    double ca = line_num("c_ae", 90), cb = line_num("c_be", 90);
    double u = pow(10, -(line_num("lcl", 52) - 10 * log10(f / 1e6)) / 20);
    if (ca + cb > 0) u += fabs(ca - cb) / (ca + cb);
    return -20 * log10(u);
}

/* noise power of the voice band (300-3400 Hz), psophometrically weighted, dBm */
static double psophnoise(void) { return line_num("noise", -140) + 10 * log10(3100) - 2.5; }

static void measure(const struct mscmd* c, int16_t* d)
{
    int i, n = c->num < 0 ? 0 : (c->num > 500 ? 500 : c->num);
    double zr = c->imped, ftone = c->freq / 2.0, rx = c->level / 100.0 - lossdb(ftone);
    double complex z;
    for (i = 0; i < 500; i++) d[i] = INT16_MIN;
    for (i = 0; i < n; i++) {
        double f = (c->freq + (double)c->step * i) / 2;
        if (f <= 0) f = 1;
        switch (c->meas) {
        case LOSS: d[i] = val(100 * lossdb(f)); break;
        case NOISE: d[i] = val(100 * line_num("noise", -140)); break;
        case IMPED: d[i] = val(10 * cabs(zin(f, linked ? zr : 0))); break;
        case RETLOSS:
            z = zin(f, linked ? zr : 0);
            d[i] = val(100 * fmin(60, 20 * log10(cabs((z + zr) / (z - zr)))));
            break;
        case BALANCE: d[i] = val(100 * fmin(90, balance(f))); break;
        case NEXT: d[i] = val(100 * fmin(90, line_num("next", 65) - 15 * log10(f / 1e6))); break;
        case FEXT: d[i] = val(100 * fmin(90, line_num("fext", 50) - 20 * log10(f / 1e6) - 10 * log10(km()) + lossdb(f))); break;
        }
    }
    switch (c->meas) {
    case CONNECT: d[0] = slave_there(); break;
    case LOSSREF: d[0] = val(100 * lossdb(ftone)); break;
    case PSOPHNOISE:
        /* the screen's 200-3600 Hz noise spectrum in 20 Hz bins, then the weighted sum */
        for (i = 0; i < 171; i++) d[i] = val(100 * (line_num("noise", -140) + 10 * log10(20)));
        d[171] = val(100 * psophnoise());
        break;
    case TOTDIST:
        /* the screen's 200-3600 Hz spectrum in 20 Hz bins: the received tone in its bin, noise elsewhere */
        for (i = 0; i < 171; i++) d[i] = val(100 * (line_num("noise", -140) + 10 * log10(20)));
        if (ftone >= 200 && ftone < 3620) d[(int)((ftone - 200) / 20 + 0.5)] = val(100 * rx);
        d[171] = val(100 * rx);
        d[172] = val(100 * psophnoise());
        break;
    case GROUPDELAY: {
        /* delay of each point against the smallest of the sweep, us */
        double t[500], tmin = 1e9;
        for (i = 0; i < n && i + 40 < 500; i++) {
            double f = (c->freq + (double)c->step * i) / 2;
            if (f < 10) f = 10;
            t[i] = km() * (cimag(gamma_km(f * 1.01, NULL)) - cimag(gamma_km(f, NULL))) / (2 * M_PI * f * 0.01) * 1e6;
            if (t[i] < tmin) tmin = t[i];
        }
        for (i = 0; i < n && i + 40 < 500; i++) d[i + 40] = val(t[i] - tmin);
        break;
    }
    case JITTER:
        /* rms phase jitter the voice-band noise puts on the tone, deg x 100; a metallic pair adds no frequency error */
        d[0] = val(100 * 180 / M_PI * sqrt(pow(10, (psophnoise() - rx) / 10) / 2));
        d[1] = 0;
        d[2] = val(ftone);
        d[3] = val(100 * rx);
        break;
    case EVENTS: {
        /* reference level in dBm, then the counts of 15 minutes: amplitude and phase hits (none on a
           metallic pair), the interruptions and the impulses the line file gives */
        const char* b = line_str("breaks", "");
        int nb = 0;
        for (; *b; b++) if (*b != ' ' && *b != ',' && (b[1] == ',' || b[1] == 0)) nb++;
        d[0] = val(rx);
        d[1] = d[2] = 0;
        d[3] = nb;
        d[4] = val(15 * line_num("imp_rate", 0));
        break;
    }
    }
}

void cmd_masterslave(const void* cmd, int len)
{
    struct mscmd c;
    struct msres r;
    memset(&c, 0, sizeof c);
    memcpy(&c, cmd, len < (int)sizeof c ? len : (int)sizeof c);
    /* a run starts with sn 1; master/slave runs start with the slave check */
    if (c.meas == CONNECT) linked = slave_there();
    else if (c.sn == 1) linked = 0;
    memset(&r, 0, sizeof r);
    r.size = sizeof r;
    r.res = 11;
    r.sn = c.sn;
    /* the loss is received at the far end; the other steps are answered by both ends */
    if (c.meas != LOSS || !linked) {
        measure(&c, r.data);
        r.flag = linked && c.meas != CONNECT ? 0 : 2;
        queue_result(&r, sizeof r);
    }
    if (linked && c.meas != CONNECT) {
        measure(&c, r.data);
        r.flag = 3;
        queue_result(&r, sizeof r);
    }
}
