/*
 * Stand-in for an NXP LPC microcontroller board (IxnoRix.LPCLink) on an FTDI FT232R: the chip's ISP
 * bootloader and the maker's RAM loader that LPCLink uploads into it.
 * Lines: on the LPC21xx/23xx boards DTR drives reset and RTS the ISP pin, so releasing reset with RTS set
 * enters ISP; on the LPC54608 board releasing RTS does. ISP speaks text at the speed of its '?' sync
 * byte, echoing what it receives: Synchronized, crystal, U, J (chip ID), P, E, W (uuencoded lines with
 * a sum after each 20, or raw bytes on the LPC54608), C, M, G. G starts the uploaded loader, which takes
 * AA 55 | size u16 | addr u32 | data | sum u16 packets at 375000 baud (ping, hardware version, erase,
 * flash data) and answers 55 AA | sum it counted u16 | status | 0x100 + status u16.
 * Models: "lpc2129", "lpc2366", "lpc2368", "lpc54608".
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "model.h"

enum { LPC_APP, LPC_AUTOBAUD, LPC_SYNC, LPC_CLOCK, LPC_CMD, LPC_WDATA, LPC_LOADER };

static const uint32_t lpc_map2129[] = { 0, 8192, 16384, 24576, 32768, 40960, 49152, 57344, 65536, 131072, 196608, 204800,
                                        212992, 221184, 229376, 237568, 245760, 253952 };
static const uint32_t lpc_map2366[] = { 0, 4096, 8192, 12288, 16384, 20480, 24576, 28672, 32768, 65536, 98304, 131072,
                                        163840, 196608, 229376, 262144 };
static const uint32_t lpc_map2368[] = { 0, 4096, 8192, 12288, 16384, 20480, 24576, 28672, 32768, 65536, 98304, 131072,
                                        163840, 196608, 229376, 262144, 294912, 327680, 360448, 393216, 425984, 458752,
                                        491520, 495616, 499712, 503808, 507904, 512000, 516096 };
static const uint32_t lpc_map54608[] = { 0, 32768, 65536, 98304, 131072, 163840, 196608, 229376, 262144, 294912, 327680,
                                         360448, 393216, 425984, 458752, 491520, 524288 };

typedef struct
{
    uint32_t id, ram_base, ram_size;
    const uint32_t *map;       /* sector starts, then the end of the last sector */
    int sectors, binary_w, rts_reset;
    uint8_t hwver;
    uint8_t *flash, *ram;
    int mode, unlocked, prep_lo, prep_hi, prev_rts, prev_dtr;
    uint32_t isp_baud;
    char line[256];
    size_t len;
    uint32_t w_addr, w_count, w_pos, w_round_start, w_sum;
    int w_lines;
    uint8_t pkt[4200];
    size_t have;
} lpc_dev;

static void lpc_init(stub_dev *d)
{
    lpc_dev *l = calloc(1, sizeof *l);
    const char *n = d->model->name;

    if (strcmp(n, "lpc2129") == 0) { l->id = 0x0201FF13; l->map = lpc_map2129; l->sectors = 17; l->hwver = 1; }
    else if (strcmp(n, "lpc2366") == 0) { l->id = 0x0603FB23; l->map = lpc_map2366; l->sectors = 15; l->hwver = 2; }
    else if (strcmp(n, "lpc2368") == 0) { l->id = 0x0600F925; l->map = lpc_map2368; l->sectors = 28; l->hwver = 3; }
    else { l->id = 0xFFF54608; l->map = lpc_map54608; l->sectors = 16; l->hwver = 4; l->binary_w = 1; l->rts_reset = 1; }
    l->ram_base = l->binary_w ? 0x20000000 : 0x40000000;
    l->ram_size = 0x10000;
    l->flash = malloc(l->map[l->sectors]);
    memset(l->flash, 0xFF, l->map[l->sectors]);
    l->ram = calloc(1, l->ram_size);
    l->prep_lo = l->prep_hi = -1;
    d->state = l;
}

static void lpc_say(stub_dev *d, const char *s)
{
    stub_reply(d, (const uint8_t *)s, strlen(s));
}

static void lpc_code(stub_dev *d, int code)
{
    char s[16];
    snprintf(s, sizeof s, "%d\r\n", code);
    lpc_say(d, s);
}

/* flash offset or RAM address → memory, or NULL when [addr, addr + n) is not all in one of them */
static uint8_t *lpc_mem(lpc_dev *l, uint32_t addr, uint32_t n)
{
    if (addr <= l->map[l->sectors] && n <= l->map[l->sectors] - addr)
        return l->flash + addr;
    if (addr >= l->ram_base && addr - l->ram_base <= l->ram_size && n <= l->ram_size - (addr - l->ram_base))
        return l->ram + (addr - l->ram_base);
    return NULL;
}

static void lpc_command(stub_dev *d, lpc_dev *l, const char *s)
{
    uint32_t a = 0, b = 0, c = 0;
    int k, args = sscanf(s + 1, "%u %u %u", &a, &b, &c);
    uint8_t *p, *q;

    switch (s[0])
    {
    case 'U':
        l->unlocked = args == 1 && a == 23130;
        lpc_code(d, l->unlocked ? 0 : 16);
        break;
    case 'J':
    {
        char id[32];
        snprintf(id, sizeof id, "0\r\n%u\r\n", l->id);
        lpc_say(d, id);
        break;
    }
    case 'P':
        if (args != 2 || a > b || b >= (uint32_t)l->sectors)
            lpc_code(d, 7);
        else
        {
            l->prep_lo = (int)a;
            l->prep_hi = (int)b;
            lpc_code(d, 0);
        }
        break;
    case 'E':
        if (!l->unlocked)
            lpc_code(d, 15);
        else if (args != 2 || a > b || b >= (uint32_t)l->sectors)
            lpc_code(d, 7);
        else if ((int)a < l->prep_lo || (int)b > l->prep_hi)
            lpc_code(d, 9);
        else
        {
            memset(l->flash + l->map[a], 0xFF, l->map[b + 1] - l->map[a]);
            l->prep_lo = l->prep_hi = -1;
            lpc_code(d, 0);
        }
        break;
    case 'W':
        if (args != 2 || a < l->ram_base || lpc_mem(l, a, b) == NULL || b == 0)
            lpc_code(d, 14);
        else
        {
            l->w_addr = a;
            l->w_count = b;
            l->w_pos = l->w_round_start = l->w_sum = 0;
            l->w_lines = 0;
            l->mode = LPC_WDATA;
            lpc_code(d, 0);
        }
        break;
    case 'C':
        if (!l->unlocked)
            lpc_code(d, 15);
        else if (args != 3 || (p = lpc_mem(l, a, c)) == NULL || a + c > l->map[l->sectors] || (q = lpc_mem(l, b, c)) == NULL || b < l->ram_base)
            lpc_code(d, 14);
        else
        {
            for (k = 0; k < l->sectors && l->map[k + 1] <= a; k++)
                ;
            if (k < l->prep_lo || k > l->prep_hi)
                lpc_code(d, 9);
            else
            {
                uint32_t i;
                for (i = 0; i < c; i++)
                    p[i] &= q[i];
                l->prep_lo = l->prep_hi = -1;
                lpc_code(d, 0);
            }
        }
        break;
    case 'M':
        if (args != 3 || (p = lpc_mem(l, a, c)) == NULL || (q = lpc_mem(l, b, c)) == NULL)
            lpc_code(d, 14);
        else
        {
            uint32_t i;
            for (i = 0; i < c && p[i] == q[i]; i++)
                ;
            if (i == c)
                lpc_code(d, 0);
            else
            {
                char s2[32];
                snprintf(s2, sizeof s2, "10\r\n%u\r\n", a + i);
                lpc_say(d, s2);
            }
        }
        break;
    case 'G':
        if (!l->unlocked)
            lpc_code(d, 15);
        else if (args < 1 || a < l->ram_base || lpc_mem(l, a, 4) == NULL)
            lpc_code(d, 14);
        else
        {
            lpc_code(d, 0);
            l->mode = LPC_LOADER;   /* the uploaded loader runs from here */
            l->have = 0;
        }
        break;
    default:
        lpc_code(d, 1);
        break;
    }
}

/* one uuencoded data line, or the sum that closes a round of 20 lines */
static void lpc_wline(stub_dev *d, lpc_dev *l, const char *s)
{
    if (l->w_lines == 20 || l->w_pos == l->w_count)
    {
        if ((uint32_t)strtoul(s, NULL, 10) == l->w_sum)
        {
            lpc_say(d, "OK\r\n");
            l->w_round_start = l->w_pos;
            if (l->w_pos == l->w_count)
                l->mode = LPC_CMD;
        }
        else
        {
            lpc_say(d, "RESEND\r\n");
            l->w_pos = l->w_round_start;
        }
        l->w_lines = 0;
        l->w_sum = 0;
        return;
    }
    else
    {
        uint32_t n = (uint32_t)((s[0] - 0x20) & 0x3F), i;
        const char *c = s + 1;
        uint8_t *ram = lpc_mem(l, l->w_addr + l->w_pos, n);

        if (ram == NULL || l->w_pos + n > l->w_count)
            return;
        for (i = 0; i < n; i += 3, c += 4)
        {
            uint8_t v[4], b[3];
            int k;
            for (k = 0; k < 4; k++)
                v[k] = (uint8_t)((c[k] - 0x20) & 0x3F);
            b[0] = (uint8_t)(v[0] << 2 | v[1] >> 4);
            b[1] = (uint8_t)(v[1] << 4 | v[2] >> 2);
            b[2] = (uint8_t)(v[2] << 6 | v[3]);
            for (k = 0; k < 3 && i + k < n; k++)
            {
                ram[i + k] = b[k];
                l->w_sum += b[k];
            }
        }
        l->w_pos += n;
        l->w_lines++;
    }
}

static void lpc_packet(stub_dev *d, lpc_dev *l)
{
    uint32_t size = l->pkt[2] | (l->pkt[3] << 8), i;
    uint32_t addr = l->pkt[4] | (l->pkt[5] << 8) | (l->pkt[6] << 16) | ((uint32_t)l->pkt[7] << 24);
    uint16_t sum = 0, sent = (uint16_t)(l->pkt[8 + size] | (l->pkt[9 + size] << 8));
    uint8_t r[7], status = 0;

    for (i = 0; i < 8 + size; i++)
        sum += l->pkt[i];
    if (sum != sent)
        status = 1;
    else if (addr == 0xF0F0F0F0)
        status = 0;
    else if (addr == 0xFAFAFAFA)
        status = l->hwver;
    else if (addr == 0xFFFFFFFF)
        memset(l->flash, 0xFF, l->map[l->sectors]);
    else if (addr > l->map[l->sectors] || size > l->map[l->sectors] - addr)
        status = 1;
    else
        for (i = 0; i < size; i++)
            l->flash[addr + i] &= l->pkt[8 + i];
    r[0] = 0x55; r[1] = 0xAA;
    r[2] = sum & 0xFF; r[3] = sum >> 8;
    r[4] = status;
    r[5] = (0x100 + status) & 0xFF; r[6] = (0x100 + status) >> 8;
    stub_reply(d, r, 7);
}

static void lpc_write(stub_dev *d, const uint8_t *buf, uint32_t n)
{
    lpc_dev *l = d->state;
    uint32_t i;

    for (i = 0; i < n; i++)
    {
        uint8_t b = buf[i];

        if (l->mode == LPC_APP)
            return;
        if (l->mode == LPC_LOADER)
        {
            if (d->baud != 375000)
                return;
            if ((l->have == 0 && b != 0xAA) || (l->have == 1 && b != 0x55))
            {
                l->have = 0;
                continue;
            }
            l->pkt[l->have++] = b;
            if (l->have >= 4 && (size_t)(l->pkt[2] | (l->pkt[3] << 8)) + 10 > sizeof l->pkt)
                l->have = 0;
            else if (l->have >= 10 && l->have == (size_t)(l->pkt[2] | (l->pkt[3] << 8)) + 10)
            {
                lpc_packet(d, l);
                l->have = 0;
            }
            continue;
        }
        if (l->mode == LPC_AUTOBAUD)
        {
            if (b == '?')
            {
                l->isp_baud = d->baud;
                l->mode = LPC_SYNC;
                l->len = 0;
                lpc_say(d, "Synchronized\r\n");
            }
            continue;
        }
        if (d->baud != l->isp_baud)
            return;
        stub_reply(d, &b, 1);       /* echo */
        if (l->mode == LPC_WDATA && l->binary_w)
        {
            l->ram[l->w_addr - l->ram_base + l->w_pos++] = b;
            if (l->w_pos == l->w_count)
                l->mode = LPC_CMD;
            continue;
        }
        if (l->len < sizeof l->line - 1)
            l->line[l->len++] = (char)b;
        if (b != '\n')
            continue;
        l->line[l->len] = 0;
        l->len = 0;
        if (l->mode == LPC_SYNC)
        {
            if (strcmp(l->line, "Synchronized\r\n") == 0)
            {
                lpc_say(d, "OK\r\n");
                l->mode = LPC_CLOCK;
            }
            else
                l->mode = LPC_AUTOBAUD;
        }
        else if (l->mode == LPC_CLOCK)
        {
            lpc_say(d, "OK\r\n");
            l->mode = LPC_CMD;
        }
        else if (l->mode == LPC_WDATA)
            lpc_wline(d, l, l->line);
        else
            lpc_command(d, l, l->line);
    }
}

/* reset released (DTR, or RTS on the LPC54608 board): ISP when the ISP pin is held, else the application */
static void lpc_lines(stub_dev *d, int rts, int dtr)
{
    lpc_dev *l = d->state;
    int reset = l->rts_reset ? rts : dtr, was = l->rts_reset ? l->prev_rts : l->prev_dtr;

    l->prev_rts = rts;
    l->prev_dtr = dtr;
    if (reset == was)
        return;
    l->mode = reset ? LPC_APP : (l->rts_reset || rts) ? LPC_AUTOBAUD : LPC_APP;
    l->unlocked = 0;
    l->isp_baud = 0;
    l->prep_lo = l->prep_hi = -1;
    l->len = l->have = 0;
}

const stub_model lpc2129_model = { "lpc2129", 5, "LPC2129", lpc_init, lpc_write, lpc_lines, NULL };
const stub_model lpc2366_model = { "lpc2366", 5, "LPC2366", lpc_init, lpc_write, lpc_lines, NULL };
const stub_model lpc2368_model = { "lpc2368", 5, "LPC2368", lpc_init, lpc_write, lpc_lines, NULL };
const stub_model lpc54608_model = { "lpc54608", 5, "LPC54608", lpc_init, lpc_write, lpc_lines, NULL };
