/*
 * Stand-in for the A1 and Spectrum tuners on an FTDI FT2232H (models "a1" and "spectrum" of the stand-in FTDI
 * driver ftd2xx.c), as 003's DeviceDetectFtdiComm finds them through FTDISerial and IxnoRix's PCLink: the PCL
 * protocol core of pcl.c with the tuner's identity and device flags (parameter 0x011A; a Spectrum sets the
 * Spectrum bit, 4).
 */
#include <stdio.h>
#include <string.h>
#include "pcl.h"

static void a1_init(stub_dev *d)
{
    pcl_dev *p = pcl_new();
    int spectrum = strcmp(d->model->name, "spectrum") == 0;
    uint32_t flags = spectrum ? 4 : 0;

    strcpy(p->part, spectrum ? "SPX-3000" : "A1-2000");
    snprintf(p->serial, sizeof p->serial, "%s", d->serial);
    strcpy(p->hwver, "REV A");
    strcpy(p->swver, "1.3.0");
    p->speed_mask = (1u << 7) | (1u << 10);              /* 57600, 115200 */
    pcl_add_segment(p, 0, 0, 270);                       /* packet buffer */
    pcl_add_segment(p, 1, 0, 2048);                      /* EEPROM */
    pcl_set_param(p, 0x011A, &flags, 4);
    strcpy(p->vin, "1A1STUB0000000001");
    d->state = p;
}

const stub_model a1_model = { "a1", 6, "A1", a1_init, pcl_write, pcl_lines, NULL };
const stub_model spectrum_model = { "spectrum", 6, "Spectrum", a1_init, pcl_write, pcl_lines, NULL };
