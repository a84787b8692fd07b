#!/bin/sh
# Puts the material database shipped with 002 where CEDXM Import reads it, as the plug-in's installer would:
# %APPDATA%\Grasshopper\Libraries\EEL\CEDXM\ (under Mono %APPDATA% is $XDG_CONFIG_HOME or ~/.config).
dir="${XDG_CONFIG_HOME:-$HOME/.config}/Grasshopper/Libraries/EEL/CEDXM"
mkdir -p "$dir" && cp "$(dirname "$0")/../../002_CEDXMtoGHRH7/材料データベース.csv" "$dir/"
