#!/bin/bash
# Builds buildSamples and the devenv stand-in, then runs each job in a tree of empty sample files.
cd "$(dirname "$0")/.." || exit 1
dotnet build -v q src > /dev/null && dotnet build -v q stubs/devenv > /dev/null || exit 1
. stubs/register.sh
exe=$PWD/src/bin/Debug/net48/buildSamples.exe
t=$(mktemp -d)
trap 'rm -rf "$t"' EXIT
mkdir -p "$t/a/b" "$t/nokey"
touch "$t/App.csproj" "$t/notes.txt" "$t/a/Lib.vbproj" "$t/a/b/Tool.vcproj" "$t/a/b/All.sln"
passed=0 failed=0

# tally NAME: counts the test as passed when the command before it succeeded.
tally()
{
	if [ $? -eq 0 ]
	then
		passed=$((passed + 1))
	else
		failed=$((failed + 1))
		echo "FAIL $1"
		echo "$out"
	fi
}

# check NAME FAILS WANTED_LINES ARGS...: runs the program in the tree; its exit code must be non-zero
# when FAILS is 1, and the stand-in's lines, sorted, without the files' folders, must be as wanted.
check()
{
	local name=$1 fails=$2 want=$3
	shift 3
	out=$(cd "$t" && mono "$exe" "$@" 2>&1)
	[ $(($? != 0)) -eq $fails ] && [ "$(grep '^devenv:' <<< "$out" | sed 's#[^ ]*/##' | sort)" == "$(sort <<< "$want")" ]
	tally "$name"
}

out=$(cd "$t" && mono "$exe") && grep -q '^buildSamples \[debug\]' <<< "$out" && ! grep -q devenv <<< "$out"
tally usage
check builds 0 "devenv: build debug App.csproj
devenv: build debug Lib.vbproj
devenv: build debug Tool.vcproj
devenv: build release App.csproj
devenv: build release Lib.vbproj
devenv: build release Tool.vcproj" debug Release DEBUG
check solution 0 "devenv: build release All.sln" solution release
check rebuild 0 "devenv: rebuild debug App.csproj
devenv: rebuild debug Lib.vbproj
devenv: rebuild debug Tool.vcproj" clean debug
check clean 0 "devenv: clean App.csproj
devenv: clean Lib.vbproj
devenv: clean Tool.vcproj" Clean
MONO_REGISTRY_PATH=$t/nokey check "no key" 1 "" debug

echo "$passed passed, $failed failed"
[ $failed -eq 0 ]
