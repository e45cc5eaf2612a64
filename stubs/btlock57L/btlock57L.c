/* Stand-in for the card encoder library btlock57L.dll (022 VelteRex, 023 LanlaNix): not the
 * vendor's code. The guest card on the encoder is kept in the file btlock57L.card in the working
 * directory, one field a line: hotel password, card no, guest serial, guest index, door id, suite
 * doors, public doors, begin and end time (yyMMddHHmm). Return codes are those the plug-ins know:
 * 0 OK, 2 no card, 5 wrong hotel password, 6 write error. */
#include <stdio.h>
#include <string.h>
#include <stdlib.h>
#include <time.h>

#define CARD_FILE "btlock57L.card"

int Write_Guest_Card(int port, int reader, int sector, const char *hotelPwd, int cardNo, int guestSN,
                     int guestIndex, const char *doorID, const char *suitDoor, const char *pubDoor,
                     const char *beginTime, const char *endTime)
{
    FILE *f = fopen(CARD_FILE, "w");
    if (!f)
        return 6;
    fprintf(f, "%s\n%d\n%d\n%d\n%s\n%s\n%s\n%s\n%s\n", hotelPwd, cardNo, guestSN, guestIndex,
            doorID, suitDoor, pubDoor, beginTime, endTime);
    fclose(f);
    return 0;
}

static void read_field(FILE *f, char *out, int width)
{
    char line[256] = "";
    if (fgets(line, sizeof line, f))
        line[strcspn(line, "\r\n")] = 0;
    snprintf(out, width + 1, "%s", line);
}

int Read_Guest_Card(int port, int reader, int sector, const char *hotelPwd, int *cardNo, int *guestSN,
                    int *guestIndex, char *doorID, char *suitDoor, char *pubDoor, char *beginTime,
                    char *endTime)
{
    char pwd[256], number[32];
    FILE *f = fopen(CARD_FILE, "r");
    if (!f)
        return 2;
    read_field(f, pwd, 255);
    if (strcmp(pwd, hotelPwd ? hotelPwd : "") != 0) {
        fclose(f);
        return 5;
    }
    read_field(f, number, 31); *cardNo = atoi(number);
    read_field(f, number, 31); *guestSN = atoi(number);
    read_field(f, number, 31); *guestIndex = atoi(number);
    read_field(f, doorID, 6);
    read_field(f, suitDoor, 4);
    read_field(f, pubDoor, 8);
    read_field(f, beginTime, 10);
    read_field(f, endTime, 10);
    fclose(f);
    return 0;
}

int Reader_Alarm(int port, int reader, int count)
{
    return 0;
}

/* A card serial from the current time: seconds since 2000-01-01. */
int SerialNo_FromNow(void)
{
    return (int)(time(NULL) - 946684800);
}
