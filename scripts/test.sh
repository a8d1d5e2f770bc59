#!/usr/bin/env bash
# README's test command: installs what is missing, builds, starts the site (PostgreSQL, fastcgi-mono-server4, nginx),
# runs the xunit tests under Mono with dotnet test, stops what it started, and prints "N passed, N failed".
set -o pipefail
. "$(dirname "$0")/common.sh"
cd "$ROOT"
bash scripts/start.sh || { tail -50 "$RUN/logs/fastcgi.log"; bash scripts/stop.sh; echo "0 passed, 1 failed"; exit 1; }
rm -rf "$RUN/TestResults"
dotnet test tests/CydeTia.Tests/CydeTia.Tests.csproj -c Release --logger "trx;LogFileName=results.trx" --results-directory "$RUN/TestResults" 2>&1 | tee "$RUN/logs/test.log"
rc=$?
bash scripts/stop.sh >/dev/null
trx=$(ls "$RUN"/TestResults/*.trx 2>/dev/null | head -1)
if [ -n "$trx" ]; then
  passed=$(grep -o 'passed="[0-9]*"' "$trx" | head -1 | grep -o '[0-9]*')
  failed=$(grep -o 'failed="[0-9]*"' "$trx" | head -1 | grep -o '[0-9]*')
else
  passed=0; failed=1
fi
[ "$rc" = 0 ] || [ "${failed:-1}" != 0 ] || failed=1
echo "${passed:-0} passed, ${failed:-0} failed"
[ "$rc" = 0 ] && [ "${failed:-0}" = 0 ]
