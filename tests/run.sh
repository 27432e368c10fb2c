#!/usr/bin/env bash
# Builds everything, then runs the tests one test class at a time, each in its own process
# (the game's singletons are static). Prints "N passed, N failed" at the end.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -nologo -v q || exit 1
classes=$(grep -rhoE "^\s*public class [A-Za-z0-9_]+Tests\b" tests/*.cs | awk '{print $3}' | sort -u)
passed=0; failed=0
for c in $classes; do
  out=$(dotnet test tests/Tests.csproj --no-build -nologo --filter "FullyQualifiedName~$c." 2>&1)
  p=$(echo "$out" | grep -oE "Passed: +[0-9]+" | grep -oE "[0-9]+" | tail -1); f=$(echo "$out" | grep -oE "Failed: +[0-9]+" | grep -oE "[0-9]+" | tail -1)
  p=${p:-0}; f=${f:-0}
  if [ "$p" = 0 ] && [ "$f" = 0 ]; then f=1; fi
  [ "$f" != 0 ] && echo "$out"
  echo "$c: $p passed, $f failed"
  passed=$((passed+p)); failed=$((failed+f))
done
echo "$passed passed, $failed failed"
[ "$failed" = 0 ] && [ "$passed" -gt 0 ]
