#!/usr/bin/env bash
# Starts a program as on the device: "./start.sh dorrodor" (the line tester) or "./start.sh upgrade '?NAME,n'".
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
mkdir -p /FlashDisk/CalData /Windows
[ -e /flashdisk ] || ln -s /FlashDisk /flashdisk
[ -e /Windows/cour.ttf ] || ln -s /usr/share/fonts/truetype/dejavu/DejaVuSansMono.ttf /Windows/cour.ttf
if [ -z "${DISPLAY:-}" ]; then
    Xvfb :9 -screen 0 800x480x24 >/dev/null 2>&1 &
    export DISPLAY=:9
    sleep 1
fi
case "${1:-}" in
dorrodor)
    mkdir -p /FlashDisk/DorroDor
    cp -r build/DorroDor/. /FlashDisk/DorroDor/
    cd /FlashDisk/DorroDor && exec mono DorroDor.exe ;;
upgrade)
    # The stick: Upgrade.exe beside the make file and the new DorroDor tree that the user put there.
    mkdir -p "/USB HD"
    cp build/Upgrade/Upgrade.exe "/USB HD/"
    cd "/USB HD" && exec mono Upgrade.exe "$2" ;;
*)
    echo "usage: $0 dorrodor | upgrade '?NAME,n'" >&2; exit 2 ;;
esac
