/* Stand-in for I2cLib.dll, the device's I2C bus library: every slave is a plain in-memory
   register block. The power PIC at 0x20 reports a charged battery and no mains (not charging):
   bytes 1-2 the battery voltage in 78.125 uV steps (big-endian), byte 3 the charge in percent,
   bytes 6-7 the mains sense (mains counts as present only above 155 and 3). */

#include <string.h>

static unsigned char regs[128][256] = {
    [0x20] = { 0x00, 0xCF, 0x80, 100, 0, 0, 0, 0 }   /* 0xCF80 = 53120 steps = 4.15 V */
};

void I2CInit(void) {}
void I2CDeInit(void) {}
void I2CSetSpeed(int speed) {}
int GetI2CLock(int timeout) { return 1; }
int ReleaseI2CLock(void) { return 1; }

/* offset -1: no register address is sent, the transfer starts at register 0 */
int I2CBurstRead(unsigned char addr, unsigned char* buf, short offset, short n)
{
    int start = offset < 0 ? 0 : offset;
    if (addr > 127 || n < 0 || start + n > 256) return 0;
    memcpy(buf, &regs[addr][start], n);
    return 1;
}

int I2CBurstWrite(unsigned char addr, const unsigned char* buf, short offset, short n)
{
    int start = offset < 0 ? 0 : offset;
    if (addr > 127 || n < 0 || start + n > 256) return 0;
    memcpy(&regs[addr][start], buf, n);
    return 1;
}
