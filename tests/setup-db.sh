#!/usr/bin/env bash
# Installs MariaDB where it is missing, starts it, and creates the velratro database and user.
set -e
if ! command -v mariadbd >/dev/null; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
service mariadb start
mariadb -e "CREATE DATABASE IF NOT EXISTS velratro;
CREATE USER IF NOT EXISTS 'velratro'@'localhost' IDENTIFIED BY 'velratro';
GRANT ALL ON velratro.* TO 'velratro'@'localhost';"
