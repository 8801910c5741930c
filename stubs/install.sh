#!/usr/bin/env bash
# Stand-in for the add-in's setup program: writes Installfolder under the add-in's
# HKEY_LOCAL_MACHINE key and StartUpExcel (the folder of the stand-in macro add-ins, stubs/addins)
# under the company key, into the Mono registry store that MONO_REGISTRY_PATH names.
# It writes no Status, licence or registration value.
# Usage: MONO_REGISTRY_PATH=/tmp/reg stubs/install.sh INSTALLFOLDER
set -euo pipefail
[ $# -eq 1 ] || { echo "usage: $0 INSTALLFOLDER" >&2; exit 1; }
addins=$(cd "$(dirname "$0")/addins" && pwd)
csharp -e "
var company = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@\"Software\\VALRAVIK\");
company.SetValue(\"StartUpExcel\", \"$addins\");
company.CreateSubKey(\"EZSubtotal\").SetValue(\"Installfolder\", \"$1\");
company.Close();"
echo "installed: Installfolder=$1 StartUpExcel=$addins"
