/*
 * Stand-in for a PCLink device (IxnoRix.PCLink, PCL protocol) on an FTDI FT232R: the protocol core of
 * pcl.c with a PCLink's identity, memory segments, parameters and memory layout. It offers the speeds
 * 57600 ... 921600 that its FT232R port takes; the link picks the last one offered.
 */
#include <stdio.h>
#include <string.h>
#include "pcl.h"

static void pclink_init(stub_dev *d)
{
    pcl_dev *p = pcl_new();
    uint32_t flags = 0, sequence = 0x5A3C0F11;
    int flash;

    strcpy(p->part, "PCL-2368");
    snprintf(p->serial, sizeof p->serial, "%s", d->serial);
    strcpy(p->hwver, "P41");
    strcpy(p->swver, "3.2.1");
    p->speed_mask = (1u << 7) | (1u << 10) | (1u << 13) | (1u << 16) | (1u << 20);
    pcl_add_segment(p, 0, 0, 270);                       /* packet buffer: 256-byte transfers */
    pcl_add_segment(p, 1, 0, 4096);                      /* EEPROM */
    flash = pcl_add_segment(p, 2, 0, 0x40000);           /* external flash */
    pcl_add_segment(p, 4, 0x40000000, 0x8000);           /* RAM */
    pcl_set_param(p, 0x011A, &flags, 4);                 /* device flags */
    pcl_set_param(p, 0x0111, &sequence, 4);              /* custom sequence (encryption keys) */
    p->sub[p->nsub++] = (pcl_subseg){ (uint8_t)flash, 0x0100, 0x00000, 0x10000 };   /* PCM stock */
    p->sub[p->nsub++] = (pcl_subseg){ (uint8_t)flash, 0x0200, 0x10000, 0x10000 };   /* PCM tune 1 */
    strcpy(p->vin, "1PCLSTUB000000001");
    d->state = p;
}

const stub_model pclink_model = { "pclink", 5, "PCLink", pclink_init, pcl_write, pcl_lines, NULL };
