#!/usr/bin/env bash
# Starts the example host with a script of user steps (see README.md).
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
script="$(cd "$(dirname "$1")" && pwd)/$(basename "$1")"
cd "$here"
exec dotnet run --project "$here/Example.csproj" -- "$script"
