/*
 * Stand-in for the PP4 programmer on an FTDI FT232R (model "pp4" of the stand-in FTDI driver ftd2xx.c), as
 * 003's Pp4FtdiComm talks to it: the PCL protocol core of pcl.c (9600 baud after a DTR reset) with a PP4's
 * identity, memory segments, parameters (firmware, product, platform, core and data-file versions, device
 * flags), the status it keeps (VIN, uses, one stored calibration), its memory map and its session-record
 * memory (segment 3), which holds the record of one session.
 */
#include <stdio.h>
#include <string.h>
#include "pcl.h"

static void pp4_init(stub_dev *d)
{
    pcl_dev *p = pcl_new();
    uint32_t firmware = 0x00020105, product = 4, platform = 2, core = 0x00010003, datafile = 7, flags = 0;
    int flash, log;

    strcpy(p->part, "PP4-1000");
    snprintf(p->serial, sizeof p->serial, "%s", d->serial);
    strcpy(p->hwver, "PP4 REV C");
    strcpy(p->swver, "2.1.5");
    p->speed_mask = (1u << 7) | (1u << 10);              /* 57600, 115200 */
    p->use_type = 1;
    p->use_count = 25;
    pcl_add_segment(p, 0, 0, 142);                       /* packet buffer: 128-byte memory reads */
    pcl_add_segment(p, 1, 0, 2048);                      /* EEPROM */
    flash = pcl_add_segment(p, 2, 0, 0x20000);           /* calibration flash */
    log = pcl_add_segment(p, 3, 0, 0x800);               /* session records */
    pcl_add_segment(p, 6, 0, 0x1000);                    /* worm code */
    pcl_set_param(p, 0x0111, &firmware, 4);
    pcl_set_param(p, 0x0129, &product, 4);
    pcl_set_param(p, 0x012A, &platform, 4);
    pcl_set_param(p, 0x0115, &core, 4);
    pcl_set_param(p, 0x0114, &datafile, 4);
    pcl_set_param(p, 0x011A, &flags, 4);
    p->sub[p->nsub++] = (pcl_subseg){ (uint8_t)flash, 0x0100, 0x00000, 0x10000 };  /* stock calibration */
    p->sub[p->nsub++] = (pcl_subseg){ (uint8_t)flash, 0x0200, 0x10000, 0x10000 };  /* tune */
    p->sub[p->nsub++] = (pcl_subseg){ (uint8_t)log, 0x0300, 0x00000, 0x800 };      /* session records */
    memcpy(p->seg[flash].mem, "12587341AB    ", 14);     /* the stock calibration the PP4 has saved */
    memcpy(p->seg[log].mem, "\x03" "1PP4STUB000000001", 18);   /* a session: record version, VIN */
    strcpy(p->vin, "1PP4STUB000000001");
    d->state = p;
}

const stub_model pp4_model = { "pp4", 5, "PP4", pp4_init, pcl_write, pcl_lines, NULL };
