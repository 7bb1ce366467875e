#!/usr/bin/env bash
# Runs the command given with the stand-ins of stubs/ in place (see the README): builds the native
# stand-ins, points Mono's registry at the device map stand-in and preloads the modem-line
# stand-in for the serial port.
set -e
stubs=$(cd "$(dirname "$0")" && pwd)
for lib in imm32 ptymodem; do
    [ "$stubs/native/lib$lib.so" -nt "$stubs/native/$lib.c" ] || gcc -shared -fPIC -o "$stubs/native/lib$lib.so" "$stubs/native/$lib.c" -ldl
done
# Mono's file dialog opens in the desktop folder and refuses a file while that folder is missing.
mkdir -p "$HOME/Desktop"
export MONO_REGISTRY_PATH="$stubs/registry"
export LD_LIBRARY_PATH="$stubs/native${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export LD_PRELOAD="$stubs/native/libptymodem.so"
exec "$@"
