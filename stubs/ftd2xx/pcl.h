/*
 * Stand-in for the PCL protocol side of the maker's programmers (PP4 / PCLink devices): the
 * shared protocol core in pcl.c. A model file (pclink.c, pp4.c) keeps a pcl_dev as its state,
 * fills in its identity, segments and parameters, and hands it the host's bytes.
 */
#ifndef STUB_FTD2XX_PCL_H
#define STUB_FTD2XX_PCL_H

#include "model.h"

#define PCL_MAX_SEGMENTS 8
#define PCL_MAX_PARAMS   16
#define PCL_MAX_SUBSEGS  8

typedef struct pcl_segment
{
    uint8_t id, type;          /* type: 0 packet buffer, 1 EEPROM, 2 external flash, 6 worm code ... */
    uint32_t start, size;
    uint8_t *mem;              /* size bytes (NULL for the packet buffer) */
} pcl_segment;

typedef struct pcl_param
{
    uint16_t id;
    uint16_t len;
    uint8_t value[32];
} pcl_param;

typedef struct pcl_subseg
{
    uint8_t seg;
    uint32_t id, start, size;
} pcl_subseg;

typedef struct pcl_dev
{
    /* identity and memory the device keeps */
    uint8_t version, initialized;
    char part[32], serial[32], hwver[16], swver[16];
    uint32_t speed_mask;       /* bit n = speed n of the host's speed table */
    pcl_segment seg[PCL_MAX_SEGMENTS];
    int nseg;
    pcl_param param[PCL_MAX_PARAMS];
    int nparam;
    pcl_subseg sub[PCL_MAX_SUBSEGS];
    int nsub;
    uint8_t use_type, use_count;
    uint16_t status_flags;
    char vin[18];
    /* link state */
    int started, unlocked, bootloader;
    uint32_t baud;             /* speed the device listens at (9600 after a reset) */
    uint32_t seed;
    /* receive state */
    uint8_t frame[8192];
    size_t have;
} pcl_dev;

/* PCL error codes the device answers with (reply flag 0x4000, u16 code) */
enum { PCL_ERR_COMMAND = 1, PCL_ERR_CHECKSUM = 2, PCL_ERR_PARAM = 3, PCL_ERR_LOCKED = 4, PCL_ERR_KEY = 5 };

pcl_dev *pcl_new(void);
int pcl_add_segment(pcl_dev *p, uint8_t type, uint32_t start, uint32_t size);
void pcl_set_param(pcl_dev *p, uint16_t id, const void *value, uint16_t len);
void pcl_write(stub_dev *d, const uint8_t *buf, uint32_t n);   /* stub_model.write */
void pcl_lines(stub_dev *d, int rts, int dtr);                 /* stub_model.lines: DTR pulse resets */

#endif
