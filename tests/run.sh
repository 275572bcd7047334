#!/bin/bash
# Builds the program, its stand-ins and the tests, then runs the tests under mono inside Xvfb.
set -eo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/cylatec.Tests.csproj -nologo -v q
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
export MONO_IOMAP=all
xvfb-run -a -s "-screen 0 1280x1024x24" \
    mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/bin/Debug/net48/cylatec.Tests.dll -noshadow
