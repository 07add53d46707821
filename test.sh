#!/usr/bin/env bash
# Builds the solution and runs every test under Mono inside Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Client.slnx -nologo -v q -clp:ErrorsOnly
export MONO_IOMAP=all
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
timeout 1800 xvfb-run -a -s "-screen 0 1024x768x24" mono "$runner" Tests/bin/Debug/net48/Tests.dll -parallel none -noshadow -xml Tests/bin/results.xml "$@"
