#!/usr/bin/env bash
# Builds the monitor, runs it as a user does and reads what it logged to bin/Monitor.log.
cd "$(dirname "$0")/.." || exit 2
dotnet build -o bin -v q || { echo "0 passed, 1 failed"; exit 1; }
cp "$(readlink -f "$(command -v mono)")" bin/MonitorApp
rm -f bin/Monitor.log bin/monitor.pid
pass=0 fail=0
check() { if eval "$2"; then pass=$((pass + 1)); echo "ok: $1"; else fail=$((fail + 1)); echo "FAILED: $1"; fi; }
wait_until() { for _ in $(seq 100); do eval "$1" && return; sleep 0.2; done; return 1; }

check "no name: ends by itself and logs the error" \
    'timeout 30 bin/MonitorApp bin/MonitorApp.exe && grep -q "ERROR No process to monitor" bin/Monitor.log'

name=napper$$
cp "$(command -v sleep)" "bin/$name"
xvfb-run -a sh -c 'echo $$ > bin/monitor.pid; exec bin/MonitorApp bin/MonitorApp.exe "$0"' "$name" &
wait_until 'grep -q "NOTICE Monitoring $name" bin/Monitor.log' && "bin/$name" 3
check "a watched name is logged as started, then exited" \
    'wait_until "grep -q \"$name exited\" bin/Monitor.log" &&
    [ "$(grep -o "$name [a-z]*" bin/Monitor.log | tr "\n" " ")" = "$name started $name exited " ]'

check "-unregister ends the running monitor" \
    'timeout 30 bin/MonitorApp bin/MonitorApp.exe -unregister && wait_until "! pgrep -x MonitorApp >/dev/null"'
kill "$(cat bin/monitor.pid)" 2>/dev/null
wait
echo "$pass passed, $fail failed"
[ "$fail" -eq 0 ]
