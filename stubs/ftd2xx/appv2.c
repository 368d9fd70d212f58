/*
 * Stand-in for an APPV2 accelerator-pedal module (IxnoRix.APPV2Link) on an FTDI FT232R, at 125000 baud.
 * Frames both ways: A0|seq | C9 | len | type | data | cks, all bytes summing to 0 mod 256; the reply echoes
 * the seq nibble, type | 0x80 marks an error (code in data[0]). After LinkStart and the seed/key unlock it
 * serves its 2 KB config memory (the config parameters are its first 34 bytes) through a pointer, and
 * drives its output DAC, whose two pedal tracks read back as value and value / 2.
 * Variants: "appv2-silent" never answers; "appv2-badkey" refuses every key.
 */
#include <stdlib.h>
#include <string.h>
#include "model.h"

#define APP_CONFIG_SIZE 0x800

enum { APP_ERR_TYPE = 1, APP_ERR_PARAM = 2, APP_ERR_PACKET = 4 };

typedef struct
{
    uint8_t config[APP_CONFIG_SIZE];
    uint16_t ptr, dac;
    int started, unlocked, silent, badkey;
    uint8_t seed[3];
    uint8_t frame[300];
    size_t have;
} appv2_dev;

static void put16(uint8_t *b, uint16_t v) { b[0] = v & 0xFF; b[1] = v >> 8; }

static void appv2_init(stub_dev *d)
{
    appv2_dev *a = calloc(1, sizeof *a);
    float vmin = 0.0f, vmax = 5.0f, appmin = 0.5f, appmax = 4.5f;

    memset(a->config, 0xFF, sizeof a->config);
    /* inMin, inMax, vInMin, vInMax, outMin, outMax, vOutMin, vOutMax, delta, appMin, appMax */
    put16(a->config + 0, 0); put16(a->config + 2, 1023);
    memcpy(a->config + 4, &vmin, 4); memcpy(a->config + 8, &vmax, 4);
    put16(a->config + 12, 0); put16(a->config + 14, 1023);
    memcpy(a->config + 16, &vmin, 4); memcpy(a->config + 20, &vmax, 4);
    put16(a->config + 24, 8);
    memcpy(a->config + 26, &appmin, 4); memcpy(a->config + 30, &appmax, 4);
    a->silent = strcmp(d->model->name, "appv2-silent") == 0;
    a->badkey = strcmp(d->model->name, "appv2-badkey") == 0;
    d->state = a;
}

static void appv2_send(stub_dev *d, uint8_t seq, uint8_t type, const uint8_t *data, uint8_t len)
{
    uint8_t f[300];
    unsigned sum = 0, i;

    f[0] = 0xA0 | (seq & 0x0F);
    f[1] = 0xC9;
    f[2] = len;
    f[3] = type;
    memcpy(f + 4, data, len);
    for (i = 0; i < 4u + len; i++)
        sum += f[i];
    f[4 + len] = (uint8_t)(0x100 - (sum & 0xFF));
    stub_reply(d, f, 5u + len);
}

static void appv2_error(stub_dev *d, uint8_t seq, uint8_t type, uint8_t code)
{
    appv2_send(d, seq, type | 0x80, &code, 1);
}

static void appv2_message(stub_dev *d, appv2_dev *a, uint8_t seq, uint8_t type, const uint8_t *data, uint8_t len)
{
    uint8_t r[256];
    uint8_t n = 0;

    if (type > 2 && type != 4 && !(type == 3 && a->started) && !a->unlocked)
    {
        appv2_error(d, seq, type, APP_ERR_PARAM);
        return;
    }
    switch (type)
    {
    case 0x00:  /* Ping */
        break;
    case 0x01:  /* LinkStart */
        a->started = 1;
        a->unlocked = 0;
        break;
    case 0x02:  /* SeedRequest */
        if (!a->started)
        {
            appv2_error(d, seq, type, APP_ERR_PARAM);
            return;
        }
        for (n = 0; n < 3; n++)
            a->seed[n] = r[n] = (uint8_t)((stub_now_ms() >> (n * 3)) * 37 + a->seed[n] * 11 + 1);
        break;
    case 0x03:  /* KeyReply */
        if (a->badkey || len != 3 || data[0] != (uint8_t)(a->seed[0] * a->seed[2] + a->seed[1]) ||
            data[1] != (uint8_t)((a->seed[0] >> 2) | (a->seed[1] << 6)) || data[2] != (uint8_t)(0xA5 ^ a->seed[2]))
        {
            appv2_error(d, seq, type, APP_ERR_PARAM);
            return;
        }
        a->unlocked = 1;
        break;
    case 0x04:  /* ResetAPP: restarts without a reply */
        a->started = a->unlocked = 0;
        a->ptr = 0;
        return;
    case 0x10:  /* SetConfigOffset */
        if (len != 2 || (data[0] | (data[1] << 8)) > APP_CONFIG_SIZE)
        {
            appv2_error(d, seq, type, APP_ERR_PARAM);
            return;
        }
        a->ptr = (uint16_t)(data[0] | (data[1] << 8));
        break;
    case 0x11:  /* ReadConfig */
        if (len != 1 || data[0] == 0 || a->ptr + data[0] > APP_CONFIG_SIZE)
        {
            appv2_error(d, seq, type, APP_ERR_PARAM);
            return;
        }
        n = data[0];
        memcpy(r, a->config + a->ptr, n);
        a->ptr += n;
        break;
    case 0x12:  /* WriteConfig */
        if (a->ptr + len > APP_CONFIG_SIZE)
        {
            appv2_error(d, seq, type, APP_ERR_PARAM);
            return;
        }
        memcpy(a->config + a->ptr, data, len);
        a->ptr += len;
        break;
    case 0x24:  /* GetAPPStatus: DAC and the two tracks */
        put16(r, a->dac); put16(r + 2, a->dac); put16(r + 4, a->dac / 2);
        n = 6;
        break;
    case 0x25:  /* DACOutputControl */
        if (len != 2)
        {
            appv2_error(d, seq, type, APP_ERR_PARAM);
            return;
        }
        a->dac = (uint16_t)(data[0] | (data[1] << 8));
        if (a->dac > 1023)
            a->dac = 1023;
        put16(r, a->dac); put16(r + 2, a->dac); put16(r + 4, a->dac / 2); put16(r + 6, 1023);
        n = 8;
        break;
    case 0x26:  /* ConfigParameters */
        memcpy(r, a->config, 34);
        n = 34;
        break;
    default:
        appv2_error(d, seq, type, APP_ERR_TYPE);
        return;
    }
    appv2_send(d, seq, type, r, n);
}

static void appv2_write(stub_dev *d, const uint8_t *buf, uint32_t n)
{
    appv2_dev *a = d->state;
    uint32_t i;

    if (a->silent || d->baud != 125000)
        return;
    for (i = 0; i < n; i++)
    {
        uint8_t b = buf[i];
        unsigned sum = 0, k;

        if ((a->have == 0 && (b & 0xF0) != 0xA0) || (a->have == 1 && b != 0xC9))
        {
            a->have = 0;
            if ((b & 0xF0) == 0xA0)
                a->frame[a->have++] = b;
            continue;
        }
        a->frame[a->have++] = b;
        if (a->have < 4 || a->have < 5u + a->frame[2])
            continue;
        a->have = 0;
        for (k = 0; k < 5u + a->frame[2]; k++)
            sum += a->frame[k];
        if ((sum & 0xFF) != 0)
            appv2_error(d, a->frame[0], a->frame[3], APP_ERR_PACKET);
        else
            appv2_message(d, a, a->frame[0], a->frame[3], a->frame + 4, a->frame[2]);
    }
}

const stub_model appv2_model = { "appv2", 5, "APPV2", appv2_init, appv2_write, NULL, NULL };
const stub_model appv2_silent_model = { "appv2-silent", 5, "APPV2", appv2_init, appv2_write, NULL, NULL };
const stub_model appv2_badkey_model = { "appv2-badkey", 5, "APPV2", appv2_init, appv2_write, NULL, NULL };
