/*
 * Stand-in for the Nitrous Express terminal on an FTDI FT-X (model "nitrous" of the stand-in FTDI driver
 * ftd2xx.c), as 003's NitrousExpress_TerminalFtdiComm reads it: a receive-only device that, at 57600 baud,
 * sends its display as text every 100 ms, each screen starting with the clear-screen byte 0x0C, then the
 * state it keeps (bottle pressure, stage, screens sent). It takes no commands.
 */
#include <stdio.h>
#include <stdlib.h>
#include "model.h"

#define SCREEN_MS 100

typedef struct
{
    uint64_t next_ms;
    unsigned screens;
    int pressure;               /* bottle pressure, psi */
} nitrous;

static void nitrous_init(stub_dev *d)
{
    nitrous *x = calloc(1, sizeof *x);
    x->pressure = 950;
    d->state = x;
}

static void nitrous_write(stub_dev *d, const uint8_t *buf, uint32_t n)
{
    (void)d; (void)buf; (void)n;
}

static void nitrous_poll(stub_dev *d, uint64_t now_ms)
{
    nitrous *x = d->state;
    char screen[96];
    int n;

    if (d->baud != 57600 || now_ms < x->next_ms) return;
    x->next_ms = now_ms + SCREEN_MS;
    x->screens++;
    n = snprintf(screen, sizeof screen, "\x0CNITROUS EXPRESS\r\nBOTTLE %d PSI\r\nSTAGE 1 ARMED\r\nSCREEN %u\r\n",
                 x->pressure, x->screens);
    stub_reply(d, (const uint8_t *)screen, (size_t)n);
}

const stub_model nitrous_model = { "nitrous", 9, "Nitrous Express", nitrous_init, nitrous_write, NULL, nitrous_poll };
