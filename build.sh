#!/usr/bin/env bash
# Builds the solution; "./build.sh test" also runs every test under Mono (windows under Xvfb).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ProtectionStudio.sln -nologo -v q -clp:ErrorsOnly
if [ "${1:-}" = test ]; then
  export MONO_IOMAP=all
  runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
  run=(mono "$runner" tests/bin/Debug/ProtectionStudio.Tests.dll -parallel none -noshadow)
  if [ -z "${DISPLAY:-}" ]; then xvfb-run -a "${run[@]}"; else "${run[@]}"; fi
fi
