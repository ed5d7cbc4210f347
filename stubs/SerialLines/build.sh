#!/bin/sh
# Builds bin/libseriallines.so from seriallines.c (the modem lines a pseudo-terminal lacks).
set -e
cd "$(dirname "$0")"
mkdir -p bin
gcc -shared -fPIC -O2 -Wall -o bin/libseriallines.so seriallines.c -ldl -lpthread
