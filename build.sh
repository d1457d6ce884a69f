#!/usr/bin/env bash
# Builds the solution; "./build.sh test" also runs every test under Mono (windows under Xvfb).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ProtectionStudio.sln -nologo -v q -clp:ErrorsOnly
if [ "${1:-}" = test ]; then
  export MONO_IOMAP=all
  # the runner runs from a copy beside the tests, whose output holds the programs' files (Settings/, Rtf/)
  out=tests/bin/Debug
  cp "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/{xunit.console.exe,xunit.console.exe.config,xunit.runner.*.dll} $out/
  log=$out/ps-tests.log
  run=(mono $out/xunit.console.exe $out/ProtectionStudio.Tests.dll -parallel none -noshadow)
  [ -n "${DISPLAY:-}" ] || run=(xvfb-run -a "${run[@]}")
  status=0
  "${run[@]}" | tee $log || status=$?
  # the plain closing line: "N passed, N failed"
  sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' $log |
    awk '{ printf "tests: %d passed, %d failed, %d skipped\n", $1 - $2 - $3 - $4, $2 + $3, $4 }'
  exit $status
fi
