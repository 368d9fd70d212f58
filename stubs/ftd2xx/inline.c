/*
 * Stand-in for the inline speedometer module on an FTDI FT232R (models "inline" and "inline-v2" of the
 * stand-in FTDI driver ftd2xx.c), as 003's InlineSpeedoFtdiComm talks to it, at 115200 baud only.
 *
 * Single-character commands: Z reset (answers its banner: "Version: 1.04" for V1, "Version 03.02" for V2),
 * A master parameters (448 bytes at flash 0x1000), F part info (72 bytes at flash 0x2000), G version info
 * (software[16] + hardware[16]), 0 self test, 7 master-parameter write (V1: '<', 448 bytes, '>', OK),
 * M / P / S programming packet (V2 master parameters, application, serialization: '<', packet, '>', OK),
 * V validate the application (OK when the application area holds a program, else ERROR).
 * Every data block both ways is encoded as part 003's InlineSpeedometer encodes it (XOR 0xA5). A packet is
 * address u32 | 1024 data bytes | checksum u32 (sum of the bytes before it, little endian); one with a
 * wrong checksum or an address outside the flash is refused with ERROR. Everything is kept in a 256 KB
 * flash, so what is written is what is read back. A DTR pulse resets the module (no banner: Z sends it).
 */
#include <stdlib.h>
#include <string.h>
#include "model.h"

#define FLASH_SIZE 0x40000
#define MASTER_PARM 0x1000
#define MASTER_PARM_SIZE 448
#define PART_SERIAL 0x2000
#define PART_SERIAL_SIZE 72
#define APPLICATION 0x10000
#define PACKET_DATA 1024
#define PACKET_SIZE (PACKET_DATA + 8)
#define ENCODE_KEY 0xA5

typedef struct
{
    int v2;
    uint8_t flash[FLASH_SIZE];
    uint8_t in[PACKET_SIZE];    /* data block being received */
    size_t in_len, in_want;     /* 0 = waiting for a command */
    uint8_t cmd;
} inline_dev;

static uint32_t sum_bytes(const uint8_t *p, size_t n)
{
    uint32_t s = 0;
    while (n--) s += *p++;
    return s;
}

static void put32(uint8_t *p, uint32_t v)
{
    p[0] = (uint8_t)v; p[1] = (uint8_t)(v >> 8); p[2] = (uint8_t)(v >> 16); p[3] = (uint8_t)(v >> 24);
}

static uint32_t get32(const uint8_t *p)
{
    return (uint32_t)p[0] | (uint32_t)p[1] << 8 | (uint32_t)p[2] << 16 | (uint32_t)p[3] << 24;
}

static void reply_str(stub_dev *d, const char *s)
{
    stub_reply(d, (const uint8_t *)s, strlen(s));
}

static void reply_encoded(stub_dev *d, const uint8_t *p, size_t n)
{
    uint8_t buf[MASTER_PARM_SIZE];
    size_t i;

    for (i = 0; i < n; i++) buf[i] = p[i] ^ ENCODE_KEY;
    stub_reply(d, buf, n);
}

static void inline_init(stub_dev *d)
{
    inline_dev *m = calloc(1, sizeof *m);
    uint8_t *mp = m->flash + MASTER_PARM, *pi = m->flash + PART_SERIAL;

    m->v2 = strcmp(d->model->name, "inline-v2") == 0;
    memset(m->flash, 0xFF, FLASH_SIZE);
    /* master parameters: magic, name, 500 kbit CAN, no alterations; checksum in the last 4 bytes */
    memset(mp, 0, MASTER_PARM_SIZE);
    put32(mp, 0x12345678);
    memcpy(mp + 4, "Default", 7);
    put32(mp + 40, 500000);
    put32(mp + MASTER_PARM_SIZE - 4, sum_bytes(mp, MASTER_PARM_SIZE - 4));
    /* part info: magic, part number, serial number (the FTDI serial), pad */
    memset(pi, 0, PART_SERIAL_SIZE);
    put32(pi, 0x12345678);
    memcpy(pi + 4, "ISP-1000", 8);
    memcpy(pi + 36, d->serial, strlen(d->serial));
    /* a program in the application area */
    memcpy(m->flash + APPLICATION, "\x00\x20\x00\x10\x41\x01\x01\x00", 8);
    d->state = m;
}

/* a whole data block is in: store it, answer '>' and OK or ERROR */
static void inline_block(stub_dev *d, inline_dev *m)
{
    size_t i;
    int ok = 1;

    for (i = 0; i < m->in_len; i++) m->in[i] ^= ENCODE_KEY;
    if (m->cmd == '7')
    {
        memcpy(m->flash + MASTER_PARM, m->in, MASTER_PARM_SIZE);
    }
    else
    {
        uint32_t addr = get32(m->in);
        ok = sum_bytes(m->in, PACKET_SIZE - 4) == get32(m->in + PACKET_SIZE - 4) && addr <= FLASH_SIZE - PACKET_DATA;
        if (ok) memcpy(m->flash + addr, m->in + 4, PACKET_DATA);
    }
    reply_str(d, ">");
    reply_str(d, ok ? "\r\nOK\r\n" : "\r\nERROR\r\n");
}

static void inline_write(stub_dev *d, const uint8_t *buf, uint32_t n)
{
    inline_dev *m = d->state;
    uint8_t version[32];
    uint32_t i;

    if (d->baud != 115200) return;
    for (i = 0; i < n; i++)
    {
        uint8_t c = buf[i];

        if (m->in_want)
        {
            m->in[m->in_len++] = c;
            if (m->in_len == m->in_want)
            {
                inline_block(d, m);
                m->in_want = 0;
            }
            continue;
        }
        switch (c)
        {
        case 'Z':
            reply_str(d, m->v2 ? "\r\nInline Speedometer\r\nVersion 03.02\r\n" : "\r\nInline Speedometer\r\nVersion: 1.04\r\n");
            break;
        case 'A':
            reply_encoded(d, m->flash + MASTER_PARM, MASTER_PARM_SIZE);
            break;
        case 'F':
            reply_encoded(d, m->flash + PART_SERIAL, PART_SERIAL_SIZE);
            break;
        case 'G':
            memset(version, 0, sizeof version);
            strcpy((char *)version, m->v2 ? "03.02" : "1.04");
            strcpy((char *)version + 16, "REV B");
            reply_encoded(d, version, sizeof version);
            break;
        case '0':
            /* self test: 1 master parameters, 2 part info, 3 application */
            if (sum_bytes(m->flash + MASTER_PARM, MASTER_PARM_SIZE - 4) != get32(m->flash + MASTER_PARM + MASTER_PARM_SIZE - 4))
                reply_str(d, "\r\nfail 1\r\n");
            else if (get32(m->flash + PART_SERIAL) != 0x12345678)
                reply_str(d, "\r\nfail 2\r\n");
            else if (get32(m->flash + APPLICATION) == 0xFFFFFFFF)
                reply_str(d, "\r\nfail 3\r\n");
            else
                reply_str(d, "\r\npass\r\n");
            break;
        case '7':
        case 'M':
        case 'P':
        case 'S':
            m->cmd = c;
            m->in_len = 0;
            m->in_want = c == '7' ? MASTER_PARM_SIZE : PACKET_SIZE;
            reply_str(d, "<");
            break;
        case 'V':
            reply_str(d, get32(m->flash + APPLICATION) != 0xFFFFFFFF ? "\r\nOK\r\n" : "\r\nERROR\r\n");
            break;
        default:
            break;
        }
    }
}

static void inline_lines(stub_dev *d, int rts, int dtr)
{
    inline_dev *m = d->state;
    (void)rts;
    if (dtr) m->in_want = 0;
}

const stub_model inline_model = { "inline", 5, "Inline Speedometer", inline_init, inline_write, inline_lines, NULL };
const stub_model inline_v2_model = { "inline-v2", 5, "Inline Speedometer", inline_init, inline_write, inline_lines, NULL };
