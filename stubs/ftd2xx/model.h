/*
 * Stand-in for the FTDI D2XX driver (FTD2XX.dll / libftd2xx) and the devices on its USB ports.
 * This header joins the driver core (ftd2xx.c) and the device models (react.c, ...): one C file
 * a device, each giving a stub_model that the table in ftd2xx.c lists.
 */
#ifndef STUB_FTD2XX_MODEL_H
#define STUB_FTD2XX_MODEL_H

#include <stdint.h>
#include <stddef.h>

typedef struct stub_dev stub_dev;

typedef struct stub_model
{
    const char *name;          /* name used in FTD2XX_STUB_DEVICES */
    uint32_t chip_type;        /* FT_DEVICE_xxx reported by FT_GetDeviceInfoDetail (6 = FT2232H) */
    const char *description;   /* USB description string */
    void (*init)(stub_dev *d);                                   /* device attached: set up d->state */
    void (*write)(stub_dev *d, const uint8_t *buf, uint32_t n);  /* bytes the host wrote (FT_Write) */
    void (*lines)(stub_dev *d, int rts, int dtr);                /* RTS or DTR changed */
    void (*poll)(stub_dev *d, uint64_t now_ms);                  /* host waits for bytes: the device may send */
} stub_model;

struct stub_dev
{
    const stub_model *model;
    char serial[16];           /* FTDI serial number, at most 15 chars */
    uint32_t loc_id;           /* location id, non-zero */
    int ordinal;               /* 1, 2, ... in order of first attachment */
    uint32_t baud;             /* set by FT_SetBaudRate */
    int rts, dtr;              /* line states */
    uint8_t *rx;               /* bytes queued for FT_Read */
    size_t rx_len, rx_cap;
    int open_slot;             /* handle slot + 1 while open, else 0 */
    int attached;              /* listed in FTD2XX_STUB_DEVICES now */
    void *state;               /* the model's own memory */
};

/* Called by models (the driver lock is held while a model callback runs) */
void stub_reply(stub_dev *d, const uint8_t *buf, size_t n);  /* queue bytes for the host's FT_Read */
uint64_t stub_now_ms(void);
void react_send_frame(stub_dev *d, uint8_t cmd, const uint8_t *payload, size_t n);  /* A0 C9 LL CMD payload CS (react.c) */

/* The device models */
extern const stub_model react_model, react_silent_model, react_badkey_model;
extern const stub_model pclink_model, appv2_model, appv2_silent_model, appv2_badkey_model;
extern const stub_model lpc2129_model, lpc2366_model, lpc2368_model, lpc54608_model;
extern const stub_model testunit2129_model, testunit2368_model, testunitme20_model;
extern const stub_model interceptor_model, interceptor_app_model, inline_model, inline_v2_model, pp4_model;
extern const stub_model a1_model, spectrum_model, testerbox_model, nitrous_model;

#endif
