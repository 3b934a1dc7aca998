#!/usr/bin/env bash
# Builds Miasto Muzyki and runs its tests, with the station-server stand-in and a 480x640 Xvfb screen
# started for the run and the device paths mapped (MONO_IOMAP=all; the paths need root).
set -eu
cd "$(dirname "$0")"
dotnet build tests -v q -nologo
port=8089
python3 stubs/server/server.py "$port" 2>/dev/null & server=$!
dfile=$(mktemp)
Xvfb -displayfd 3 -screen 0 480x640x24 -nolisten tcp 3>"$dfile" 2>/dev/null & xvfb=$!
trap 'kill $server $xvfb 2>/dev/null || true' EXIT
while [ ! -s "$dfile" ] || ! curl -s -o /dev/null -x "http://127.0.0.1:$port" http://www.dalleren.example/pocket/data/stations.php; do sleep 0.2; done
DISPLAY=":$(cat "$dfile")" MONO_IOMAP=all MONO_WINFORMS_XIM_STYLE=disabled http_proxy="http://127.0.0.1:$port" timeout 900 dotnet test tests --no-build "$@"
