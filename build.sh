#!/usr/bin/env bash
# Builds the solution; "./build.sh test" also runs every test under Mono (windows under Xvfb).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ProtectionStudio.sln -nologo -v q -clp:ErrorsOnly
if [ "${1:-}" = test ]; then
  export MONO_IOMAP=all
  runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
  run=(mono "$runner" tests/bin/Debug/ProtectionStudio.Tests.dll -parallel none -noshadow)
  [ -n "${DISPLAY:-}" ] || run=(xvfb-run -a "${run[@]}")
  status=0
  "${run[@]}" | tee /tmp/ps-tests.log || status=$?
  # the plain closing line: "N passed, N failed"
  sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' /tmp/ps-tests.log |
    awk '{ printf "tests: %d passed, %d failed, %d skipped\n", $1 - $2 - $3 - $4, $2 + $3, $4 }'
  exit $status
fi
