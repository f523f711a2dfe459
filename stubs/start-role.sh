#!/usr/bin/env bash
# Runs one worker role here, as the cloud service would: stubs/start-role.sh DataWorkerRole|ProcessSBMessageWR
# Starts what the role needs unless it is already listening: Azurite's table service (127.0.0.1:10002,
# data in .azurite/) and the quote-service stand-in (stubs/yql, proxy on 127.0.0.1:10080); creates the six
# tables and the topic, as the maintenance tool would; then runs the role host on a clock inside the data
# years (ROLE_CLOCK, default 2014-01-06 10:00:00, a Monday in market hours) with faketime, plus
# stubs/faketime/timedwait.c (built here with gcc) so that the role's sleeps still last as long as asked.
# Settings: stubs/RoleHost/App.config, overridden by environment variables of the same names.
# Service Bus folder: SERVICEBUS_ROOT (default: servicebus under the temp folder), shared with the client.
set -euo pipefail
role=${1:?usage: stubs/start-role.sh DataWorkerRole|ProcessSBMessageWR}
cd "$(dirname "$0")/.."
[ -x node_modules/.bin/azurite-table ] || npm ci --no-audit --no-fund
command -v faketime >/dev/null || { apt-get update && apt-get install -y faketime; }
dotnet build stubs/RoleHost/RoleHost.csproj -nologo -v q
gcc -shared -fPIC -O2 -o stubs/RoleHost/bin/timedwait.so stubs/faketime/timedwait.c -ldl

started=()
trap '[ ${#started[@]} -eq 0 ] || kill "${started[@]}" 2>/dev/null || true' EXIT
listening() { (echo > "/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
if ! listening 10002; then
  node_modules/.bin/azurite-table --tableHost 127.0.0.1 --tablePort 10002 --location .azurite --silent --disableTelemetry &
  started+=($!)
fi
if ! listening 10080; then
  python3 stubs/yql/server.py 10080 &
  started+=($!)
fi
for _ in $(seq 50); do listening 10002 && listening 10080 && break; sleep 0.2; done

# Tables (Azurite's well-known development account and key) and the topic folder of the Service Bus stand-in.
python3 - DetailsStockRecord CompanyStockRecord StockHistoryRecord QuarterPrice PriceChangeRecord DayPriceChangeRecord <<'EOF'
import base64, email.utils, hashlib, hmac, json, sys, urllib.error, urllib.request
urllib.request.install_opener(urllib.request.build_opener(urllib.request.ProxyHandler({})))
key = base64.b64decode("Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==")
for table in sys.argv[1:]:
    date = email.utils.formatdate(usegmt=True)
    sign = hmac.new(key, (date + "\n/devstoreaccount1/devstoreaccount1/Tables").encode(), hashlib.sha256).digest()
    request = urllib.request.Request("http://127.0.0.1:10002/devstoreaccount1/Tables", json.dumps({"TableName": table}).encode(), {
        "x-ms-date": date, "x-ms-version": "2019-02-02", "Content-Type": "application/json",
        "Accept": "application/json;odata=nometadata", "Authorization": "SharedKeyLite devstoreaccount1:" + base64.b64encode(sign).decode()})
    try:
        urllib.request.urlopen(request)
    except urllib.error.HTTPError as e:
        if e.code != 409:  # 409: the table exists
            raise
EOF
namespace=${busNamespace:-stockright}
mkdir -p "${SERVICEBUS_ROOT:-${TMPDIR:-/tmp}/servicebus}/$namespace/stockpricetopic"

export http_proxy=http://127.0.0.1:10080 no_proxy=127.0.0.1,localhost
LD_PRELOAD=$PWD/stubs/RoleHost/bin/timedwait.so FAKETIME_DONT_FAKE_MONOTONIC=1 \
  faketime "${ROLE_CLOCK:-2014-01-06 10:00:00}" dotnet stubs/RoleHost/bin/Debug/net10.0/RoleHost.dll "$role"
