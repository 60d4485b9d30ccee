#!/bin/bash
# Lays out this machine as the programs' Windows host: the folder /c plays drive C:.
# - links: /c/c: and /c/C: (drive-letter paths resolved from the current directory /c),
#   /: (003's "<drive of current dir>:\wingid"), /windows (shell execute strips the drive);
# - the host's data, reset on each run: each part's shipped wingid tree and the sample host
#   data below;
# - the stand-ins: /c/windows/system32/schtasks.exe (Task Scheduler), /c/wingid/ConfigClients.exe,
#   /c/wingid/CallGidPatient.exe, /c/wingid/UpdateClinic.exe;
# - with --install, the built programs (bin/Debug/net48 of each part) in /c/wingid/Net6.0/Programs.
set -e
repo=$(cd "$(dirname "$0")/.." && pwd)
C=/c
mkdir -p $C/wingid/Net6.0/Programs $C/windows/system32
ln -sfn $C $C/c:
ln -sfn $C $C/C:
ln -sfn $C /:
ln -sfn $C/windows /windows

rm -rf $C/wingid/datas $C/wingid/Net6.0/Datas $C/windows/system32/Tasks $C/tmp $C/gprofile $C/gid $C/patients $C/radio $C/renrevo $C/reports $C/modeles $C/usb $C/E:
for part in "$repo"/0*/wingid; do
  cp -r "$part" $C/
done
# Folders named with backslashes, which Mono creates for a relative Windows path, are left-overs.
find $C -maxdepth 1 -name '*\\*' -exec rm -rf {} +
# The host's settings, clients and practitioners' folders (stubs/host), its paths rooted at /c.
cp -r "$repo/stubs/host/." $C/
install -m 755 "$repo/stubs/schtasks.sh" $C/windows/system32/schtasks.exe
install -m 755 "$repo/stubs/ConfigClients.sh" $C/wingid/ConfigClients.exe
install -m 755 "$repo/stubs/CallGidPatient.sh" $C/wingid/CallGidPatient.exe
install -m 755 "$repo/stubs/UpdateClinic.sh" $C/wingid/UpdateClinic.exe
rm -f $C/wingid/ConfigClients.calls $C/wingid/CallGidPatient.calls $C/wingid/UpdateClinic.calls $C/wingid/userinfo.ini
# Each principal search model is also kept, untouched, in AllModels.
mkdir -p $C/wingid/datas/MODELES/Recherche/AllModels
find $C/wingid/datas/MODELES/Recherche -mindepth 2 -name '*.json' -not -path '*/AllModels/*' -exec cp {} $C/wingid/datas/MODELES/Recherche/AllModels/ \;
: > $C/wingid/licence.dat

# A practitioner's gid\userN\param: 40-byte records padded with spaces; record 14 the number of
# practitioners, 30 the name, 3 the GiD tier and 4 the agenda tier (Int32, 1400..1600).
param() {
  local file=$C/gid/user$1/param
  mkdir -p $C/gid/user$1
  head -c 12000 /dev/zero | tr '\0' ' ' > $file
  printf '%-40s' "$2" | dd of=$file bs=40 seek=14 conv=notrunc status=none
  printf '%-40s' "$3" | dd of=$file bs=40 seek=30 conv=notrunc status=none
  printf "$4" | dd of=$file bs=40 seek=3 conv=notrunc status=none
  printf "$5" | dd of=$file bs=40 seek=4 conv=notrunc status=none
}
# The practitioners' databases are on this machine's PostgreSQL server (stubs/database.sh).
schema() {
  echo '{ "databaseConfigInfo": { "hostadr": "127.0.0.1", "portnb": 5432, "name": "gid" } }' > $C/gid/user$1/schemaConfig.json
}
param 1 2 "Martin Dupont" '\xdc\x05\0\0' '\xdc\x05\0\0'
param 2 2 "Claire Petit" '\xdc\x05\0\0' '\xdc\x05\0\0'
schema 1
schema 2

if [ "$1" = "--install" ]; then
  for out in "$repo"/0*/bin/Debug/net48; do
    [ -d "$out" ] && cp -r "$out"/. $C/wingid/Net6.0/Programs/
  done
fi
exit 0
