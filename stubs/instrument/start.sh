#!/usr/bin/env bash
# Starts the stand-in instrument: socat makes a pty pair, one end linked as a port name Mono
# lists (default /dev/ttyUSB7), the instrument runs on the other end. Ctrl-C stops both.
# Usage: bash stubs/instrument/start.sh [PORT] [--image-out FILE]
port=${1:-/dev/ttyUSB7}; shift || true
here=$(cd "$(dirname "$0")" && pwd)
line=/tmp/instrument-line
socat pty,raw,echo=0,ignoreeof,link="$port" pty,raw,echo=0,ignoreeof,link="$line" &
trap 'kill $! 2>/dev/null' EXIT
while [ ! -e "$line" ] || [ ! -e "$port" ]; do sleep 0.1; done
python3 "$here/instrument.py" "$line" "$@"
