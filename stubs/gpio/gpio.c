/* Stand-in for GpioLib.dll, the device's GPIO pin library: every pin is a plain in-memory
   register holding its alternate function, direction and level (all 0 at start). */

#define NPINS 256

static int altfn[NPINS], dirout[NPINS], level[NPINS];

int SetPinAltFn(int pin, int fn, int out)
{
    if (pin < 0 || pin >= NPINS) return 0;
    altfn[pin] = fn;
    dirout[pin] = out;
    return 1;
}

int SetPinLevel(int pin, int val)
{
    if (pin < 0 || pin >= NPINS) return 0;
    level[pin] = val != 0;
    return 1;
}

int GetPinLevel(int pin)
{
    if (pin < 0 || pin >= NPINS) return 0;
    return level[pin];
}
