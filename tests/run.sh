#!/usr/bin/env bash
# Builds the program, the simulator stand-in and the tests, then runs the tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
  apt-get update && apt-get install -y mono-complete xvfb xauth
fi
dotnet build tests/WhereAreMyAircraft.Tests -c Release
runner="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
# the program writes under the user's documents and local data folders
export HOME="$(mktemp -d)"
export MONO_IOMAP=all
# -noappdomain: the program reads its entry assembly, which a test AppDomain lacks
xvfb-run -a mono "$runner" tests/WhereAreMyAircraft.Tests/bin/Release/net48/WhereAreMyAircraft.Tests.dll -noappdomain "$@"
