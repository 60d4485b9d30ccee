#!/bin/bash
# Stand-in for ConfigClients.exe, another program of the host that 002 starts after an
# activation (installed by layout.sh as /c/wingid/ConfigClients.exe). It records each call, its
# arguments on one line, in ConfigClients.calls beside it.
echo "$*" >> "$(dirname "$(readlink -f "$0")")/ConfigClients.calls"
