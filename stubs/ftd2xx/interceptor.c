/*
 * Stand-in for the Interceptor on an FTDI FT232R (models "interceptor", the map device, and "interceptor-app",
 * the app device, of the stand-in FTDI driver ftd2xx.c), as 003's InterceptorFtdiComm talks to it, at 57600
 * baud only.
 *
 * Z answers the mode: W map application, Z map bootloader, U app application, Y app bootloader. X ends the
 * session (a bootloader that has been sent a program starts it then). 0x10 sends the production data
 * 0x10 | 32 ASCII | checksum u16 LE (sum of the 32) | 0x10; 0x11 takes it the same way (0x11, then
 * 32 | checksum | 0x11, acked 0x11 when the checksum holds, no answer when not). M takes a tune file in
 * packets, each acked M: map 19 x 34 + 8 then 2 bytes (656), app 44 + 44 + 8 then 2 bytes (98).
 * 0x0D sets the reprogram flag (acked 0x0D): the bootloader answers from then on. In the bootloader,
 * 0x03 a0 a1 a2 + 96 bytes writes a program row at the 24-bit address (64 addresses a row), acked 0x01.
 * Production data, tune and program memory are kept, so what is written is what is read back.
 */
#include <stdlib.h>
#include <string.h>
#include "model.h"

#define ROW_BYTES 96
#define ROW_ADDRESSES 64
#define PROGRAM_ROWS 2048
#define TUNE_MAX 656

enum { IDLE, PROD_WRITE, TUNE, ROW };

typedef struct
{
    int app;                    /* the app device, else the map device */
    int bootloader;
    int program_written;
    uint8_t production[32];
    uint8_t tune[TUNE_MAX];
    uint8_t program[PROGRAM_ROWS * ROW_BYTES];
    int state;
    uint8_t in[4 + ROW_BYTES];
    size_t in_len, tune_len;
    int packet;                 /* tune packet being received */
} interceptor;

static void reply1(stub_dev *d, uint8_t c)
{
    stub_reply(d, &c, 1);
}

static void interceptor_init(stub_dev *d)
{
    interceptor *t = calloc(1, sizeof *t);

    t->app = strcmp(d->model->name, "interceptor-app") == 0;
    /* firmware version (6), bootloader version (6), tune id (6), serial number (8), part number (6) */
    memcpy(t->production, t->app ? "01040001010000000000000312100300" : "01020001000000000000000211100200", 32);
    memset(t->program, 0xFF, sizeof t->program);
    d->state = t;
}

/* size of tune packet n, 0 when the file is complete */
static size_t tune_packet(const interceptor *t, int n)
{
    if (t->app) return n < 2 ? 44 : n == 2 ? 8 : n == 3 ? 2 : 0;
    return n < 19 ? 34 : n == 19 ? 8 : n == 20 ? 2 : 0;
}

static void interceptor_write(stub_dev *d, const uint8_t *buf, uint32_t n)
{
    interceptor *t = d->state;
    uint32_t i;

    if (d->baud != 57600) return;
    for (i = 0; i < n; i++)
    {
        uint8_t c = buf[i];

        switch (t->state)
        {
        case PROD_WRITE:
            t->in[t->in_len++] = c;
            if (t->in_len == 35)
            {
                unsigned sum = 0, k;
                for (k = 0; k < 32; k++) sum += t->in[k];
                if (t->in[32] == (uint8_t)sum && t->in[33] == (uint8_t)(sum >> 8) && t->in[34] == 0x11)
                {
                    memcpy(t->production, t->in, 32);
                    reply1(d, 0x11);
                }
                t->state = IDLE;
            }
            break;
        case TUNE:
            if (t->tune_len < TUNE_MAX) t->tune[t->tune_len] = c;
            t->tune_len++;
            if (++t->in_len == tune_packet(t, t->packet))
            {
                reply1(d, 'M');
                t->in_len = 0;
                if (tune_packet(t, ++t->packet) == 0) t->state = IDLE;
            }
            break;
        case ROW:
            t->in[t->in_len++] = c;
            if (t->in_len == sizeof t->in)
            {
                uint32_t row = ((uint32_t)t->in[1] | (uint32_t)t->in[2] << 8 | (uint32_t)t->in[3] << 16) / ROW_ADDRESSES;
                if (row < PROGRAM_ROWS)
                {
                    memcpy(t->program + row * ROW_BYTES, t->in + 4, ROW_BYTES);
                    t->program_written = 1;
                    reply1(d, 0x01);
                }
                t->state = IDLE;
            }
            break;
        default:
            switch (c)
            {
            case 'Z':
                reply1(d, t->app ? (t->bootloader ? 'Y' : 'U') : (t->bootloader ? 'Z' : 'W'));
                break;
            case 'X':
                if (t->bootloader && t->program_written) t->bootloader = 0;
                break;
            case 0x10:
            {
                uint8_t f[35];
                unsigned sum = 0, k;
                for (k = 0; k < 32; k++) sum += t->production[k];
                f[0] = 0x10;
                memcpy(f + 1, t->production, 32);
                f[33] = (uint8_t)sum;
                f[34] = (uint8_t)(sum >> 8);
                stub_reply(d, f, 35);
                reply1(d, 0x10);
                break;
            }
            case 0x11:
                t->state = PROD_WRITE;
                t->in_len = 0;
                reply1(d, 0x11);
                break;
            case 'M':
                if (!t->bootloader)
                {
                    t->state = TUNE;
                    t->in_len = t->tune_len = 0;
                    t->packet = 0;
                    reply1(d, 'M');
                }
                break;
            case 0x0D:
                t->bootloader = 1;
                t->program_written = 0;
                reply1(d, 0x0D);
                break;
            case 0x03:
                if (t->bootloader)
                {
                    t->state = ROW;
                    t->in[0] = c;
                    t->in_len = 1;
                }
                break;
            default:
                break;
            }
            break;
        }
    }
}

const stub_model interceptor_model = { "interceptor", 5, "Interceptor", interceptor_init, interceptor_write, NULL, NULL };
const stub_model interceptor_app_model = { "interceptor-app", 5, "Interceptor", interceptor_init, interceptor_write, NULL, NULL };
