#!/usr/bin/env bash
# Builds everything (the program, the stand-ins in stubs/, the tests) and runs the tests under
# Mono with Xvfb. Usage: bash build.sh        (build and test)
#                        bash build.sh build  (build only)
set -euo pipefail
cd "$(dirname "$0")"
dotnet build EcoWatchLite.sln -c Release -nologo -v q
[ "${1:-}" = "build" ] && exit 0
# The runner sits beside the tests, so the program finds the files it keeps beside its exe.
cp "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/* tests/bin/Release/net48/
export MONO_IOMAP=all
export LD_PRELOAD="$PWD/tests/bin/Release/net48/libptyioctl.so"   # a pty as a serial port (stubs/native/ptyioctl.c)
export HOME="$(mktemp -d)"   # the tests' own home: the program writes ~/TALRAREL there
xvfb-run -a -s "-screen 0 1280x1024x24" mono tests/bin/Release/net48/xunit.console.exe tests/bin/Release/net48/Tests.dll -parallel none -noshadow
