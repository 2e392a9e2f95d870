#!/usr/bin/env bash
# Starts the program, loads its own rows, calls the page over HTTP and checks each answer.
cd "$(dirname "$0")/.."
bash start.sh > /tmp/chat-start.log 2>&1 &
started=$!
trap 'kill $started' EXIT
q='http://127.0.0.1:8080/ChatMessages.aspx?Server=127.0.0.1&Database=Chat&User=chat&PWD=chat'
for i in $(seq 300); do
    curl -sf -o /dev/null "$q&param=1" && break
    kill -0 $started 2>/dev/null || { cat /tmp/chat-start.log; exit 1; }
    sleep 1
done
mysql Chat -e "DELETE FROM InternalChatMessages;
    INSERT INTO InternalChatMessages VALUES ('u1', 1700000100, 'Price list sent'), ('u1', 1700000000, 'Hello')"
passed=0 failed=0
check() { # name, answer, expected
    if [ "$2" = "$3" ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL $1: '$2'"; fi
}
check 'two messages' "$(curl -s "$q&UserId=u1")" '1700000000~Hello~|1700000100~Price list sent~'
check 'separators' "$(curl -s "$q&UserId=u1&colsep=,&rowsep=;")" '1700000000,Hello,;1700000100,Price list sent,'
check 'plain text' "$(curl -s -o /dev/null -w '%{content_type}' "$q&UserId=u1")" 'text/plain'
check 'no messages' "$(curl -s "$q&UserId=u2")" 'No record found'
check 'param' "$(curl -s "$q&UserId=u1&param=1")" ''
log=src/Log/FE.log
size=$(stat -c %s $log 2>/dev/null || echo 0)
check 'wrong password' "$(curl -s "$q&UserId=u1&PWD=wrong")$(tail -c +$((size + 1)) $log |
    grep -o 'ChatMessages.aspx Page_Load .*Access denied')" 'ChatMessages.aspx Page_Load MySqlConnector.MySqlException (0x80004005): Access denied'
echo "$passed passed, $failed failed"
[ $failed = 0 ]
