/* Stand-in for the two screen readers' client DLLs (PC-Talker's PCTKUSR.Dll and NVDA's
 * nvdaControllerClient64.dll): no reader runs here, so each text is written to standard output
 * and counts as spoken for 100 ms a character. Built once and placed under both names. */
#include <stdint.h>
#include <stdio.h>
#include <time.h>

static long long speaking_until; /* ms on the monotonic clock; each file loaded has its own */

static long long now_ms(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return ts.tv_sec * 1000LL + ts.tv_nsec / 1000000;
}

static void speak(long long characters)
{
	speaking_until = now_ms() + 100 * characters;
}

static int speaking(void)
{
	return now_ms() < speaking_until;
}

/* PC-Talker: text arrives as UTF-8. */
int PCTKPRead(const char *text, const char *priority, int flags)
{
	long long characters = 0;
	for (const char *p = text; *p; p++)
		if ((*p & 0xC0) != 0x80)
			characters++;
	printf("PC-Talker speech: %s\n", text);
	fflush(stdout);
	speak(characters);
	return 0;
}

int PCTKGetVStatus(void) { return speaking(); }
int PCTKStatus(void) { return 1; }
void PCTKVReset(void) { speaking_until = 0; }

/* NVDA: text arrives as UTF-16; it is written out as UTF-8. Returns the number of characters. */
static long long print_utf16(const char *kind, const uint16_t *text)
{
	long long characters = 0;
	printf("NVDA %s: ", kind);
	for (const uint16_t *p = text; *p; p++, characters++) {
		uint32_t c = *p;
		if (c >= 0xD800 && c < 0xDC00 && p[1] >= 0xDC00 && p[1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (*++p - 0xDC00);
		if (c < 0x80)
			putchar(c);
		else if (c < 0x800)
			printf("%c%c", 0xC0 | c >> 6, 0x80 | (c & 0x3F));
		else if (c < 0x10000)
			printf("%c%c%c", 0xE0 | c >> 12, 0x80 | (c >> 6 & 0x3F), 0x80 | (c & 0x3F));
		else
			printf("%c%c%c%c", 0xF0 | c >> 18, 0x80 | (c >> 12 & 0x3F), 0x80 | (c >> 6 & 0x3F), 0x80 | (c & 0x3F));
	}
	putchar('\n');
	fflush(stdout);
	return characters;
}

uint32_t nvdaController_speakText(const uint16_t *text)
{
	speak(print_utf16("speech", text));
	return 0;
}

uint32_t nvdaController_brailleMessage(const uint16_t *text)
{
	print_utf16("braille", text);
	return 0;
}

uint32_t nvdaController_isSpeaking(void) { return speaking(); }
uint32_t nvdaController_testIfRunning(void) { return 0; }
uint32_t nvdaController_cancelSpeech(void) { speaking_until = 0; return 0; }
