#!/bin/sh
# Stand-in for a GPS receiver (a device this machine lacks): feeds the NMEA sentences of a file into a
# named pipe, one second's group at a time (a pause after each RMC), from the start again at its end and
# whenever the reader opens the pipe anew. The GeoFramework replacement reads that pipe as the device
# named by GPS_DEVICE.
# Usage: GPS_DEVICE=/tmp/draveDor-gps.nmea sh gpsreceiver.sh [sentences.nmea]   (default: sample.nmea beside it)
dev=${GPS_DEVICE:-/tmp/draveDor-gps.nmea}
file=${1:-$(dirname "$0")/sample.nmea}
[ -p "$dev" ] || mkfifo "$dev" || exit 1
child=
trap '[ -n "$child" ] && kill $child 2>/dev/null; rm -f "$dev"; exit 0' INT TERM
while :; do
	(
		while IFS= read -r line; do
			printf '%s\n' "$line"
			case $line in '$GPRMC'*) sleep 1 ;; esac
		done < "$file"
	) > "$dev" &
	child=$!
	wait $child
done
