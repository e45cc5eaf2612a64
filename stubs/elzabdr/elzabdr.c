/*
 * Stand-in for the Elzab fiscal-printer driver elzabdr.dll, with the functions the Elzab
 * plug-in (006, through its CElzab wrapper) calls. It is not a printer: it keeps the receipt
 * the calls build and appends what a printer would print to the file elzabdr_COM<port>.txt
 * in the current folder, and keeps the day's sales per rate, until the daily report, beside it
 * in elzabdr_COM<port>.txt.day. Built by 006's project as a shared library.
 * Receipt calls answer 0 on success; reports and the drawer answer 1, as the plug-in expects.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

static const int rates[7] = { 2300, 800, 500, 0, 10000, 10100, 10100 };
static char path[512], day_path[520];
static int opened, in_receipt, receipt_no, report_no, clock_offset;
static long long per_rate[7], daily[7], paid, change;
static char body[16384], pays[2048];

static void print(const char *text)
{
    FILE *f = fopen(path, "a");
    if (f) { fputs(text, f); fclose(f); }
}

static void money(char *out, long long v)
{
    sprintf(out, "%s%lld.%02lld", v < 0 ? "-" : "", llabs(v) / 100, llabs(v) % 100);
}

static time_t now(void) { return time(NULL) + clock_offset; }

static void save_day(void)
{
    FILE *f = fopen(day_path, "w");
    if (f) { fprintf(f, "%lld %lld %lld %lld %lld %lld %lld\n", daily[0], daily[1], daily[2], daily[3], daily[4], daily[5], daily[6]); fclose(f); }
}

int CommunicationInit(int port, int baud, int timeout)
{
    char line[256], name[512];
    FILE *f;
    snprintf(name, sizeof name, "elzabdr_COM%d.txt", port);
    if (strcmp(name, path) != 0) {  /* another port is another printer, with its own counters */
        strcpy(path, name);
        snprintf(day_path, sizeof day_path, "%s.day", path);
        report_no = in_receipt = 0;
        memset(daily, 0, sizeof daily);
    }
    f = fopen(day_path, "r");
    if (f) {
        if (fscanf(f, "%lld %lld %lld %lld %lld %lld %lld", &daily[0], &daily[1], &daily[2], &daily[3], &daily[4], &daily[5], &daily[6]) != 7)
            memset(daily, 0, sizeof daily);
        fclose(f);
    }
    receipt_no = 0;
    f = fopen(path, "r");
    if (f) {
        while (fgets(line, sizeof line, f))
            if (strncmp(line, "PARAGON FISKALNY nr ", 20) == 0) receipt_no = atoi(line + 20);
        fclose(f);
    }
    opened = 1;
    return 0;
}

int CommunicationEnd(void) { opened = 0; return 0; }
int ReceiptConditions(void) { return opened ? 0 : 1; }

int ReadVAT(int *count, int *a, int *b, int *c, int *d, int *e, int *f, int *g)
{
    int *out[7] = { a, b, c, d, e, f, g };
    int i;
    if (!opened) return 1;
    *count = 7;
    for (i = 0; i < 7; i++) *out[i] = rates[i];
    return 0;
}

/* "yy.MM.dd;HH:mm:ss;w", w the day of the week (0 Sunday) */
int pReadClock(char *text)
{
    time_t t = now();
    if (!opened) return 1;
    strftime(text, 20, "%y.%m.%d;%H:%M:%S;%w", localtime(&t));
    return 0;
}

int ChangeTime(int hour, int minute)
{
    time_t t = now();
    struct tm tm = *localtime(&t);
    char line[64];
    if (!opened) return 1;
    tm.tm_hour = hour; tm.tm_min = minute;
    clock_offset += (int)(mktime(&tm) - t);
    sprintf(line, "ZMIANA ZEGARA %02d:%02d\n", hour, minute);
    print(line);
    return 0;
}

int ReceiptNumber(int *number) { *number = receipt_no; return opened ? 0 : 1; }
int EraseLines(void) { body[0] = 0; memset(per_rate, 0, sizeof per_rate); return 0; }
int ErasePayments(void) { pays[0] = 0; paid = change = 0; return 0; }

int ReceiptBegin(void)
{
    if (!opened) return 1;
    if (in_receipt) return 95;
    in_receipt = 1;
    return 0;
}

/* kind 1: a sale, quantity in 10^-decimals, price in grosze; kind 2: a discount of price
   grosze off the rate's sales. rate 1..7 is A..G. */
int pReceiptItemEx(int kind, const char *name, int rate, int msg, int quantity, int decimals, const char *unit, int price)
{
    char line[512], p[32], v[32];
    long long div = 1, value;
    int i;
    if (!in_receipt) return 21;
    if (rate < 1 || rate > 7) return 18;
    for (i = 0; i < decimals; i++) div *= 10;
    if (kind == 1) {
        value = ((long long)quantity * price + div / 2) / div;
        money(p, price); money(v, value);
        snprintf(line, sizeof line, "%s %lld.%0*lld %s x %s = %s %c\n", name, quantity / div, decimals, quantity % div, unit, p, v, 'A' + rate - 1);
        per_rate[rate - 1] += value;
    } else if (kind == 2) {
        if (price > per_rate[rate - 1]) return 20;
        money(v, price);
        snprintf(line, sizeof line, "%s %c -%s\n", name, 'A' + rate - 1, v);
        per_rate[rate - 1] -= price;
    } else return 1;
    if (strlen(body) + strlen(line) < sizeof body) strcat(body, line);
    return 0;
}

int pFillPayment(int slot, const char *name, int amount, int rest)
{
    char line[256], a[32];
    money(a, amount);
    snprintf(line, sizeof line, "%s %s\n", name, a);
    if (strlen(pays) + strlen(line) < sizeof pays) strcat(pays, line);
    paid += amount;
    change += rest;
    return 0;
}

/* discount: a percentage off the whole receipt */
int ReceiptEnd(int discount)
{
    char out[20000], line[128], a[32], b[32];
    long long total = 0, off;
    time_t t = now();
    int i;
    if (!in_receipt) return 29;
    for (i = 0; i < 7; i++) total += per_rate[i];
    if (total == 0) return 23;
    off = (total * discount + 50) / 100;
    if (paid && paid - change != total - off) return 26;
    sprintf(out, "PARAGON FISKALNY nr %d\n", receipt_no + 1);
    strftime(line, sizeof line, "%Y-%m-%d %H:%M\n", localtime(&t));
    strcat(out, line);
    strcat(out, body);
    for (i = 0; i < 7; i++)
        if (per_rate[i]) {
            money(a, per_rate[i]); money(b, rates[i]);
            sprintf(line, "SPRZEDAZ OPODATK. %c %s  PTU %s%%\n", 'A' + i, a, b);
            strcat(out, line);
        }
    if (off) { money(a, off); sprintf(line, "RABAT %d%% -%s\n", discount, a); strcat(out, line); }
    money(a, total - off);
    sprintf(line, "SUMA PLN %s\n", a);
    strcat(out, line);
    strcat(out, pays);
    if (change) { money(a, change); sprintf(line, "Reszta %s\n", a); strcat(out, line); }
    strcat(out, "KONIEC PARAGONU\n\n");
    print(out);
    for (i = 0; i < 7; i++) daily[i] += per_rate[i];
    save_day();
    receipt_no++;
    in_receipt = 0;
    return 0;
}

int ReceiptCancel(void)
{
    if (in_receipt) print("PARAGON ANULOWANY\n\n");
    in_receipt = 0;
    return 0;
}

static int report(const char *title)
{
    char out[2048], line[128], a[32];
    time_t t = now();
    long long sum = 0;
    int i;
    if (!opened || in_receipt) return 0;
    sprintf(out, "%s\n", title);
    strftime(line, sizeof line, "%Y-%m-%d %H:%M\n", localtime(&t));
    strcat(out, line);
    for (i = 0; i < 7; i++)
        if (daily[i]) { money(a, daily[i]); sprintf(line, "SPRZEDAZ %c %s\n", 'A' + i, a); strcat(out, line); sum += daily[i]; }
    money(a, sum);
    sprintf(line, "SUMA %s\n\n", a);
    strcat(out, line);
    print(out);
    return 1;
}

int DailyReport(int mode)
{
    char title[64];
    int r;
    sprintf(title, "RAPORT DOBOWY nr %d", report_no + 1);
    r = report(title);
    if (r) { report_no++; memset(daily, 0, sizeof daily); remove(day_path); }
    return r;
}

int PeriodReport(int mode, int y1, int m1, int d1, int y2, int m2, int d2)
{
    char title[96];
    sprintf(title, "RAPORT OKRESOWY %02d-%02d-%02d - %02d-%02d-%02d", y1, m1, d1, y2, m2, d2);
    return report(title);
}

int OpenDrawer(int drawer)
{
    if (!opened) return 0;
    print("SZUFLADA OTWARTA\n");
    return 1;
}
