#!/bin/bash
# Builds the updater and the ATMOS.Win stand-in, serves stubs/ and checks each job of the updater.
cd "$(dirname "$0")/.."
dotnet build src -v q && dotnet build stubs/ATMOS.Win -v q || exit 1
master=$PWD/stubs/appfiles/master exe=$PWD/src/bin/Debug/net48/AlvaLin.exe
cp stubs/ATMOS.Win/bin/Debug/net48/ATMOS.Win.exe $master
python3 -m http.server 8765 --bind 127.0.0.1 --directory stubs >/dev/null 2>&1 & server=$!
sleep 1
pass=0 fail=0
check() { if "${@:2}"; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $1"; fi; }
update() { MONO_IOMAP=all timeout 60 mono $exe $1 </dev/null >out 2>&1; }
replaced() { for f in $master/*; do cmp -s $f ${f##*/} || return; done; }

cd "$(mktemp -d)"
cp /bin/sleep ATMOS.Win; ./ATMOS.Win 30 & running=$!
echo old > Model.xafml
update http://127.0.0.1:8765/appfiles/master/
wait $running; check closes [ $? = 137 ]
check replaces replaced
sleep 2; check restarts grep -q "ATMOS.Win stand-in started" out

cd "$(mktemp -d)"
echo old > Model.xafml
update http://127.0.0.1:9/appfiles/master/
check "reports errors" [ "$(grep -c "Phat sinh loi! Hay kiem tra ket noi internet." out)" = 5 ]
check "keeps old files" grep -qx old Model.xafml

kill $server
echo "$pass passed, $fail failed"
[ $fail = 0 ]
