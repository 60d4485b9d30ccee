#!/bin/bash
# Stand-in for CallGidPatient.exe, the host's program that opens a patient's record in the
# patient-record program (installed by layout.sh as /c/wingid/CallGidPatient.exe). It reads the
# [Patient_info] section the reporting programs write into c:\tmp\agenda.inf, records the
# patient it was asked for (one line per call in CallGidPatient.calls beside it), and answers
# as the opened record's window would: its handle in Hwnd.
here=$(dirname "$(readlink -f "$0")")
inf="$here/../tmp/agenda.inf"
grep -aE '^(Numpat|User|PatientName|NumItem|Module)=' "$inf" | tr '\n' ' ' >> "$here/CallGidPatient.calls"
echo >> "$here/CallGidPatient.calls"
sed -i "s/^Hwnd=.*/Hwnd=$$/" "$inf"
