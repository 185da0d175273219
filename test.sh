#!/usr/bin/env bash
# Builds the add-in, the stand-ins and the tests, then runs every test under Mono in a virtual X display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/CalreNex.Tests -c Release -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a mono "$runner" tests/CalreNex.Tests/bin/Release/net48/CalreNex.Tests.dll -parallel none -noappdomain
