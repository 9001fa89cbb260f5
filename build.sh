#!/usr/bin/env bash
# Builds both programs, the native stand-ins and the tests; "./build.sh test" also runs the tests
# ("./build.sh test -class BridgeTests": the runner's options pick some).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build 001_DorroDor/DorroDor.csproj -nologo -v q
make -s -C stubs OUT=../build/DorroDor
dotnet build 002_Upgrade/Upgrade.csproj -nologo -v q
dotnet build tests/Tests.csproj -nologo -v q
make -s -C stubs OUT=../build/tests
[ "${1:-}" = test ] || exit 0
shift
./start.sh prepare
# Reports empty the temporary folder before they are written: the tests get their own.
mkdir -p build/tests/Temp
export TMPDIR=$PWD/build/tests/Temp
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
export MONO_IOMAP=all LD_PRELOAD=$PWD/build/tests/libserial.so
# A large nursery makes collections rare: the finalizer thread deletes the fonts that the screens leave, and
# libgdiplus may double free in fontconfig when that runs while the screens draw text.
export MONO_GC_PARAMS=nursery-size=256m
# No application domain: unloading one finalizes the program's fonts after libgdiplus has shut down (a
# double free in fontconfig, on which Mono's crash report may hang). A run that hangs is cut off, and the
# result is read from the summary, which a crash at exit no longer precedes.
timeout -k 10 2400 xvfb-run -a -s "-screen 0 800x480x24" \
    mono "$runner" build/tests/Tests.dll -noshadow -noappdomain "$@" | tee build/tests.log || true
# The summary as a plain line: "N passed, N failed".
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' build/tests.log |
    awk '{print "tests: " $1-$2-$3-$4 " passed, " $2+$3 " failed, " $4 " skipped"; f = 1; bad = $2+$3 > 0; exit}
        END {if (!f) print "tests: the run ended without its summary"; exit (f ? bad : 1)}'
