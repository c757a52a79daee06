#!/bin/sh
# Stand-in of the runtime-system SDK's interface generator (a shell script, run by the cmd.exe stand-in).
# Usage: generate_itf.bat NAMEItf [BINDIR] [M4DEFS]
# Runs Debian's m4 on NAMEItf.m4 in the current folder and writes NAMEItf.h; the SDK's
# BuildUtils/M4Defs folder, if there is one, is on m4's include path.
[ -f "$1.m4" ] || { echo "generate_itf: $1.m4 not found in $(pwd)" >&2; exit 1; }
m4 -I "$(dirname "$0")/../../M4Defs" "$1.m4" > "$1.h" || { rm -f "$1.h"; exit 1; }
