#!/usr/bin/env python3
"""Stand-in for the device's Bluetooth module on COM2 (driven by BTTEST.cs): a pseudo-terminal
linked as FOLDER/COM2. "$$$" (no terminator) enters command mode and is answered "CMD"; in
command mode each command ends in CR: "---" leaves it ("END"), "R,1" reboots ("Reboot!", back
to data mode), settings answer "AOK", "J" hides the pin, "I" runs an inquiry that finds the
devices in the table below. --mute: the module does not answer at all.
Usage: bt.py FOLDER [--port COM2] [--mute]"""

import argparse, os, pty, select, signal, sys, time, tty

# the devices in range: address, name, class of device
DEVICES = [
    ("0006666CC770", "Lab headset", "240404"),
    ("001A7DDA7113", "Field phone", "5A020C"),
]


def main():
    p = argparse.ArgumentParser()
    p.add_argument("folder")
    p.add_argument("--port", default="COM2")
    p.add_argument("--mute", action="store_true")
    args = p.parse_args()
    fd, slave = pty.openpty()
    tty.setraw(slave)
    link = os.path.join(args.folder, args.port)
    if os.path.lexists(link):
        os.unlink(link)
    os.symlink(os.ttyname(slave), link)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))

    def send(s):
        os.write(fd, s.encode())

    buf, cmdmode = b"", False
    try:
        while True:
            if not select.select([fd], [], [], 1.0)[0]:
                continue
            data = os.read(fd, 4096)
            if args.mute:
                continue
            buf += data
            if not cmdmode:
                if b"$$$" in buf:
                    buf, cmdmode = b"", True
                    send("CMD\r\n")
                continue
            while b"\r" in buf and cmdmode:
                line, buf = buf.split(b"\r", 1)
                line = line.strip().decode("ascii", "replace")
                if line == "---":
                    cmdmode = False
                    send("END\r\n")
                elif line == "R,1":
                    cmdmode = False
                    send("Reboot!\r\n")
                elif line[:3] in ("SF,", "SM,", "S~,"):
                    send("AOK\r\n")
                elif line == "J":
                    send("Pin Hidden\r\n")
                elif line == "I":
                    send("Inquiry,T=7,COD=0\r\n")
                    time.sleep(1.0)
                    if not DEVICES:
                        send("No Devices Found\r\n")
                        continue
                    send("Found %d\r\n" % len(DEVICES))
                    time.sleep(0.5)
                    send("".join("%s,%s,%s\r\n" % d for d in DEVICES) + "Inquiry Done\r\n")
                else:
                    send("?\r\n")
            if not cmdmode:
                buf = b""
    finally:
        os.unlink(link)


if __name__ == "__main__":
    main()
