#!/usr/bin/env bash
# Starts Miasto Muzyki: builds it when not built yet, does the device CAB's part (the install payload
# into \Temp\mm_tmp\ before the first start), starts the station-server stand-in unless one answers,
# and runs the program under Mono on $DISPLAY, or on a 480x640 Xvfb screen when there is none.
set -eu
cd "$(dirname "$0")"
exe=src/bin/Debug/net48/MiastoMuzyki.exe
port=${MM_SERVER_PORT:-8080}
[ -f "$exe" ] || dotnet build src -v q -nologo
if [ ! -d "/Application Data/Miasto Muzyki/images" ]; then
  rm -rf /Temp/mm_tmp && mkdir -p /Temp && cp -r src/mm_tmp /Temp/mm_tmp
fi
pids=()
trap 'kill ${pids[@]+"${pids[@]}"} 2>/dev/null || true' EXIT
if ! curl -s -o /dev/null -x "http://127.0.0.1:$port" http://www.dalleren.example/pocket/data/stations.php; then
  python3 stubs/server/server.py "$port" 2>server.log & pids+=($!)
  sleep 1
fi
if [ -z "${DISPLAY:-}" ]; then
  dfile=$(mktemp)
  Xvfb -displayfd 3 -screen 0 480x640x24 -nolisten tcp 3>"$dfile" 2>/dev/null & pids+=($!)
  while [ ! -s "$dfile" ]; do sleep 0.1; done
  export DISPLAY=":$(cat "$dfile")"
  echo "Xvfb screen on DISPLAY=$DISPLAY"
fi
MONO_IOMAP=all MONO_WINFORMS_XIM_STYLE=disabled http_proxy="http://127.0.0.1:$port" mono "$exe"
