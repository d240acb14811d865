#!/usr/bin/env bash
# Installs what a new machine lacks, loads the database afresh, builds everything and runs the
# tests under Xvfb. Ends with the line "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup.sh
bash scripts/db.sh
dotnet build PageEditor.sln -c Release -nologo -v q
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out=tests/PageEditor.Tests/bin/Release/net48
status=0
xvfb-run -a mono "$runner" "$out/PageEditor.Tests.dll" -noshadow -parallel none -xml "$out/results.xml" || status=$?
passed=$(grep -o '<assembly [^>]*' "$out/results.xml" | grep -o ' passed="[0-9]*"' | grep -o '[0-9]*' || echo 0)
failed=$(grep -o '<assembly [^>]*' "$out/results.xml" | grep -o ' failed="[0-9]*"' | grep -o '[0-9]*' || echo 0)
echo "$passed passed, $failed failed"
[ "$status" -eq 0 ] && [ "$failed" -eq 0 ]
