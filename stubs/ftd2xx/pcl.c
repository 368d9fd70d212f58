/*
 * Stand-in for the PCL protocol side of the maker's programmers (PP4 / PCLink devices), the
 * protocol core that the models pclink.c and pp4.c share. Frames both ways are
 * D2 B4 | cmd u16 | seq u8 | len u16 | data | cks u16 (all LE), cks = -(sum of all bytes before it);
 * replies carry cmd | 0x8000 (| 0x4000 with a u16 error code) and echo the host's seq. The device
 * answers from the memory it keeps: identity, segments, parameters, status and layout.
 */
#include <stdlib.h>
#include <string.h>
#include "pcl.h"

#define PCL_CMD_ACK        0x0000
#define PCL_CMD_DIAG       0x0001
#define PCL_CMD_STATUS     0x0002
#define PCL_CMD_ID         0x0003
#define PCL_CMD_INIT       0x0004
#define PCL_CMD_KEY        0x0005
#define PCL_CMD_ERASE      0x0009
#define PCL_CMD_PROGRAM    0x000A
#define PCL_CMD_READ       0x000B
#define PCL_CMD_SEED       0x000D
#define PCL_CMD_SETID      0x000F
#define PCL_CMD_SPEED      0x0011
#define PCL_CMD_SHUTDOWN   0x0013
#define PCL_CMD_START      0x0017
#define PCL_CMD_STOP       0x001B
#define PCL_CMD_BOOT       0x002A
#define PCL_CMD_SETPARAM   0x003B
#define PCL_CMD_GETPARAM   0x003C
#define PCL_CMD_LAYOUT     0x0047

/* Speeds of the host's table, bit n of the speed mask = entry n (0 = unused) */
static const uint32_t pcl_speeds[] = { 14400, 15620, 19200, 28800, 31250, 38400, 41667, 57600, 62500, 100000,
                                       115200, 125000, 0, 230400, 250000, 384000, 460800, 500000, 750000,
                                       768000, 921600, 1000000, 1100000, 1500000 };

static uint32_t get32(const uint8_t *b) { return b[0] | (b[1] << 8) | (b[2] << 16) | ((uint32_t)b[3] << 24); }
static void put32(uint8_t *b, uint32_t v) { b[0] = v; b[1] = v >> 8; b[2] = v >> 16; b[3] = v >> 24; }

pcl_dev *pcl_new(void)
{
    pcl_dev *p = calloc(1, sizeof(pcl_dev));
    p->version = 1;
    p->baud = 9600;
    return p;
}

int pcl_add_segment(pcl_dev *p, uint8_t type, uint32_t start, uint32_t size)
{
    pcl_segment *s = &p->seg[p->nseg];
    s->id = (uint8_t)p->nseg;
    s->type = type;
    s->start = start;
    s->size = size;
    if (type != 0)
    {
        s->mem = malloc(size);
        memset(s->mem, 0xFF, size);
    }
    return p->nseg++;
}

void pcl_set_param(pcl_dev *p, uint16_t id, const void *value, uint16_t len)
{
    int i;
    for (i = 0; i < p->nparam && p->param[i].id != id; i++)
        ;
    if (i == p->nparam)
    {
        if (p->nparam == PCL_MAX_PARAMS)
            return;
        p->nparam++;
    }
    if (len > sizeof(p->param[i].value))
        len = sizeof(p->param[i].value);
    p->param[i].id = id;
    p->param[i].len = len;
    memcpy(p->param[i].value, value, len);
}

static void pcl_send(stub_dev *d, uint16_t cmd, uint8_t seq, const uint8_t *data, uint32_t len)
{
    uint8_t *f = malloc(len + 9);
    uint32_t sum = 0, i;

    f[0] = 0xD2; f[1] = 0xB4;
    f[2] = cmd & 0xFF; f[3] = cmd >> 8;
    f[4] = seq;
    f[5] = len & 0xFF; f[6] = (len >> 8) & 0xFF;
    if (len)
        memcpy(f + 7, data, len);
    for (i = 0; i < len + 7; i++)
        sum += f[i];
    sum = (0x10000 - (sum & 0xFFFF)) & 0xFFFF;
    f[len + 7] = sum & 0xFF;
    f[len + 8] = sum >> 8;
    stub_reply(d, f, len + 9);
    free(f);
}

static void pcl_error(stub_dev *d, uint16_t cmd, uint8_t seq, uint16_t code)
{
    uint8_t e[2] = { code & 0xFF, code >> 8 };
    pcl_send(d, (cmd & 0x3FFF) | 0xC000, seq, e, 2);
}

static uint32_t pcl_key(uint32_t seed)
{
    uint32_t k = seed + 1267645u;
    k = (k >> 2) | (k << 6);
    return k * 1299709u;
}

static size_t pcl_putstr(uint8_t *b, const char *s)
{
    size_t n = strlen(s) + 1;
    memcpy(b, s, n);
    return n;
}

static pcl_segment *pcl_seg(pcl_dev *p, uint8_t seg, uint32_t ofs, uint32_t n)
{
    if (seg >= p->nseg || p->seg[seg].mem == NULL || ofs > p->seg[seg].size || n > p->seg[seg].size - ofs)
        return NULL;
    return &p->seg[seg];
}

static void pcl_command(stub_dev *d, pcl_dev *p, uint16_t cmd, uint8_t seq, const uint8_t *data, uint32_t len)
{
    static uint8_t r[8192];
    size_t n = 0;
    int i;
    pcl_segment *s;

    if (cmd != PCL_CMD_START && cmd != PCL_CMD_BOOT && !p->started)
    {
        pcl_error(d, cmd, seq, PCL_ERR_LOCKED);
        return;
    }
    if (!p->unlocked && cmd != PCL_CMD_START && cmd != PCL_CMD_BOOT && cmd != PCL_CMD_ACK && cmd != PCL_CMD_SEED &&
        cmd != PCL_CMD_KEY && cmd != PCL_CMD_STOP)
    {
        pcl_error(d, cmd, seq, PCL_ERR_LOCKED);
        return;
    }

    switch (cmd)
    {
    case PCL_CMD_BOOT:
        p->bootloader = 1;
        break;
    case PCL_CMD_START:
        p->started = 1;
        p->unlocked = 0;
        r[n++] = 0x02;
        break;
    case PCL_CMD_ACK:
    case PCL_CMD_SHUTDOWN:
        break;
    case PCL_CMD_STOP:
        p->started = 0;
        p->unlocked = 0;
        break;
    case PCL_CMD_SEED:
        p->seed = (uint32_t)(stub_now_ms() * 2654435761u) ^ (p->seed * 69069u + 1);
        r[n++] = 0;
        put32(r + n, p->seed);
        n += 4;
        break;
    case PCL_CMD_KEY:
        if (len != 4 || get32(data) != pcl_key(p->seed))
        {
            pcl_error(d, cmd, seq, PCL_ERR_KEY);
            return;
        }
        p->unlocked = 1;
        break;
    case PCL_CMD_ID:
        r[n++] = p->version;
        r[n++] = p->initialized;
        n += pcl_putstr(r + n, p->part);
        n += pcl_putstr(r + n, p->serial);
        n += pcl_putstr(r + n, p->hwver);
        n += pcl_putstr(r + n, p->swver);
        put32(r + n, p->speed_mask);
        n += 4;
        r[n++] = (uint8_t)p->nseg;
        for (i = 0; i < p->nseg; i++)
        {
            r[n++] = p->seg[i].id;
            r[n++] = p->seg[i].type;
            put32(r + n, p->seg[i].start);
            put32(r + n + 4, p->seg[i].size);
            n += 8;
        }
        break;
    case PCL_CMD_SPEED:
        for (i = 0; i < (int)(sizeof(pcl_speeds) / sizeof(pcl_speeds[0])); i++)
            if (len == 4 && pcl_speeds[i] != 0 && pcl_speeds[i] == get32(data) && (p->speed_mask & (1u << i)))
                break;
        if (i == (int)(sizeof(pcl_speeds) / sizeof(pcl_speeds[0])))
        {
            pcl_error(d, cmd, seq, PCL_ERR_PARAM);
            return;
        }
        pcl_send(d, cmd | 0x8000, seq, r, 0);
        p->baud = get32(data);     /* the device switches once its reply is out */
        return;
    case PCL_CMD_GETPARAM:
        for (i = 0; len >= 2 && i < p->nparam && p->param[i].id != (data[0] | (data[1] << 8)); i++)
            ;
        if (len < 2 || i == p->nparam)
        {
            pcl_error(d, cmd, seq, PCL_ERR_PARAM);
            return;
        }
        r[n++] = data[0];
        r[n++] = data[1];
        memcpy(r + n, p->param[i].value, p->param[i].len);
        n += p->param[i].len;
        break;
    case PCL_CMD_SETPARAM:
        if (len < 3)
        {
            pcl_error(d, cmd, seq, PCL_ERR_PARAM);
            return;
        }
        pcl_set_param(p, data[0] | (data[1] << 8), data + 2, (uint16_t)(len - 2));
        break;
    case PCL_CMD_READ:
        if (len != 7 || (s = pcl_seg(p, data[0], get32(data + 1), data[5] | (data[6] << 8))) == NULL)
        {
            pcl_error(d, cmd, seq, PCL_ERR_PARAM);
            return;
        }
        n = data[5] | (data[6] << 8);
        memcpy(r, s->mem + get32(data + 1), n);
        break;
    case PCL_CMD_PROGRAM:
        if (len < 5 || (s = pcl_seg(p, data[0], get32(data + 1), len - 5)) == NULL)
        {
            pcl_error(d, cmd, seq, PCL_ERR_PARAM);
            return;
        }
        memcpy(s->mem + get32(data + 1), data + 5, len - 5);
        break;
    case PCL_CMD_ERASE:
        if (len != 9 || (s = pcl_seg(p, data[0], get32(data + 1), get32(data + 5))) == NULL)
        {
            pcl_error(d, cmd, seq, PCL_ERR_PARAM);
            return;
        }
        memset(s->mem + get32(data + 1), 0xFF, get32(data + 5));
        break;
    case PCL_CMD_SETID:
    {
        const char *part = (const char *)data, *serial;
        size_t pl = strnlen(part, len);
        if (pl == 0 || pl + 1 >= len || pl >= sizeof(p->part) || strnlen(serial = part + pl + 1, len - pl - 1) >= sizeof(p->serial))
        {
            pcl_error(d, cmd, seq, PCL_ERR_PARAM);
            return;
        }
        strcpy(p->part, part);
        strcpy(p->serial, serial);
        break;
    }
    case PCL_CMD_INIT:
        p->initialized = 1;
        break;
    case PCL_CMD_DIAG:
        /* self-test: every memory segment must hold what is written to it */
        for (i = 0; i < p->nseg; i++)
            if (p->seg[i].mem != NULL)
            {
                uint8_t keep = p->seg[i].mem[0];
                p->seg[i].mem[0] = 0x55;
                if (p->seg[i].mem[0] != 0x55)
                {
                    pcl_error(d, cmd, seq, 400 + 6);
                    return;
                }
                p->seg[i].mem[0] = keep;
            }
        break;
    case PCL_CMD_STATUS:
    {
        /* ver, use type, use count, flags u16, VIN\0, cals {CalID[15], status, seg, addr, size}, errors */
        size_t ncal;
        r[n++] = p->version;
        r[n++] = p->use_type;
        r[n++] = p->use_count;
        r[n++] = p->status_flags & 0xFF;
        r[n++] = p->status_flags >> 8;
        n += pcl_putstr(r + n, p->vin);
        ncal = n++;
        r[ncal] = 0;
        for (i = 0; i < p->nsub; i++)
        {
            /* a stored calibration begins with its printable ID */
            pcl_segment *cs = pcl_seg(p, p->sub[i].seg, p->sub[i].start, p->sub[i].size);
            if (cs == NULL || p->sub[i].size < 15 || cs->mem[p->sub[i].start] < 0x20 || cs->mem[p->sub[i].start] > 0x7E)
                continue;
            memcpy(r + n, cs->mem + p->sub[i].start, 14);
            r[n + 14] = 0;
            r[n + 15] = 1;  /* Stored */
            r[n + 16] = p->sub[i].seg;
            put32(r + n + 17, p->sub[i].start);
            put32(r + n + 21, p->sub[i].size);
            n += 25;
            r[ncal]++;
        }
        r[n++] = 0;     /* no errors logged */
        break;
    }
    case PCL_CMD_LAYOUT:
        put32(r + n, (uint32_t)p->nsub);
        n += 4;
        for (i = 0; i < p->nsub; i++)
        {
            r[n++] = p->sub[i].seg;
            put32(r + n, p->sub[i].id);
            put32(r + n + 4, p->sub[i].start);
            put32(r + n + 8, p->sub[i].size);
            n += 12;
        }
        break;
    default:
        pcl_error(d, cmd, seq, PCL_ERR_COMMAND);
        return;
    }
    pcl_send(d, cmd | 0x8000, seq, r, (uint32_t)n);
}

void pcl_write(stub_dev *d, const uint8_t *buf, uint32_t n)
{
    pcl_dev *p = d->state;
    uint32_t i;

    if (d->baud != p->baud)
        return;     /* bytes at another speed arrive garbled */

    for (i = 0; i < n; i++)
    {
        uint8_t b = buf[i];
        size_t len, total, k;
        uint32_t sum = 0;

        if ((p->have == 0 && b != 0xD2) || (p->have == 1 && b != 0xB4))
        {
            p->have = (b == 0xD2);
            if (p->have)
                p->frame[0] = b;
            continue;
        }
        p->frame[p->have++] = b;
        if (p->have < 7)
            continue;
        len = p->frame[5] | (p->frame[6] << 8);
        total = len + 9;
        if (total > sizeof(p->frame))
        {
            p->have = 0;
            continue;
        }
        if (p->have < total)
            continue;
        p->have = 0;
        for (k = 0; k < total - 2; k++)
            sum += p->frame[k];
        if (((sum + p->frame[total - 2] + (p->frame[total - 1] << 8)) & 0xFFFF) != 0)
            pcl_error(d, p->frame[2] | (p->frame[3] << 8), p->frame[4], PCL_ERR_CHECKSUM);
        else
            pcl_command(d, p, p->frame[2] | (p->frame[3] << 8), p->frame[4], p->frame + 7, (uint32_t)len);
    }
}

void pcl_lines(stub_dev *d, int rts, int dtr)
{
    pcl_dev *p = d->state;
    (void)rts;
    if (dtr)
    {
        /* DTR pulse: the device restarts at 9600, link closed */
        p->started = p->unlocked = p->bootloader = 0;
        p->have = 0;
        p->baud = 9600;
    }
}
