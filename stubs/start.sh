#!/usr/bin/env bash
# The start command: runs the program from its output folder under Mono, with stubs/settings.ini
# beside it, stubs/Services (web API and server stand-in) on 127.0.0.1:8766, and the game
# stand-in stubs/Gw2, which hosts the program in its own process. Without an X display it runs
# under Xvfb; trayer gives the tray icon a tray.
# Usage: stubs/start.sh [<map id> <character> <world id> <x> <y> <z> <step m/s> <commander> <server>]
# PLOTTY_LATEST sets the stand-in server's latest build (default 2017.6).
set -u
root=$(cd "$(dirname "$0")/.." && pwd)
if [ -z "${DISPLAY:-}" ]; then
  exec xvfb-run -a -s "-screen 0 1280x800x24" "$0" "$@"
fi
out=$root/src/bin/Debug/net48
[ $# -gt 0 ] || set -- 15 "Some Char" 1008 0 0 0 1 false 203.0.113.7:6112

cp "$root/stubs/settings.ini" "$out/settings.ini"
mono "$root/stubs/Services/bin/Debug/net48/Services.exe" --port 8766 --latest "${PLOTTY_LATEST:-2017.6}" &
services=$!
trayer --edge top --align right --widthtype request --height 24 &
tray=$!
trap 'kill $services $tray 2>/dev/null' EXIT

export MONO_IOMAP=all http_proxy=http://127.0.0.1:8766
mono "$root/stubs/Gw2/bin/Debug/net48/Gw2-64.exe" "$out" "$@"
