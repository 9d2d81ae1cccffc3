#!/bin/bash
# Starts ElectroNotify as a user runs it: builds it, starts the SQL Server stand-in (stubs/SqlServer)
# on the port that LocalData.xml's remote server line names unless one listens there already, then
# runs the program under Mono, inside Xvfb when no display is set.
set -e
cd "$(dirname "$0")"
dotnet build src/ElectroNotify.csproj -nologo -v q
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q
bin=src/bin/Debug/net48
port=$(sed -n 8p $bin/LocalData.xml | tr -d '\r' | cut -d, -f2)
port=${port:-14330}
listening() { (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; }
if ! listening; then
  nohup mono stubs/SqlServer/bin/Debug/net48/SqlServer.exe "$port" "$PWD/data" > sqlserver.log 2>&1 &
  for i in $(seq 40); do listening && break; sleep 0.25; done
fi
export MONO_IOMAP=all
if [ -z "$DISPLAY" ]; then
  exec xvfb-run -a mono $bin/ElectroNotify.exe
fi
exec mono $bin/ElectroNotify.exe
