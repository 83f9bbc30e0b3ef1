#!/bin/bash
# Builds everything and runs the tests under Mono; ends with the line 'N passed, N failed'.
# The database tests use BACKEND_MYSQL, or the private MariaDB that build/mariadb.sh starts.
set -o pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
# Mono keeps the registry (the licence key) in files; the tests get their own folder.
export MONO_REGISTRY_PATH=${MONO_REGISTRY_PATH:-/tmp/backend-registry}
dotnet build Backend.sln -nologo -v quiet -clp:ErrorsOnly || exit 1
OUT=${BackendOut:-$PWD/}out
if [ -z "$BACKEND_MYSQL" ] && command -v mysqld >/dev/null; then
  BACKEND_MYSQL=$(bash build/mariadb.sh) || exit 1
  export BACKEND_MYSQL
fi
if [ -z "$DISPLAY" ] && command -v Xvfb >/dev/null; then
  Xvfb :97 -screen 0 1280x1024x24 >/dev/null 2>&1 &
  XVFB=$!
  export DISPLAY=:97
fi
RUNNER=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
mono "$RUNNER" "$OUT/Tests/Tests.dll" -noshadow -parallel none 2>&1 | tee /tmp/backend-tests.log
[ -n "$XVFB" ] && kill $XVFB 2>/dev/null
SUMMARY=$(grep -aE 'Tests  Total: [0-9]+' /tmp/backend-tests.log | tail -1)
TOTAL=$(echo "$SUMMARY" | sed -E 's/.*Total: ([0-9]+).*/\1/')
ERRORS=$(echo "$SUMMARY" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
FAILED=$(echo "$SUMMARY" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
SKIPPED=$(echo "$SUMMARY" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
if [ -z "$SUMMARY" ]; then echo "0 passed, 1 failed"; exit 1; fi
echo "$((TOTAL - FAILED - SKIPPED)) passed, $((FAILED + ERRORS)) failed"
[ "$FAILED" = 0 ] && [ "$ERRORS" = 0 ]
