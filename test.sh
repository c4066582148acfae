#!/usr/bin/env bash
# Builds and runs all tests. Installs Mono and Xvfb when they are missing, starts the SQL Server
# stand-in on the tests' port (14330, as tests/WinForm.Tests/App.config says) with a new database
# file, runs dotnet test under Xvfb when there is no DISPLAY, and stops the stand-in afterwards.
set -eu
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel xvfb xauth
fi
data=$(mktemp -d)
python3 stubs/sqlserver.py "$data/tests.db" 14330 &
stub=$!
trap 'kill $stub; rm -rf "$data"' EXIT
if [ -n "${DISPLAY:-}" ]; then
    dotnet test
else
    xvfb-run -a -s "-screen 0 1280x1024x24" dotnet test
fi
