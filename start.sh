#!/usr/bin/env bash
# Starts the program: installs Mono when it is missing, builds, starts the SQL Server stand-in on
# 127.0.0.1:1433 with the database file vendors.db beside this script, runs the window under Mono
# and stops the stand-in when the window closes.
set -eu
cd "$(dirname "$0")"
if ! command -v mono >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel
fi
dotnet build src/WinForm/WinForm.csproj
python3 stubs/sqlserver.py vendors.db 1433 &
stub=$!
trap 'kill $stub' EXIT
mono src/WinForm/bin/Debug/net48/WinForm.exe
