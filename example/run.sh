#!/usr/bin/env bash
# Starts the example host with a script of user steps (see README.md), on a new, empty project folder.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
script="$(cd "$(dirname "$1")" && pwd)/$(basename "$1")"
project="$(mktemp -d)"
cd "$project"
dotnet build "$here/Example.csproj" -v q -nologo > /dev/null
exec dotnet "$here/bin/Debug/net10.0/Example.dll" "$script"
