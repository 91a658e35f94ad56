#!/usr/bin/env bash
# Makes a test FIEL shaped like SAT's: an RSA key, a self-signed certificate whose subject carries the
# RFC (x500UniqueIdentifier) in DER (.cer), and the key as encrypted PKCS#8 DER (.key).
# Usage: make-fiel.sh FOLDER RFC PASSWORD
set -euo pipefail
dir=$1; rfc=$2; pass=$3
mkdir -p "$dir"
openssl req -x509 -newkey rsa:2048 -nodes -days 365 -keyout "$dir/$rfc.pem" -out "$dir/$rfc.crt" \
    -subj "/CN=EMPRESA PRUEBA/O=EMPRESA PRUEBA/x500UniqueIdentifier=$rfc/serialNumber=XAXX010101HDFXXX00" 2>/dev/null
openssl x509 -in "$dir/$rfc.crt" -outform DER -out "$dir/$rfc.cer"
openssl pkcs8 -topk8 -v2 des3 -v2prf hmacWithSHA1 -in "$dir/$rfc.pem" -outform DER -out "$dir/$rfc.key" -passout "pass:$pass"
rm "$dir/$rfc.pem" "$dir/$rfc.crt"
echo "$dir/$rfc.cer $dir/$rfc.key"
