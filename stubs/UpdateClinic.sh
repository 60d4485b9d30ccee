#!/bin/bash
# Stand-in for UpdateClinic.exe, another program of the host that 003 starts to register a
# patient's new documents (installed by layout.sh as /c/wingid/UpdateClinic.exe). It records each
# call, its arguments and the c:\tmp\patientdocs.txt it reads, in UpdateClinic.calls beside it
# (in one write).
printf '%s\n%s\n' "$*" "$(cat /c/tmp/patientdocs.txt 2>/dev/null)" >> "$(dirname "$(readlink -f "$0")")/UpdateClinic.calls"
