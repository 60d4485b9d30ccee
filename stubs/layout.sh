#!/bin/bash
# Lays out this machine as the programs' Windows host: the folder /c plays drive C:.
# - links: /c/c: and /c/C: (drive-letter paths resolved from the current directory /c),
#   /: (003's "<drive of current dir>:\wingid"), /windows (shell execute strips the drive);
# - the host's data, reset on each run: each part's shipped wingid tree and the sample host
#   data below;
# - the Task Scheduler stand-in at /c/windows/system32/schtasks.exe;
# - with --install, the built programs (bin/Debug/net48 of each part) in /c/wingid/Net6.0/Programs.
set -e
repo=$(cd "$(dirname "$0")/.." && pwd)
C=/c
mkdir -p $C/wingid/Net6.0/Programs $C/windows/system32
ln -sfn $C $C/c:
ln -sfn $C $C/C:
ln -sfn $C /:
ln -sfn $C/windows /windows

rm -rf $C/wingid/datas $C/wingid/Net6.0/Datas $C/windows/system32/Tasks $C/tmp $C/gprofile $C/gid
mkdir -p $C/tmp $C/gprofile
for part in "$repo"/0*/wingid; do
  cp -r "$part" $C/
done
install -m 755 "$repo/stubs/schtasks.sh" $C/windows/system32/schtasks.exe

if [ "$1" = "--install" ]; then
  for out in "$repo"/0*/bin/Debug/net48; do
    [ -d "$out" ] && cp -r "$out"/. $C/wingid/Net6.0/Programs/
  done
fi
exit 0
