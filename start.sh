#!/usr/bin/env bash
# Builds the solution and starts the example under Mono on $DISPLAY:
#   ./start.sh (register|view|return|activate|app|tree) [REGION] [SERIAL=ADDRESS ...]
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Client.slnx -nologo -v q -clp:ErrorsOnly >&2
cd Example/bin/Debug/net48
MONO_IOMAP=all exec mono Example.exe "$@"
