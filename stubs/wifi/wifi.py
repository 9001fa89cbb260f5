#!/usr/bin/env python3
"""Stand-in for the device's WiFi module on COM1 (driven by WIFI.cs, Ftp.cs, Server.cs and
ScanningMenu.cs): a pseudo-terminal linked as FOLDER/COM1, answering the module's line protocol.
Each command is a line ending in CR LF; the answer is zero or more lines and then "Ack".
The networks in the air are the table below; the only host on them is this machine's loopback:
"FtpConnect" logs in to the FTP server at 127.0.0.1 (port --ftp-port), and "ServerStart" serves
HTTP on 127.0.0.1:--http-port, handing each request to the program after "*OPEN*".
Raw data (an uploaded file, an HTTP answer) ends when the line stays idle for IDLE seconds.
--mute: the module does not answer at all.
Usage: wifi.py FOLDER [--port COM1] [--ftp-port 21] [--http-port 8080] [--mute]"""

import argparse, ftplib, io, ipaddress, os, pty, select, signal, socket, sys, time, tty

# SSID, encryption code (2 WPA_PSK, 4 WPA2_PSK, 5 WEP, 7 OPEN, 8 mixed; others are not
# supported by the program), RSSI in dBm, key
NETWORKS = [
    ("LabNet", 4, -48, "labpass1"),
    ("Office WLAN", 2, -63, "office123"),
    ("Guest", 7, -71, ""),
    ("OldRouter", 5, -80, "abcde"),
    ("Sensor-AP", 1, -86, ""),
]
IDLE = 1.0


class Module:
    def __init__(self, fd, args):
        self.fd, self.args = fd, args
        self.inbuf = b""
        self.ssid = self.password = ""
        self.enc = 0
        self.connected = False
        self.host = self.user = self.ftppw = self.folder = self.fname = ""
        self.ftp = None
        self.raw = None          # an upload in progress
        self.last = 0.0          # time of the last raw byte
        self.listener = self.client = None
        self.request = b""       # None once handed to the program
        self.answered = False

    def send(self, *lines):
        os.write(self.fd, "".join(l + "\r\n" for l in lines).encode())

    def run(self):
        while True:
            rl = [self.fd]
            if self.client:
                rl.append(self.client)
            elif self.listener:
                rl.append(self.listener)
            r = select.select(rl, [], [], 0.1)[0]
            if self.fd in r:
                data = os.read(self.fd, 65536)
                if not self.args.mute:
                    self.serial(data)
            if self.listener and self.listener in r:
                self.client = self.listener.accept()[0]
                self.request, self.answered = b"", False
            if self.client and self.client in r:
                self.http_in()
            self.tick()

    def serial(self, data):
        now = time.monotonic()
        if self.raw is not None:
            self.raw += data
            self.last = now
        elif self.client and self.request is None:
            self.client.sendall(data)
            self.answered, self.last = True, now
        else:
            self.inbuf += data
            while b"\r\n" in self.inbuf and self.raw is None:
                line, self.inbuf = self.inbuf.split(b"\r\n", 1)
                self.command(line.decode("utf-8", "replace"))

    def tick(self):
        now = time.monotonic()
        if self.raw is not None and now - self.last > IDLE:
            self.upload()
        if self.client and self.request is None and self.answered and now - self.last > IDLE:
            self.close_client()

    def status(self):
        return "Connected" if self.connected else "Not connected"

    def command(self, line):
        cmd, _, arg = line.partition(" ")
        if cmd == "Scan":
            self.send("%d networks found" % len(NETWORKS),
                      *["%d: %s %d %d" % (i + 1, n[0], n[1], n[2]) for i, n in enumerate(NETWORKS)])
        elif cmd == "SSID":
            self.ssid = arg
        elif cmd == "Encryption":
            self.enc = int(arg)
        elif cmd == "Password":
            self.password = arg
        elif cmd == "Connect":
            self.connected = any(n[0] == self.ssid and n[1] == self.enc and (n[1] == 7 or n[3] == self.password)
                                 for n in NETWORKS)
            self.send(self.status())
        elif cmd == "GetConnection":
            self.send(self.status())
        elif cmd == "GetIP":
            self.send("127.0.0.1" if self.connected else "0.0.0.0")
        elif cmd == "Close":
            self.ftp_close()
            self.connected = False
        elif cmd in ("FtpIP", "FtpUrl"):
            self.host = arg
        elif cmd == "FtpUsername":
            self.user = arg
        elif cmd == "FtpPassword":
            self.ftppw = arg
        elif cmd == "FtpFolder":
            self.folder = arg
        elif cmd == "FtpConnect":
            self.send(self.ftp_connect())
        elif cmd == "FtpSendfilename":
            self.fname = arg
        elif cmd == "FtpStart":
            if not self.ftp:
                self.send("FTP error")
            else:
                self.send("FTP start", "Ack")
                self.raw, self.last, self.inbuf = bytearray(), time.monotonic(), b""
                return
        elif cmd == "FtpClose":
            self.ftp_close()
        elif cmd == "ServerStart":
            if not self.connected:
                self.send(self.status())
            else:
                if not self.listener:
                    self.listener = socket.create_server(("127.0.0.1", self.args.http_port))
                self.send("http://127.0.0.1:%d/" % self.args.http_port)
        elif cmd == "ServerStop":
            self.close_client()
            if self.listener:
                self.listener.close()
                self.listener = None
        else:
            self.send("Unknown command")
        self.send("Ack")

    def ftp_connect(self):
        """1 logged in, 2 no such server, 4 login refused, 5 no such remote folder."""
        self.ftp_close()
        host = "127.0.0.1" if self.host == "localhost" else self.host
        try:
            if not self.connected or not ipaddress.ip_address(host).is_loopback:
                return "2"
            f = ftplib.FTP()
            f.connect(host, self.args.ftp_port, timeout=10)
        except (ValueError, OSError):
            return "2"
        try:
            f.login(self.user, self.ftppw)
        except ftplib.all_errors:
            f.close()
            return "4"
        if self.folder:
            try:
                f.cwd(self.folder)
            except ftplib.all_errors:
                f.close()
                return "5"
        self.ftp = f
        return "1"

    def ftp_close(self):
        if self.ftp:
            try:
                self.ftp.quit()
            except ftplib.all_errors:
                self.ftp.close()
            self.ftp = None

    def upload(self):
        data, self.raw = bytes(self.raw), None
        try:
            self.ftp.storbinary("STOR " + self.fname, io.BytesIO(data))
            self.send("FTP ok", "Ack")
        except ftplib.all_errors:
            self.send("FTP error", "Ack")

    def http_in(self):
        data = self.client.recv(65536)
        if not data:
            self.close_client()
        elif self.request is not None:
            self.request += data
            if b"\r\n\r\n" in self.request:
                os.write(self.fd, b"*OPEN*" + self.request)
                self.request = None

    def close_client(self):
        if self.client:
            self.client.close()
            self.client = None


def main():
    p = argparse.ArgumentParser()
    p.add_argument("folder")
    p.add_argument("--port", default="COM1")
    p.add_argument("--ftp-port", type=int, default=21)
    p.add_argument("--http-port", type=int, default=8080)
    p.add_argument("--mute", action="store_true")
    args = p.parse_args()
    master, slave = pty.openpty()
    tty.setraw(slave)
    # The stand-in keeps its own end of the terminal open, so the program may close and reopen
    # the port.
    link = os.path.join(args.folder, args.port)
    if os.path.lexists(link):
        os.unlink(link)
    os.symlink(os.ttyname(slave), link)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    try:
        Module(master, args).run()
    finally:
        os.unlink(link)


if __name__ == "__main__":
    main()
