#!/usr/bin/env bash
# Starts the program with its stand-in devices (see the README): in the folder run/ the USB printer
# USB001 and the parallel port LPT1 are files, and COM1 is one end of a pseudo-terminal pair whose
# other end is COM1.peer. The network settings point at 127.0.0.1 until they are changed.
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$root/src/PrinterUpdateTool.csproj" -v q -nologo
bin="$root/src/bin/Debug/net48"
[ -f "$bin/UserSetting.ini" ] || echo "<IpAddress_Start>127.0.0.1<IpAddress_End>" > "$bin/UserSetting.ini"
mkdir -p "$root/run" && cd "$root/run"
touch USB001 LPT1
socat pty,link=COM1,raw,echo=0 pty,link=COM1.peer,raw,echo=0 &
trap 'kill $!' EXIT
while [ ! -e COM1 ]; do sleep 0.1; done
"$root/stubs/env.sh" mono "$bin/PrinterUpdateTool.exe"
