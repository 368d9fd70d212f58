/*
 * Stand-in for the REACT throttle module on an FT2232H (model "react" of the stand-in FTDI driver ftd2xx.c).
 *
 * Answers the frames of 003's ReactFtdiComm, A0 C9 LL CMD payload CS (the whole frame sums to 0 mod 256),
 * from its own memory: EEPROM (16 records of 15 bytes), the 720-byte parameter database with the curve set
 * at 128..719, program memory (475136 bytes). What is written is what is read back. Memory starts zeroed,
 * except the module's serial number (EEPROM record 1, the FTDI serial) and personality 1031 (EEPROM record
 * 0x0E bytes 1..2 and the curve-set type at database 144), so that a fresh module decodes. It reports the
 * application version of the firmware in its program memory: the word (minor, major) at 0x7E, where the
 * stand-in's image stubs/UpdateServer/data/react/firmware.bin carries its 2.010; 2.007 while that is blank.
 * It answers at 19200 baud only. Memory commands need the key of the seed/key exchange; a wrong key gets no
 * answer. An RTS pulse (high, then low) resets it: the memory stays, and if the data-log bit (record 0x0E
 * byte 0 bit 1) is set and the host stays quiet for a second after the reset, the module runs its logger
 * and sends DataLog frames (see react_poll).
 * Variants: "react-silent" never answers; "react-badkey" refuses every key.
 */
#include <stdlib.h>
#include <string.h>
#include "model.h"

#define EEPROM_RECORDS 16
#define EEPROM_RECORD_SIZE 15
#define DB_SIZE 720
#define PROGRAM_SIZE 475136
#define CURVE_SET 128
#define PERSONALITY_RECORD 0x0E

/* what the module reports on LinkStart: protocol version, application version (blank: 2.007), board id */
#define PCL_VERSION 1
#define APP_VERSION 0x0207
#define APP_VERSION_AT 0x7E
#define HARDWARE_ID 0x0001

enum
{
    CMD_PING = 0x00, CMD_LINK_START = 0x01, CMD_SEED = 0x02, CMD_KEY = 0x03,
    CMD_READ_PARAMETERS = 0x11, CMD_WRITE_PARAMETERS = 0x12, CMD_ERASE_EEPROM = 0x17, CMD_READ_EEPROM = 0x18,
    CMD_WRITE_EEPROM = 0x19, CMD_WRITE_PROGRAM = 0x22, CMD_ERASE_PROGRAM = 0x23, CMD_DATA_LOG = 0x28,
};

typedef struct
{
    uint8_t eeprom[EEPROM_RECORDS][EEPROM_RECORD_SIZE];
    uint8_t db[DB_SIZE];
    uint8_t *program;
    uint8_t in[512];            /* bytes of the frame being received */
    size_t in_len;
    uint8_t seed[3];
    int unlocked;
    int silent, badkey;
    uint64_t reset_ms;          /* last reset */
    int host_spoke;             /* a frame came since the last reset: stay in the loader */
    int rts;
    uint64_t last_log_ms;
    int pedal;                  /* 0..100 % */
    int mode;                   /* 0..3 */
    unsigned rnd;
} react;

/* Queues the frame A0 C9 LL CMD payload CS; the tester box (testerbox.c) speaks the same framing */
void react_send_frame(stub_dev *d, uint8_t cmd, const uint8_t *payload, size_t n)
{
    uint8_t f[4 + 255 + 1];
    unsigned sum = 0;
    size_t i;

    f[0] = 0xA0;
    f[1] = 0xC9;
    f[2] = (uint8_t)n;
    f[3] = cmd;
    if (n) memcpy(f + 4, payload, n);
    for (i = 0; i < 4 + n; i++) sum += f[i];
    f[4 + n] = (uint8_t)(0u - sum);
    stub_reply(d, f, 5 + n);
}

static uint32_t u32(const uint8_t *p)
{
    return (uint32_t)p[0] | (uint32_t)p[1] << 8 | (uint32_t)p[2] << 16 | (uint32_t)p[3] << 24;
}

static void react_init(stub_dev *d)
{
    react *r = calloc(1, sizeof *r);

    r->program = calloc(1, PROGRAM_SIZE);
    r->silent = strcmp(d->model->name, "react-silent") == 0;
    r->badkey = strcmp(d->model->name, "react-badkey") == 0;
    memcpy(r->eeprom[0], d->serial, strlen(d->serial));
    r->eeprom[PERSONALITY_RECORD - 1][1] = 1031 & 0xFF;
    r->eeprom[PERSONALITY_RECORD - 1][2] = 1031 >> 8;
    r->db[CURVE_SET + 16] = 1031 & 0xFF;
    r->db[CURVE_SET + 17] = 1031 >> 8;
    r->reset_ms = stub_now_ms();
    r->rnd = (unsigned)r->reset_ms ^ (unsigned)d->loc_id;
    d->state = r;
}

/* one whole frame with a good checksum */
static void handle_frame(stub_dev *d, react *r, uint8_t cmd, const uint8_t *p, size_t n)
{
    uint8_t out[EEPROM_RECORD_SIZE + 255];
    uint32_t addr;
    size_t len;

    r->host_spoke = 1;
    switch (cmd)
    {
    case CMD_PING:
        react_send_frame(d, cmd, NULL, 0);
        return;
    case CMD_LINK_START:
        memset(out, 0, sizeof out);
        out[0] = PCL_VERSION;
        out[3] = r->program[APP_VERSION_AT];
        out[4] = r->program[APP_VERSION_AT + 1];
        if (!out[3] && !out[4])
        {
            out[3] = APP_VERSION & 0xFF;
            out[4] = APP_VERSION >> 8;
        }
        out[5] = HARDWARE_ID & 0xFF;
        out[6] = HARDWARE_ID >> 8;
        memcpy(out + 7, r->eeprom[0], EEPROM_RECORD_SIZE);
        len = strnlen((const char *)out + 7, EEPROM_RECORD_SIZE);
        react_send_frame(d, cmd, out, 7 + len + 1);                    /* serial number and its NUL */
        return;
    case CMD_SEED:
        r->seed[0] = (uint8_t)rand_r(&r->rnd);
        r->seed[1] = (uint8_t)rand_r(&r->rnd);
        r->seed[2] = (uint8_t)rand_r(&r->rnd);
        react_send_frame(d, cmd, r->seed, 3);
        return;
    case CMD_KEY:
        r->unlocked = !r->badkey && n == 3
            && p[0] == (uint8_t)(r->seed[0] * r->seed[2] + r->seed[1])
            && p[1] == (uint8_t)((r->seed[0] >> 2) | (r->seed[1] << 6))
            && p[2] == (uint8_t)(0xA5 ^ r->seed[2]);
        if (r->unlocked) react_send_frame(d, cmd, NULL, 0);
        return;
    }
    if (!r->unlocked) return;
    switch (cmd)
    {
    case CMD_READ_PARAMETERS:
        if (n != 6) return;
        addr = u32(p);
        len = (size_t)(p[4] | p[5] << 8);
        if (len == 0 || len > 128 || addr > DB_SIZE || len > DB_SIZE - addr) return;
        react_send_frame(d, cmd, r->db + addr, len);
        return;
    case CMD_WRITE_PARAMETERS:
        if (n < 4) return;
        addr = u32(p);
        if (addr > DB_SIZE || n - 4 > DB_SIZE - addr) return;
        memcpy(r->db + addr, p + 4, n - 4);
        react_send_frame(d, cmd, NULL, 0);
        return;
    case CMD_ERASE_EEPROM:
        memset(r->eeprom, 0, sizeof r->eeprom);
        react_send_frame(d, cmd, NULL, 0);
        return;
    case CMD_READ_EEPROM:
        if (n != 1 || p[0] < 1 || p[0] > EEPROM_RECORDS) return;
        react_send_frame(d, cmd, r->eeprom[p[0] - 1], EEPROM_RECORD_SIZE);
        return;
    case CMD_WRITE_EEPROM:
        if (n != 1 + EEPROM_RECORD_SIZE || p[0] < 1 || p[0] > EEPROM_RECORDS) return;
        memcpy(r->eeprom[p[0] - 1], p + 1, EEPROM_RECORD_SIZE);
        react_send_frame(d, cmd, NULL, 0);
        return;
    case CMD_ERASE_PROGRAM:
        memset(r->program, 0, PROGRAM_SIZE);
        react_send_frame(d, cmd, NULL, 0);
        return;
    case CMD_WRITE_PROGRAM:
        if (n < 4) return;
        addr = u32(p);
        if (addr > PROGRAM_SIZE || n - 4 > PROGRAM_SIZE - addr) return;
        memcpy(r->program + addr, p + 4, n - 4);
        react_send_frame(d, cmd, NULL, 0);
        return;
    }
}

static void react_write(stub_dev *d, const uint8_t *buf, uint32_t n)
{
    react *r = d->state;
    uint32_t i;

    if (r->silent || d->baud != 19200) return;
    for (i = 0; i < n; i++)
    {
        if (r->in_len < sizeof r->in) r->in[r->in_len++] = buf[i];
        for (;;)
        {
            size_t k, need;
            unsigned sum = 0;

            /* hunt for A0 C9 */
            while (r->in_len && (r->in[0] != 0xA0 || (r->in_len > 1 && r->in[1] != 0xC9)))
            {
                memmove(r->in, r->in + 1, --r->in_len);
            }
            if (r->in_len < 4) break;
            need = 5 + (size_t)r->in[2];
            if (r->in_len < need) break;
            for (k = 0; k < need; k++) sum += r->in[k];
            if ((sum & 0xFF) == 0) handle_frame(d, r, r->in[3], r->in + 4, r->in[2]);
            memmove(r->in, r->in + need, r->in_len - need);      /* a bad frame gets no answer */
            r->in_len -= need;
        }
    }
}

/* RTS high, then low: reset */
static void react_lines(stub_dev *d, int rts, int dtr)
{
    react *r = d->state;
    (void)dtr;

    if (r->rts && !rts)
    {
        r->in_len = 0;
        r->reset_ms = stub_now_ms();
        r->host_spoke = 0;
        r->last_log_ms = 0;
        r->pedal = 0;
        r->mode = 0;
    }
    r->rts = rts;
}

/* the curve's first data point whose input is at or above the pedal input */
static int data_point_for(const react *r, int mode, int input)
{
    const uint8_t *c = r->db + CURVE_SET + 32 + 112 * mode;
    int count = c[22] > 35 ? 35 : c[22], j;

    for (j = 0; j < count; j++)
    {
        if ((int8_t)c[42 + 2 * j] >= input) return j;
    }
    return count ? count - 1 : 0;
}

/*
 * The logger. There is no pedal here: a sweep of the pedal input over 0..100 % in steps of 2 % every 20 ms
 * stands in for it, running through the four curves (modes) of the stored curve set one sweep each. Every
 * 100 ms (and only when the host has read the last frame) the module sends one DataLog frame with a byte a
 * sample: bits 6-7 the mode (0..3), bits 0-5 the data point of that curve that the input falls on.
 */
static void react_poll(stub_dev *d, uint64_t now)
{
    react *r = d->state;
    uint64_t start = r->reset_ms + 1000;
    uint8_t log[128];
    size_t n;

    if (r->silent || r->host_spoke || !(r->eeprom[PERSONALITY_RECORD - 1][0] & 0x02) || now < start) return;
    if (r->last_log_ms < start) r->last_log_ms = start;
    if (d->rx_len || now - r->last_log_ms < 100) return;
    n = (size_t)((now - r->last_log_ms) / 20);
    if (n > sizeof log) n = sizeof log;
    for (size_t i = 0; i < n; i++)
    {
        log[i] = (uint8_t)(r->mode << 6 | data_point_for(r, r->mode, r->pedal));
        r->pedal += 2;
        if (r->pedal > 100)
        {
            r->pedal = 0;
            r->mode = (r->mode + 1) & 3;
        }
    }
    r->last_log_ms = now;
    react_send_frame(d, CMD_DATA_LOG, log, n);
}

const stub_model react_model = { "react", 6, "REACT Module", react_init, react_write, react_lines, react_poll };
const stub_model react_silent_model = { "react-silent", 6, "REACT Module", react_init, react_write, react_lines, react_poll };
const stub_model react_badkey_model = { "react-badkey", 6, "REACT Module", react_init, react_write, react_lines, react_poll };
