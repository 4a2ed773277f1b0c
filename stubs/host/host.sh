#!/usr/bin/env bash
# Stand-in install of the maker's programs that the launcher starts, laid out in <dir>:
#   <dir>/registry  HKLM in Mono's file layout (MONO_REGISTRY_PATH=<dir>/registry)
#   <dir>/web       the web client (MIWS InstallDir): LicenseManager.exe, ProgramDownload.exe,
#                   ProfileDownload.exe and the environment information EnvInfo.dat
#   <dir>/rip       the RIP (RLP InstallDir): PrintRip.exe; <dir>/rip/bin (BinDir): MmkPrnInfo.dll
#                   and MmkCutInfo.dll at their defaults, as a fresh install leaves them
#   <dir>/DwProgram.exe  the update downloader, to zip into <dir>/web/update.rlarp
# Every program is stubs/host/StandIn.cs under another name.
set -e
[ -n "$1" ] || { echo "usage: $0 <dir>" >&2; exit 2; }
mkdir -p "$1"
dir=$(cd "$1" && pwd)
reg="$dir/registry/LocalMachine/software/telrivik"
mkdir -p "$reg/miws" "$reg/rlp" "$dir/web" "$dir/rip/bin"
value() { printf '<value name="%s"\ntype="string">%s</value>\n' "$1" "$2"; }
{ echo '<values>'; value InstallDir "$dir/web"; echo '</values>'; } > "$reg/miws/values.xml"
{ echo '<values>'; value InstallDir "$dir/rip"; value BinDir "$dir/rip/bin"; value RipVersion 1.0; echo '</values>'; } > "$reg/rlp/values.xml"
printf 'AuthDate=20261201\nCancelKey=C0FFEE\nFormatVersion=1\nLocaleID=1033\nPcID=PC-0001\nProductNo=RLP-100\nRipVersion=1.0\nSerialKey=SN-1234-5678\n' > "$dir/web/EnvInfo.dat"
: > "$dir/rip/bin/MmkPrnInfo.dll"
: > "$dir/rip/bin/MmkCutInfo.dll"
mcs -nologo -out:"$dir/DwProgram.exe" "$(dirname "$0")/StandIn.cs"
for name in web/LicenseManager web/ProgramDownload web/ProfileDownload rip/PrintRip; do
    cp "$dir/DwProgram.exe" "$dir/$name.exe"
done
