#!/bin/bash
# Stand-in for the Windows Task Scheduler command schtasks.exe (installed by layout.sh as
# /c/windows/system32/schtasks.exe). It does the two calls the programs make:
#   /Create /TN name /XML file   registers a copy of the task file under the name
#   /Delete /TN name /F          removes the registered task
# Registered tasks are files in the folder Tasks beside this script. Paths may be given as the
# programs write them (backslashes, doubled ones included, a drive letter resolved from /c).
tasks="$(dirname "$(readlink -f "$0")")/Tasks"
mode="" name="" xml=""
while [ $# -gt 0 ]; do
  case "$1" in
    /Create|/Delete) mode="$1" ;;
    /TN) name="$2"; shift ;;
    /XML) xml="$2"; shift ;;
    /F) ;;
    *) echo "ERROR: Invalid argument/option - '$1'." >&2; exit 1 ;;
  esac
  shift
done
if [ -z "$name" ]; then
  echo "ERROR: Invalid syntax. Missing /TN." >&2; exit 1
fi
case "$mode" in
  /Create)
    file=$(printf '%s' "$xml" | tr '\\' '/' | tr -s '/')
    if [ ! -f "$file" ]; then
      echo "ERROR: The system cannot find the file specified: $xml" >&2; exit 1
    fi
    mkdir -p "$tasks" && cp "$file" "$tasks/$name" || exit 1
    echo "SUCCESS: The scheduled task \"$name\" has successfully been created." ;;
  /Delete)
    if [ ! -f "$tasks/$name" ]; then
      echo "ERROR: The system cannot find the file specified: $name" >&2; exit 1
    fi
    rm "$tasks/$name"
    echo "SUCCESS: The scheduled task \"$name\" was successfully deleted." ;;
  *) echo "ERROR: Invalid syntax." >&2; exit 1 ;;
esac
