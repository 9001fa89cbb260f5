#!/usr/bin/env bash
# Starts a program as on the device: "./start.sh dorrodor" (the line tester) or "./start.sh upgrade '?NAME,n'".
# "./start.sh prepare" only lays out this machine's device folders and fonts.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
mkdir -p /FlashDisk/CalData /FlashDisk/Temp /Windows /usr/local/share/fonts/wine
[ -e /flashdisk ] || ln -s /FlashDisk /flashdisk
[ -e /Windows/cour.ttf ] || ln -s /usr/share/fonts/truetype/dejavu/DejaVuSansMono.ttf /Windows/cour.ttf
# The screens are laid out for Tahoma: Wine's free Tahoma keeps the texts inside their buttons.
if [ ! -e /usr/local/share/fonts/wine/tahoma.ttf ]; then
    ln -s /usr/share/wine/fonts/tahoma.ttf /usr/share/wine/fonts/tahomabd.ttf /usr/local/share/fonts/wine/
    fc-cache -f >/dev/null
fi
[ "${1:-}" = prepare ] && exit 0
# Reports empty the temporary folder before they are written.
export TMPDIR=/FlashDisk/Temp
if [ -z "${DISPLAY:-}" ]; then
    Xvfb :9 -screen 0 800x480x24 >/dev/null 2>&1 &
    export DISPLAY=:9
    sleep 1
fi
# The device's WiFi (COM1) and Bluetooth (COM2) module stand-ins, pseudo-terminals linked in the program's
# folder, and the serial preload: they stay for every program that runs there, also one that a restart or
# an upgrade starts, and end when no such program is left.
app=/FlashDisk/DorroDor
export LD_PRELOAD=$PWD/build/DorroDor/libserial.so
mkdir -p $app
/usr/bin/python3 build/DorroDor/wifi.py $app &
/usr/bin/python3 build/DorroDor/bt.py $app &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
case "${1:-}" in
dorrodor)
    cp -r build/DorroDor/. $app/
    cd $app
    mono DorroDor.exe || true ;;
upgrade)
    # The stick: upgrade.exe (lower case: the settings' Upgrade key starts that name) beside the make
    # file and the new DorroDor tree that the user put there. It runs, as from that key, in the
    # program's folder, which the program it starts keeps.
    mkdir -p "/USB HD"
    cp build/Upgrade/Upgrade.exe "/USB HD/upgrade.exe"
    cd $app
    mono "/USB HD/upgrade.exe" "$2" || true ;;
*)
    echo "usage: $0 dorrodor | upgrade '?NAME,n' | prepare" >&2; exit 2 ;;
esac
while pgrep -f DorroDor.exe >/dev/null; do sleep 1; done
