/* Stand-in for spgm.dll, the spectrogram plug-in that spgm.cs starts (spgmver, spgmstart).
   A new recording asks the program, through its callback, for the head text, for power-off to
   be held off and for the result file; it then records NSPECT spectra of the line's noise
   (the "noise" density of the meas stand-in's line file) in NBIN bins and writes them to that
   file after the program's common result header, each record followed by its checksum byte.
   A recall reads such a file back and shows what it holds in a message box. Strings to the
   callback are UTF-16, as spgm.cs reads them; Windows paths are taken with '/' for '\'. */

#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <time.h>

const char* line_str(const char* key, const char* def);     /* libmeas.so */
double line_num(const char* key, double def);

typedef int (*mainfunc)(int func, const uint16_t* str1, uint16_t* str2, int num1);

#define NSPECT 10
#define NBIN 64
#define FSTART 4312.5f      /* Hz, first bin */
#define FSTEP 34500.0f      /* Hz, bin width */

#pragma pack(push, 2)
struct stp1 { char measid[6], date[20]; };
struct stp2 {
    char operatorname[17], resfilename[21], name[17], sernum[17], subver[17], swver[17];
    int16_t slavetype;
    char slavesernum[17], slaveswvertxt[17];
    int16_t slaveswver;
};
struct spgmdata { int16_t nspect, nbin; float fstart, fstep; float psd[NSPECT][NBIN]; };
#pragma pack(pop)

static void wide(uint16_t* dst, const char* s)
{
    while ((*dst++ = (unsigned char)*s++)) ;
}

static void copy(char* dst, int size, const char* s)
{
    size_t n = strnlen(s, size - 1);
    memset(dst, 0, size);
    memcpy(dst, s, n);
}

static void unix_path(char* dst, const char* s, int size)
{
    int i;
    for (i = 0; s[i] && i < size - 1; i++) dst[i] = s[i] == '\\' ? '/' : s[i];
    dst[i] = 0;
}

static void put(FILE* f, const void* rec, int len)
{
    const unsigned char* p = rec;
    unsigned char sum = 0;
    int i;
    for (i = 0; i < len; i++) sum += p[i];
    fwrite(rec, 1, len, f);
    fputc(sum, f);
}

static int get(FILE* f, void* rec, int len)
{
    unsigned char* p = rec;
    unsigned char sum = 0;
    int i, c;
    if (fread(rec, 1, len, f) != (size_t)len || (c = fgetc(f)) == EOF) return 0;
    for (i = 0; i < len; i++) sum += p[i];
    return sum == c;
}

void spgmver(uint8_t* version)
{
    memset(version, 0, 32);
    wide((uint16_t*)version, "1.00");
}

static void record(mainfunc func, const char* operatorname)
{
    uint16_t w[260];
    char path[260], buf[260], *base, *dot;
    static struct spgmdata d;
    struct stp1 h1;
    struct stp2 h2;
    time_t t = time(NULL);
    FILE* f;
    int i, j;

    func(7, NULL, NULL, 1);
    if (func(4, NULL, w, 259) == 0)
    {
        func(7, NULL, NULL, 0);
        return;
    }
    for (i = 0; w[i] && i < 259; i++) buf[i] = (char)w[i];
    buf[i] = 0;
    unix_path(path, buf, sizeof path);

    /* the noise is white: every bin of every spectrum holds the line's noise density */
    d.nspect = NSPECT;
    d.nbin = NBIN;
    d.fstart = FSTART;
    d.fstep = FSTEP;
    for (i = 0; i < NSPECT; i++)
        for (j = 0; j < NBIN; j++) d.psd[i][j] = (float)line_num("noise", -140);

    copy(h1.measid, 6, "spgm_");
    strftime(h1.date, sizeof h1.date, "%m/%d/%Y-%H:%M:%S", localtime(&t));
    memset(&h2, 0, sizeof h2);
    copy(h2.operatorname, 17, operatorname ? operatorname : "");
    base = strrchr(path, '/');
    copy(h2.resfilename, 21, base ? base + 1 : path);
    if ((dot = strrchr(h2.resfilename, '.'))) *dot = 0;
    copy(h2.name, 17, line_str("name", line_num("gfast", 0) ? "ELQ200" : "TALRIVIO35"));
    copy(h2.sernum, 17, line_str("serial", ""));
    copy(h2.subver, 17, line_str("subver", ""));
    copy(h2.swver, 17, line_str("swver", ""));

    if ((f = fopen(path, "wb")))
    {
        put(f, &h1, sizeof h1);
        put(f, &h2, sizeof h2);
        put(f, &d, sizeof d);
        fclose(f);
    }
    else
    {
        uint16_t head[16];
        wide(head, "Spectrogram");
        wide(w, "Result file cannot be written");
        func(5, head, w, 0);
    }
    func(7, NULL, NULL, 0);
}

static void recall(mainfunc func, const char* resultfile)
{
    static struct spgmdata d;
    struct stp1 h1;
    struct stp2 h2;
    uint16_t head[16], w[160];
    char path[260], buf[160];
    FILE* f;
    int ok;

    unix_path(path, resultfile, sizeof path);
    ok = (f = fopen(path, "rb")) && get(f, &h1, sizeof h1) && get(f, &h2, sizeof h2) && get(f, &d, sizeof d);
    if (f) fclose(f);
    if (ok)
        snprintf(buf, sizeof buf, "%.20s %.19s: %d spectra, %d bins from %.1f kHz, %.1f dBm/Hz", h2.resfilename, h1.date,
                 d.nspect, d.nbin, d.fstart / 1000, d.psd[0][0]);
    else
        snprintf(buf, sizeof buf, "%.120s: not a spectrogram result", path);
    wide(head, "Spectrogram");
    wide(w, buf);
    func(5, head, w, 0);
}

void spgmstart(void* hwndParent, mainfunc func, int32_t meas, const char* resultfile, int32_t reservedspace,
               int32_t language, const char* operatorname, const char* inifile, const char* txtfile, int32_t helpflag)
{
    uint16_t head[16];
    wide(head, "Spectrogram");
    func(1, head, NULL, 0);
    if (meas == 1) record(func, operatorname);
    else recall(func, resultfile);
}
