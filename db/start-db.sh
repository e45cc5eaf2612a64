#!/usr/bin/env bash
# Starts MariaDB on 127.0.0.1:3306 (no grant tables: root logs in with any password), creates the
# databases that Start and the parts' own programs name, and loads db/schema.sql into each.
set -e
here=$(cd "$(dirname "$0")" && pwd)
data=${DB_DATA:-/tmp/enterprise-mariadb}
sql="mariadb -h127.0.0.1 -P3306 -uroot"
if ! mariadb-admin -h127.0.0.1 -P3306 -uroot ping >/dev/null 2>&1; then
    mkdir -p "$data"
    [ -d "$data/mysql" ] || mariadb-install-db --user=root --datadir="$data" >"$data/install.log" 2>&1
    (mariadbd --user=root --datadir="$data" --socket="$data/mysqld.sock" --pid-file="$data/mysqld.pid" \
        --bind-address=127.0.0.1 --port=3306 --skip-grant-tables --lower-case-table-names=1 \
        --sql-mode=NO_ENGINE_SUBSTITUTION --character-set-server=utf8mb4 >"$data/server.log" 2>&1 &)
    for i in $(seq 60); do
        mariadb-admin -h127.0.0.1 -P3306 -uroot ping >/dev/null 2>&1 && break
        sleep 1
    done
fi
for db in nowabazazsdf database ixvato ixvato_2015_12_18_150249 update1 zalsatra kwh_malta; do
    $sql -e "CREATE DATABASE IF NOT EXISTS \`$db\` CHARACTER SET utf8mb4"
    $sql "$db" <"$here/schema.sql"
done
echo "MariaDB on 127.0.0.1:3306"
