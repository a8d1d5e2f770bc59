#!/usr/bin/env bash
# Builds the program and lays out the site folder (.run/site): Global.asax, Web.config, bin/, views and data files.
set -e
. "$(dirname "$0")/common.sh"
cd "$ROOT"
dotnet build CydeTia.csproj -c Release -v q -clp:NoSummary -nologo
rm -rf "$SITE"; mkdir -p "$SITE/bin"
cp -r web/. "$SITE/"
find "$SITE" -name '*.cs' -delete
find "$SITE" -type d -empty -delete
[ "$PGPORT" = 5432 ] || sed -i "s/Port=5432/Port=$PGPORT/g" "$SITE/Web.config"
mkdir -p "$SITE/bin"
cp bin/Release/net48/*.dll "$SITE/bin/"
cp bin/Release/net48/*.pdb "$SITE/bin/" 2>/dev/null || true
