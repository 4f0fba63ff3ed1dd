#!/usr/bin/env bash
# Builds the site in src/: the stand-ins in stubs/ into src/bin/, jQuery into src/Scripts/,
# and the database src/App_Data/eScheduler.db from src/App_Data/eScheduler.sql.
set -euo pipefail
cd "$(dirname "$0")"

mkdir -p src/bin src/Scripts
mcs -nologo -target:library -out:src/bin/LicManager.dll stubs/LicManager/*.cs
mcs -nologo -target:library -r:System.Web -out:src/bin/AjaxControlToolkit.dll stubs/AjaxControlToolkit/*.cs

npm install --no-audit --no-fund --loglevel=error
cp node_modules/jquery/dist/jquery.min.js src/Scripts/

rm -f src/App_Data/eScheduler.db
sqlite3 src/App_Data/eScheduler.db < src/App_Data/eScheduler.sql
