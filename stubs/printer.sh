#!/bin/sh
# Stand-in for the printer (a device): CUPS with cups-pdf as the default printer "PDF".
# Mono's print preview needs an installed printer; printing writes a PDF (cups-pdf's Out setting, here ~/PDF).
# Started by the README's test and start commands; starts CUPS when it is not running and sets the printer up once.
for i in 1 2 3 4 5 6 7 8 9 10 11 12 13 14 15; do
	pgrep -x cupsd >/dev/null || cupsd
	lpstat -d 2>/dev/null | grep -q PDF && exit 0
	ppd=$(lpinfo -m 2>/dev/null | awk '/CUPS-PDF/ {print $1; exit}')
	lpadmin -p PDF -E -v cups-pdf:/ -m "${ppd:-raw}" 2>/dev/null && lpadmin -d PDF && exit 0
	sleep 1
done
echo "printer.sh: CUPS did not take the printer" >&2
exit 1
