#!/bin/bash
# Builds the solution and runs every test under Mono and Xvfb; the last line is "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")/.."
dotnet build ZendaVex.sln -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
RUNNER=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
cd tests/bin/Debug
xvfb-run -a mono "$RUNNER" Tests.dll -parallel none -noshadow -noappdomain -xml ../results.xml | tee ../runner.log
rc=${PIPESTATUS[0]}
python3 - <<'PY'
import xml.etree.ElementTree as E
a = E.parse('../results.xml').getroot().find('assembly')
print(f"{int(a.get('passed'))} passed, {int(a.get('failed')) + int(a.get('errors', 0))} failed")
PY
exit $rc
