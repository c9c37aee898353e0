#!/bin/bash
# Builds the solution and runs the tests under Mono.
set -e
cd "$(dirname "$0")/.."
dotnet build QuadaVan.sln -nologo -v q
RUNNER="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
mono "$RUNNER" tests/bin/Debug/net48/QuadaVan.Tests.dll -noappdomain | tee .test.log
rc=${PIPESTATUS[0]}
set -e
total=$(grep -oE 'Total: [0-9]+' .test.log | awk '{s+=$2} END {print s+0}')
failed=$(grep -oE '(Errors|Failed): [0-9]+' .test.log | awk '{s+=$2} END {print s+0}')
skipped=$(grep -oE 'Skipped: [0-9]+' .test.log | awk '{s+=$2} END {print s+0}')
rm -f .test.log
echo "$((total - failed - skipped)) passed, $failed failed, $skipped skipped"
exit $rc
