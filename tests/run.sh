#!/usr/bin/env bash
# Builds the whole suite and runs its xunit tests under Mono (under Xvfb, for the tests that open
# forms), one test assembly per process. The last line it prints is "N passed, N failed"; it fails
# when a test fails.
set -euo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build Suite.slnx -c Release -nologo -v q
PACKAGES=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
RUNNER="$PACKAGES/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
RESULTS=$(mktemp -d)
# The service's monitor sends its SAT requests only while a network is up besides lo
# (NetworkInterface.GetIsNetworkAvailable): in a network namespace of its own (unshare -n), a veth pair.
if command -v ip >/dev/null && ! ip -o link show | grep -qv ': lo:'; then
    ip link add v0 type veth peer name v1 && ip link set v0 up && ip link set v1 up
fi
for ASSEMBLY in tests/*/bin/Release/*.Tests.dll; do
    NAME=$(basename "$ASSEMBLY" .dll)
    # Mono now and then hangs while it unloads a test domain whose timers are still alive, after
    # the tests have run, or aborts in its X11 driver (the splash screen's own UI thread): such a
    # run is stopped and made once more.
    for ATTEMPT in 1 2; do
        timeout 900 xvfb-run -a mono "$RUNNER" "$ASSEMBLY" -noshadow -xml "$RESULTS/$NAME.xml" && break
        STATUS=$?
        [ $STATUS -eq 124 ] || [ $STATUS -eq 134 ] || break
        echo "$NAME: no answer after 15 minutes or Mono aborted ($STATUS), run again"
    done
done
python3 - "$RESULTS" tests/*/bin/Release/*.Tests.dll <<'PY'
import os, sys, xml.etree.ElementTree as ET
passed = failed = 0
for assembly in sys.argv[2:]:
    f = os.path.join(sys.argv[1], os.path.basename(assembly)[:-4] + ".xml")
    try:
        results = [t.get("result") for t in ET.parse(f).getroot().iter("test")]
    except Exception as e:
        print("no test results in %s: %s" % (f, e)); failed += 1; continue
    passed += results.count("Pass"); failed += results.count("Fail")
print("%d passed, %d failed" % (passed, failed))
sys.exit(1 if failed or not passed else 0)
PY
