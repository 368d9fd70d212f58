/*
 * Stand-in for the REACT tester box on an FTDI FT-X (model "testerbox" of the stand-in FTDI driver ftd2xx.c),
 * as 003's React_TesterBox_FtdiComm talks to it, at 19200 baud only.
 *
 * Frames A0 C9 len cmd data cs (the whole frame sums to 0 mod 256); a frame with a wrong checksum is
 * dropped. LinkStart (1) is answered with opcode 0x81. Test (5) runs the seven tests of the module in the
 * box, one every 100 ms: after each of the first six it sends A0 C9 01 05 AA (still testing), after the last
 * the result A0 C9 05 05 r 17 45 n n, r = one bit per passed test (0x7F all passed), 17 45 the CPU id,
 * n the number of test runs (u16 LE). An RTS pulse (high, then low) resets the box and stops a run.
 */
#include <stdlib.h>
#include <string.h>
#include "model.h"

#define TESTS 7
#define TEST_MS 100

typedef struct
{
    uint8_t in[4 + 128 + 1];
    size_t in_len;
    int testing;                /* tests left in the run */
    uint8_t passed;             /* result bits so far */
    uint16_t runs;
    uint64_t next_ms;
    int rts;
} testerbox;

static void testerbox_init(stub_dev *d)
{
    d->state = calloc(1, sizeof(testerbox));
}

static void testerbox_write(stub_dev *d, const uint8_t *buf, uint32_t n)
{
    testerbox *t = d->state;
    uint32_t i;

    if (d->baud != 19200) return;
    for (i = 0; i < n; i++)
    {
        unsigned sum = 0;
        size_t k;

        if ((t->in_len == 0 && buf[i] != 0xA0) || (t->in_len == 1 && buf[i] != 0xC9))
        {
            t->in_len = buf[i] == 0xA0;
            if (t->in_len) t->in[0] = 0xA0;
            continue;
        }
        t->in[t->in_len++] = buf[i];
        if (t->in_len < 5 || t->in_len < 5u + t->in[2] || t->in[2] > 128) continue;
        for (k = 0; k < t->in_len; k++) sum += t->in[k];
        t->in_len = 0;
        if ((sum & 0xFF) != 0) continue;
        if (t->in[3] == 0x01)
        {
            react_send_frame(d, 0x81, NULL, 0);
        }
        else if (t->in[3] == 0x05 && !t->testing)
        {
            t->testing = TESTS;
            t->passed = 0;
            t->next_ms = stub_now_ms() + TEST_MS;
        }
    }
}

/* one test ends every TEST_MS; its frame goes out once the host has read the one before */
static void testerbox_poll(stub_dev *d, uint64_t now_ms)
{
    testerbox *t = d->state;
    uint8_t wait = 0xAA, result[5];

    if (!t->testing || now_ms < t->next_ms || d->rx_len) return;
    t->passed |= (uint8_t)(1u << (TESTS - t->testing));
    t->next_ms = now_ms + TEST_MS;
    if (--t->testing)
    {
        react_send_frame(d, 0x05, &wait, 1);
        return;
    }
    t->runs++;
    result[0] = t->passed;
    result[1] = 0x17;
    result[2] = 0x45;
    result[3] = (uint8_t)t->runs;
    result[4] = (uint8_t)(t->runs >> 8);
    react_send_frame(d, 0x05, result, 5);
}

static void testerbox_lines(stub_dev *d, int rts, int dtr)
{
    testerbox *t = d->state;
    (void)dtr;
    if (t->rts && !rts)
    {
        t->testing = 0;
        t->in_len = 0;
    }
    t->rts = rts;
}

const stub_model testerbox_model = { "testerbox", 9, "REACT Tester Box", testerbox_init, testerbox_write, testerbox_lines, testerbox_poll };
