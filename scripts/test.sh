#!/bin/bash
# Builds the solution, starts the site and its database on 127.0.0.1 (scripts/site.sh), runs the tests under Mono,
# then the desktop tests (DesktopTests) on the desktop start, and stops again what it started (a site it found running
# runs again as a website).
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
run() {
    MONO_THREADS_PER_CPU=16 mono "$RUNNER" tests/bin/Debug/net48/QuadaVan.Tests.dll "$@" | tee -a .test.log
    [ "${PIPESTATUS[0]}" = 0 ] || rc=1
}
rm -f .test.log
rc=0
set +e
run -noclass QuadaVan.Tests.DesktopTests
# then the desktop mode's tests on the same site started again as the desktop product (IsWebSite false)
scripts/site.sh stop
scripts/site.sh start desktop
run -class QuadaVan.Tests.DesktopTests
scripts/site.sh stop
set -e
if [ -z "$started" ]; then
    scripts/site.sh start
fi
total=$(grep -oE 'Total: [0-9]+' .test.log | awk '{s+=$2} END {print s+0}')
failed=$(grep -oE '(Errors|Failed): [0-9]+' .test.log | awk '{s+=$2} END {print s+0}')
skipped=$(grep -oE 'Skipped: [0-9]+' .test.log | awk '{s+=$2} END {print s+0}')
rm -f .test.log
echo "$((total - failed - skipped)) passed, $failed failed, $skipped skipped"
exit $rc
