#!/bin/sh
# Starts the stand-ins for JalroZa's outside servers: the team server (teamserver.py) on
# 127.0.0.2:3000 and the feed proxy (feeds.py) on 127.0.0.2:8080, in a network namespace of their
# own ("jalroza"), since the program itself listens on port 3000. 127.0.0.2 is routed there from
# this namespace; the server sees this program as 198.18.0.1. With "client2", it also makes the
# namespace "jalroza2" for a second program (seen as 198.18.0.5). Run as root; it may run again.
# Their output goes to stubs/teamserver.log and stubs/feeds.log.
set -e
cd "$(dirname "$0")"
if ! ip netns list | grep -qw jalroza; then
  ip netns add jalroza
  ip link add jz0 type veth peer name jz1
  ip link set jz1 netns jalroza
  ip addr add 198.18.0.1/30 dev jz0 && ip link set jz0 up
  sysctl -qw net.ipv4.conf.jz0.route_localnet=1
  ip route add 127.0.0.2/32 dev jz0 src 198.18.0.1 table local
  ip netns exec jalroza sh -c 'ip addr add 198.18.0.2/30 dev jz1; ip addr add 127.0.0.2/32 dev jz1; ip link set jz1 up; ip link set lo up; sysctl -qw net.ipv4.conf.all.route_localnet=1 net.ipv4.conf.jz1.route_localnet=1'
fi
if [ "$1" = client2 ] && ! ip netns list | grep -qw jalroza2; then
  ip netns add jalroza2
  ip link add jz2 type veth peer name jz3
  ip link set jz2 netns jalroza2
  ip link set jz3 netns jalroza
  ip netns exec jalroza sh -c 'ip addr add 198.18.0.6/30 dev jz3; ip link set jz3 up; sysctl -qw net.ipv4.conf.jz3.route_localnet=1'
  ip netns exec jalroza2 sh -c 'ip addr add 198.18.0.5/30 dev jz2; ip link set jz2 up; ip link set lo up; sysctl -qw net.ipv4.conf.all.route_localnet=1 net.ipv4.conf.jz2.route_localnet=1; ip route add 127.0.0.2/32 dev jz2 src 198.18.0.5 table local'
fi
for pid in $(ip netns pids jalroza); do kill "$pid" 2>/dev/null || true; done
sleep 0.5
ip netns exec jalroza python3 teamserver.py > teamserver.log 2>&1 &
ip netns exec jalroza python3 feeds.py 127.0.0.2 8080 > feeds.log 2>&1 &
sleep 1
