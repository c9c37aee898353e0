#!/bin/bash
# Builds the solution, starts the site and its database on 127.0.0.1 (scripts/site.sh), runs the tests under Mono,
# and stops again what it started.
set -e
cd "$(dirname "$0")/.."
started=""
if ! (exec 3<>/dev/tcp/127.0.0.1/8080) 2>/dev/null; then
    scripts/site.sh start
    started=yes
else
    dotnet build QuadaVan.sln -nologo -v q
fi
RUNNER="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
MONO_THREADS_PER_CPU=16 mono "$RUNNER" tests/bin/Debug/net48/QuadaVan.Tests.dll | tee .test.log
rc=${PIPESTATUS[0]}
set -e
if [ -n "$started" ]; then
    scripts/site.sh stop
fi
total=$(grep -oE 'Total: [0-9]+' .test.log | awk '{s+=$2} END {print s+0}')
failed=$(grep -oE '(Errors|Failed): [0-9]+' .test.log | awk '{s+=$2} END {print s+0}')
skipped=$(grep -oE 'Skipped: [0-9]+' .test.log | awk '{s+=$2} END {print s+0}')
rm -f .test.log
echo "$((total - failed - skipped)) passed, $failed failed, $skipped skipped"
exit $rc
