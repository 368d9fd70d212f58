/*
 * Stand-in for the unit-test fixture boards (IxnoRix.DeviceTestLink) on an FTDI FT232R. Commands are
 * "Innn\n"; replies are "Innn: TEXT\r\n". I001 connects the unit, I090 gives the board's hardware version
 * (LPC2129 board: 0xCC, version, CR LF, 4 bytes a version step, then a reply line; LPC2368 board: one dot a
 * version, then a reply line; ME20 board: hardware and software version bytes), I100 shuts the ME20 board
 * down, and each test command reports its result. DTR resets the board.
 * Models: "testunit-2129", "testunit-2368" (57600 baud), "testunit-me20" (115200 baud).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "model.h"

typedef struct
{
    int board;                 /* 2129, 2368 or 20 */
    uint8_t hwver, swver;
    uint8_t options[16];       /* 4 bytes a hardware version step (LPC2129 board) */
    int shut_down;
    char line[64];
    size_t len;
} testunit_dev;

/* test commands and the text each reports when the circuit passes */
static const struct { int cmd; const char *pass; } testunit_tests[] =
{
    { 1, "UUT CONNECTED" }, { 3, "FORD HIGH VOLTAGE ENABLED" }, { 4, "CHRYSLER HIGH VOLTAGE ENABLED" },
    { 5, "PASSED" }, { 6, "PASSED" }, { 8, "PASSED" }, { 9, "PASSED" }, { 10, "PASSED" }, { 11, "PASSED" },
    { 12, "PASSED" }, { 13, "PASSED" }, { 14, "PASSED" }, { 16, "PASSED" }, { 17, "PASSED" }, { 18, "PASSED" },
    { 22, "PASSED" }, { 23, "PASSED" }, { 25, "PASSED" }, { 50, "PASSED" },
};

static void testunit_init(stub_dev *d)
{
    testunit_dev *t = calloc(1, sizeof *t);

    t->board = strstr(d->model->name, "2129") ? 2129 : strstr(d->model->name, "2368") ? 2368 : 20;
    t->hwver = t->board == 2129 ? 3 : t->board == 2368 ? 4 : 5;
    t->swver = 14;
    snprintf((char *)t->options, sizeof t->options, "%s", d->serial);
    d->state = t;
}

static void testunit_say(stub_dev *d, int cmd, const char *text)
{
    char s[80];
    snprintf(s, sizeof s, "I%03d: %s\r\n", cmd, text);
    stub_reply(d, (const uint8_t *)s, strlen(s));
}

static void testunit_command(stub_dev *d, testunit_dev *t, int cmd)
{
    size_t i;

    if (cmd == 90)
    {
        if (t->board == 2129)
        {
            uint8_t v[4] = { 0xCC, t->hwver, '\r', '\n' };
            stub_reply(d, v, 4);
            stub_reply(d, t->options, 4u * (t->hwver - 1));
        }
        else if (t->board == 2368)
        {
            char dots[17];
            memset(dots, '.', t->hwver);
            strcpy(dots + t->hwver, "\r\n");
            stub_reply(d, (const uint8_t *)dots, strlen(dots));
        }
        else
        {
            uint8_t v[2] = { t->hwver, t->swver };
            stub_reply(d, v, 2);
            return;
        }
        testunit_say(d, 90, "SW 1.4");
        return;
    }
    if (cmd == 100)
    {
        t->shut_down = 1;
        return;
    }
    for (i = 0; i < sizeof testunit_tests / sizeof testunit_tests[0]; i++)
        if (testunit_tests[i].cmd == cmd)
        {
            testunit_say(d, cmd, testunit_tests[i].pass);
            return;
        }
    testunit_say(d, cmd, "UNKNOWN COMMAND");
}

static void testunit_write(stub_dev *d, const uint8_t *buf, uint32_t n)
{
    testunit_dev *t = d->state;
    uint32_t i;

    if (t->shut_down || d->baud != (t->board == 20 ? 115200u : 57600u))
        return;
    for (i = 0; i < n; i++)
    {
        if (buf[i] != '\n')
        {
            if (t->len < sizeof t->line - 1)
                t->line[t->len++] = (char)buf[i];
            continue;
        }
        t->line[t->len] = 0;
        t->len = 0;
        if (t->line[0] == 'I' && strlen(t->line) == 4)
            testunit_command(d, t, atoi(t->line + 1));
    }
}

static void testunit_lines(stub_dev *d, int rts, int dtr)
{
    testunit_dev *t = d->state;
    (void)rts;
    if (dtr)
    {
        t->shut_down = 0;
        t->len = 0;
    }
}

const stub_model testunit2129_model = { "testunit-2129", 5, "Test Unit", testunit_init, testunit_write, testunit_lines, NULL };
const stub_model testunit2368_model = { "testunit-2368", 5, "Test Unit", testunit_init, testunit_write, testunit_lines, NULL };
const stub_model testunitme20_model = { "testunit-me20", 5, "Test Unit", testunit_init, testunit_write, testunit_lines, NULL };
