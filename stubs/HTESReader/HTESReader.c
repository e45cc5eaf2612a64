/* Stand-in for the card encoder library HTESReader.DLL (027 SyveRel, Tayama E555 locks): not the
 * vendor's code. The card on the encoder is kept in HTESReader.card in the working directory as
 * one line: card kind, the 3-byte system ID in hex, then the card's fields. Returns 0 when the
 * card is written or read; 1005 (write failed) when the file can't be written, 1004 when there is
 * no card or it belongs to another system. Dates are bytes yy MM dd, times HH mm (ss). */
#include <stdio.h>
#include <string.h>

#define CARD_FILE "HTESReader.card"

typedef struct { unsigned char f1, r1, f2, r2, f3, r3, f4, r4; } MOREDOOR;
typedef struct { char *HotelID; unsigned char AreaID, FloorID, RoomID, RecordSum; } CardDataInfo;

static int write_card(const unsigned char *sys, const char *kind, const char *fields)
{
    FILE *f = fopen(CARD_FILE, "w");
    if (!f)
        return 1005;
    fprintf(f, "%s %02X%02X%02X %s\n", kind, sys[0], sys[1], sys[2], fields);
    fclose(f);
    return 0;
}

int u_E555_New_WriteInitCard(unsigned char *sys) { return write_card(sys, "Init", ""); }
int u_E555_New_WriteDataCard(unsigned char *sys) { return write_card(sys, "Data", ""); }

int u_E555_New_WriteAddrCard(unsigned char *sys, unsigned char b, unsigned char f, unsigned char r)
{
    char s[64];
    snprintf(s, sizeof s, "b=%d f=%d r=%d", b, f, r);
    return write_card(sys, "Address", s);
}

int u_E555_New_WriteClkCard(unsigned char *sys, unsigned char *t)
{
    char s[64];
    snprintf(s, sizeof s, "time=%02d-%02d-%02d %02d:%02d:%02d", t[0], t[1], t[2], t[3], t[4], t[5]);
    return write_card(sys, "Clock", s);
}

int u_E555_New_WriteGuestCard(unsigned char *sys, unsigned char b, unsigned char f, unsigned char r,
                              unsigned char *t, MOREDOOR *d, unsigned char keyType)
{
    char s[160];
    snprintf(s, sizeof s, "b=%d f=%d r=%d out=%02d-%02d-%02d %02d:%02d key=%d doors=%d/%d,%d/%d,%d/%d,%d/%d",
             b, f, r, t[0], t[1], t[2], t[3], t[4], keyType, d->f1, d->r1, d->f2, d->r2, d->f3, d->r3, d->f4, d->r4);
    return write_card(sys, "Guest", s);
}

static int id_card(unsigned char *sys, const char *kind, unsigned char id)
{
    char s[32];
    snprintf(s, sizeof s, "id=%d", id);
    return write_card(sys, kind, s);
}

int u_E555_New_WriteSemiGateCard(unsigned char *sys, unsigned char id) { return id_card(sys, "SemiGate", id); }
int u_E555_New_WriteGateCard(unsigned char *sys, unsigned char id) { return id_card(sys, "Gate", id); }
int u_E555_New_WriteCancelGateCard(unsigned char *sys, unsigned char id) { return id_card(sys, "CancelGate", id); }
int u_E555_New_WriteEmgCard(unsigned char *sys, unsigned char id) { return id_card(sys, "Emergency", id); }

int u_E555_New_WriteFlrCard(unsigned char *sys, unsigned char b, unsigned char id, unsigned char flrFrom,
                            unsigned char flrTo, unsigned char *dFrom, unsigned char *dTo, unsigned char *tFrom,
                            unsigned char *tTo, unsigned char flag, unsigned char roomFrom, unsigned char roomTo)
{
    char s[160];
    snprintf(s, sizeof s, "b=%d id=%d floors=%d-%d rooms=%d-%d dates=%02d-%02d-%02d..%02d-%02d-%02d hours=%02d:%02d..%02d:%02d flag=%d",
             b, id, flrFrom, flrTo, roomFrom, roomTo, dFrom[0], dFrom[1], dFrom[2], dTo[0], dTo[1], dTo[2],
             tFrom[0], tFrom[1], tTo[0], tTo[1], flag);
    return write_card(sys, "Floor", s);
}

static int block_card(unsigned char *sys, const char *kind, unsigned char id, unsigned char flag)
{
    char s[32];
    snprintf(s, sizeof s, "id=%d flag=%d", id, flag);
    return write_card(sys, kind, s);
}

int u_E555_New_WriteFlrBlkCard(unsigned char *sys, unsigned char id, unsigned char flag) { return block_card(sys, "FloorBlock", id, flag); }
int u_E555_New_WriteEmgBlkCard(unsigned char *sys, unsigned char id, unsigned char flag) { return block_card(sys, "EmergencyBlock", id, flag); }

/* Reads the card: building, floor and room of a guest or address card of this system. */
int u_E555_New_ReadCard(unsigned char *sys, CardDataInfo *info)
{
    char kind[32], id[8], want[8];
    int b = 0, f = 0, r = 0;
    FILE *file = fopen(CARD_FILE, "r");
    if (!file)
        return 1004;
    int n = fscanf(file, "%31s %7s b=%d f=%d r=%d", kind, id, &b, &f, &r);
    fclose(file);
    snprintf(want, sizeof want, "%02X%02X%02X", sys[0], sys[1], sys[2]);
    if (n < 2 || strcmp(id, want) != 0)
        return 1004;
    info->AreaID = (unsigned char)b;
    info->FloorID = (unsigned char)f;
    info->RoomID = (unsigned char)r;
    info->RecordSum = 0;
    return 0;
}
