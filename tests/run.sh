#!/usr/bin/env bash
# Builds the whole suite and runs its xunit tests under Mono (under Xvfb, for the tests that open
# forms). The last line it prints is "N passed, N failed"; it fails when a test fails.
set -euo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build Suite.slnx -c Release -nologo -v q
PACKAGES=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
RUNNER="$PACKAGES/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
RESULTS=$(mktemp -d)
xvfb-run -a mono "$RUNNER" tests/*/bin/Release/*.Tests.dll -noshadow -xml "$RESULTS/results.xml" || true
python3 - "$RESULTS/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    tests = ET.parse(sys.argv[1]).getroot().iter("test")
    results = [t.get("result") for t in tests]
except Exception as e:
    print("no test results: %s" % e); print("0 passed, 1 failed"); sys.exit(1)
passed, failed = results.count("Pass"), results.count("Fail")
print("%d passed, %d failed" % (passed, failed))
sys.exit(1 if failed or not results else 0)
PY
