#!/bin/bash
# Starts the app as Android would, on the stand-ins in stubs/: the stand-in Mobile Information
# Service on a free localhost port, then the launcher, which writes what the app shows.
set -e
cd "$(dirname "$0")"
dotnet build stubs/MobileInformationService -nologo -v q >/dev/null
dotnet build stubs/Launcher -nologo -v q >/dev/null
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
export VALLADOR_SERVICE_URL="http://127.0.0.1:$port/Mobile_Information_Service.asmx"
dotnet stubs/MobileInformationService/bin/Debug/net10.0/MobileInformationService.dll >/dev/null &
service=$!
trap 'kill $service' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done
dotnet stubs/Launcher/bin/Debug/net10.0/Launcher.dll
