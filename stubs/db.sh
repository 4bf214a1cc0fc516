#!/bin/bash
# Stand-in for the site's SQL Server: MariaDB in sql_mode=MSSQL on 127.0.0.1:3306, with the database
# wpt (user wpt, password wpt) and the schema of sql/schema.sql. Installs MariaDB when it is missing
# and starts it when it is not running; run as root.
set -e
cd "$(dirname "$0")/.."
if ! command -v mariadbd >/dev/null; then
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
if ! mariadb-admin ping --silent >/dev/null 2>&1; then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    nohup mariadbd --user=mysql --bind-address=127.0.0.1 --port=3306 --sql-mode=MSSQL >/tmp/wpt-mariadb.log 2>&1 &
    for i in $(seq 60); do mariadb-admin ping --silent >/dev/null 2>&1 && break; sleep 1; done
fi
mariadb -e "SET GLOBAL sql_mode = 'MSSQL'; CREATE DATABASE IF NOT EXISTS wpt;
    CREATE USER IF NOT EXISTS 'wpt'@'%' IDENTIFIED BY 'wpt'; GRANT ALL ON wpt.* TO 'wpt'@'%';"
mariadb wpt < sql/schema.sql
