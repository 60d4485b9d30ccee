#!/bin/bash
# Sets up the host's printer (run once, as root): this machine's CUPS (Debian's cups) with a
# default queue "Null" whose device is /dev/null, so that what the programs print goes nowhere.
set -e
sed -i 's/^#\?FileDevice .*/FileDevice Yes/' /etc/cups/cups-files.conf
pgrep -x cupsd > /dev/null || cupsd
for i in $(seq 30); do lpstat -r > /dev/null 2>&1 && break; sleep 0.5; done
lpadmin -p Null -E -v file:/dev/null -m drv:///sample.drv/generic.ppd
lpadmin -d Null
