#!/usr/bin/env bash
# Restores and builds the whole solution, then runs the xunit tests under Mono in a virtual X
# display. Ends with one line: N passed, N failed.
set -uo pipefail
cd "$(dirname "$0")"
dotnet restore Batch.slnx && dotnet build --no-restore Batch.slnx || exit 1
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out=$(mktemp)
xvfb-run -a mono "$runner" tests/batch.Tests/bin/Debug/net48/batch.Tests.dll | tee "$out"
code=${PIPESTATUS[0]}
# xunit prints: Total: N, Errors: N, Failed: N, Skipped: N
read -r total errors failed skipped < <(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' "$out" | tr -dc '0-9 ' | tr -s ' ' | sed 's/^ //')
rm -f "$out"
echo "$((${total:-0} - ${errors:-0} - ${failed:-0} - ${skipped:-0})) passed, $((${failed:-0} + ${errors:-0})) failed"
exit "$code"
