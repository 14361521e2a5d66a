#!/usr/bin/env bash
# The one test command: builds EA.slnx, starts MariaDB, loads the schema into fresh databases and runs every
# test assembly build/bin/*.Tests.dll with xunit.console under Mono and Xvfb. Ends with "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
BIN="build/bin${BuildSlot:-}"

dotnet build EA.slnx -nologo -v minimal

source database/settings.sh
started=0; db_alive || started=1
trap '[ $started = 0 ] || database/stop' EXIT
database/start
database/load

shopt -s nullglob
tests=("$BIN"/*.Tests.dll)
# The test settings name port 3307; another EA_DB_PORT is written into the built copies.
[ "$EA_DB_PORT" = 3307 ] || sed -i "s/\"DBPort\" value=\"[0-9]*\"/\"DBPort\" value=\"$EA_DB_PORT\"/" "$BIN"/*.Tests.dll.config
passed=0 failed=0 skipped=0
if [ ${#tests[@]} -gt 0 ]; then
    pkgs="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')"
    runner="$pkgs/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
    for dll in "${tests[@]}"; do
        log="$(mktemp)"
        set +e
        timeout 900 xvfb-run -a mono --debug "$runner" "$dll" -noshadow -parallel none -nologo 2>&1 | tee "$log"
        rc=${PIPESTATUS[0]}
        set -e
        sum="$(grep -oE 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' "$log" | tail -1 || true)"
        if [ -n "$sum" ]; then
            read -r t e f s <<<"$(echo "$sum" | grep -oE '[0-9]+' | tr '\n' ' ')"
            passed=$((passed + t - f - s)); failed=$((failed + f + e)); skipped=$((skipped + s))
            [ "$rc" = 0 ] || [ $((f + e)) -gt 0 ] || failed=$((failed + 1))
        else
            echo "$(basename "$dll"): the runner ended (exit $rc) without a summary"
            failed=$((failed + 1))
        fi
        rm -f "$log"
    done
fi

line="$passed passed, $failed failed"
[ $skipped = 0 ] || line="$line, $skipped skipped"
echo "$line"
[ $failed = 0 ]
