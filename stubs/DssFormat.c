/*
 * Stand-in for the native DSS format library (DssFormat.dll, libDssFormat.so), which can't be
 * had here. It exports the calls that DssFormatWrapper declares and does their work on the
 * file itself. The header is the file's first 1,024 bytes: integers little-endian, strings
 * ASCII and padded with NULs, laid out so:
 *
 *   offset size field
 *        0    4 format mark: 02 'd' 's' 's' (Dss) or 03 'd' 's' '2' (DssPro)
 *        4   16 AuthorID
 *       20   16 TypistID
 *       36   16 WorkTypeID
 *       52    4 JobNumber
 *       56    4 ObjectWord
 *       60    4 ProcessWord
 *       64    4 StatusWord
 *       68    4 PriorityLevel
 *       72    4 AttributeFlag
 *       76    4 LicenseID (read only)
 *       80    4 EncryptStatus (read only)
 *       84    4 Quality (read only)
 *       88    2 Channels (read only)
 *       90    2 BitsPerSample (read only)
 *       92    4 SamplesPerSec (read only)
 *       96    4 BitsPerSec (read only)
 *      100   12 RecStartDateTime: year, month, day, hour, minute, second, 2 bytes each (read only)
 *      112   12 RecEndDateTime, the same way
 *      124    4 RecTimeLength, in seconds
 *      128    4 DssStatus
 *      132    4 PriorityStatus
 *      136    4 PlaybackPosition
 *      140  100 Notes
 *      240  360 10 option items: Name 16 bytes, then Id 20 bytes; the items in use are the
 *               leading ones whose Name is not empty
 *      600  128 32 index marks, 4 bytes each; 0xFFFFFFFF marks an unused slot
 *      728  256 32 verbal comments: StartTime then EndTime, 4 bytes each; 0xFFFFFFFF marks an
 *               unused slot
 */
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

typedef uint32_t u32;
typedef unsigned char byte;

enum { Success = 0, ErrorFail = 1 };
enum { FormatUnknown = 0, FormatDss = 1, FormatDssPro = 2 };

#define HEADER_SIZE 1024
#define UNUSED 0xFFFFFFFFu
#define MAX_OPEN_FILES 64

#define LENGTH_ID 16
#define LENGTH_ITEM_NAME 16
#define LENGTH_ITEM_ID 20
#define LENGTH_NOTES 100
#define SIZE_INDEX_MARK 32
#define SIZE_VERBAL_COMMENT 32
#define SIZE_OPTION_ITEM 10
#define MIN_JOB_NUMBER 1
#define MAX_JOB_NUMBER 99999999u
#define MAX_PRIORITY_LEVEL 15

enum {
	OFF_AUTHOR = 4, OFF_TYPIST = 20, OFF_WORKTYPE = 36, OFF_JOB = 52, OFF_OBJECT = 56,
	OFF_PROCESS = 60, OFF_STATUS_WORD = 64, OFF_PRIORITY_LEVEL = 68, OFF_ATTRIBUTE = 72,
	OFF_LICENSE = 76, OFF_ENCRYPT = 80, OFF_QUALITY = 84, OFF_CHANNELS = 88, OFF_BITS = 90,
	OFF_SAMPLES = 92, OFF_BIT_RATE = 96, OFF_START = 100, OFF_END = 112, OFF_LENGTH = 124,
	OFF_DSS_STATUS = 128, OFF_PRIORITY_STATUS = 132, OFF_PLAYBACK = 136, OFF_NOTES = 140,
	OFF_ITEMS = 240, OFF_MARKS = 600, OFF_COMMENTS = 728
};

typedef struct { uint16_t Year, Month, Day, Hour, Minute, Second; } DSSTIME;

typedef struct {
	u32 LicenseID;
	char AuthorID[LENGTH_ID + 1];
	u32 JobNumber, ObjectWord, ProcessWord, StatusWord;
	DSSTIME RecStartDateTime, RecEndDateTime;
	u32 RecTimeLength, AttributeFlag, PriorityLevel;
	char TypistID[LENGTH_ID + 1];
	u32 IndexMarkCapacity;
	u32 IndexMarks[SIZE_INDEX_MARK];
} DSSHEADERINFO;

typedef struct {
	char Name[LENGTH_ITEM_NAME + 1];
	char Id[LENGTH_ITEM_ID + 1];
} DSSOPTIONITEM;

typedef struct { u32 StartTime, EndTime; } DSSVERBALCOMMENT;

typedef struct {
	u32 PlaybackPosition, Quality, DssStatus, PriorityStatus;
	char WorkTypeID[LENGTH_ID + 1];
	u32 OptionItemCapacitiy;
	DSSOPTIONITEM OptionItems[SIZE_OPTION_ITEM];
	u32 VerbalCommentCapacitiy;
	DSSVERBALCOMMENT VerbalComments[SIZE_VERBAL_COMMENT];
	char Notes[LENGTH_NOTES + 1];
} DSSOPTIONALINFO;

typedef struct {
	u32 Quality;
	uint16_t Channels, BitsPerSample;
	u32 SamplesPerSec, BitsPerSec;
} DSSQUALITYDETAIL;

/* ---------------------------------------------------------------- open files */

static int initialized;
static u32 lastHandle;
static struct { u32 handle; FILE *file; } openFiles[MAX_OPEN_FILES];

static int find_file(u32 handle)
{
	for (int i = 0; handle != 0 && i < MAX_OPEN_FILES; i++)
		if (openFiles[i].handle == handle)
			return i;
	return -1;
}

static int load(u32 handle, byte *header)
{
	int i = find_file(handle);
	return i >= 0 && fseek(openFiles[i].file, 0, SEEK_SET) == 0
		&& fread(header, 1, HEADER_SIZE, openFiles[i].file) == HEADER_SIZE;
}

static int store(u32 handle, const byte *header)
{
	int i = find_file(handle);
	return i >= 0 && fseek(openFiles[i].file, 0, SEEK_SET) == 0
		&& fwrite(header, 1, HEADER_SIZE, openFiles[i].file) == HEADER_SIZE
		&& fflush(openFiles[i].file) == 0 ? Success : ErrorFail;
}

static u32 file_format(const byte *header)
{
	if (memcmp(header, "\x02" "dss", 4) == 0)
		return FormatDss;
	if (memcmp(header, "\x03" "ds2", 4) == 0)
		return FormatDssPro;
	return FormatUnknown;
}

/* ---------------------------------------------------------------- fields */

static u32 read16(const byte *p) { return p[0] | p[1] << 8; }
static u32 read32(const byte *p) { return read16(p) | read16(p + 2) << 16; }
static void write16(byte *p, u32 v) { p[0] = (byte)v; p[1] = (byte)(v >> 8); }
static void write32(byte *p, u32 v) { write16(p, v); write16(p + 2, v >> 16); }

static void read_time(const byte *p, DSSTIME *t)
{
	t->Year = read16(p); t->Month = read16(p + 2); t->Day = read16(p + 4);
	t->Hour = read16(p + 6); t->Minute = read16(p + 8); t->Second = read16(p + 10);
}

static void write_time(byte *p, const DSSTIME *t)
{
	write16(p, t->Year); write16(p + 2, t->Month); write16(p + 4, t->Day);
	write16(p + 6, t->Hour); write16(p + 8, t->Minute); write16(p + 10, t->Second);
}

static void read_string(const byte *header, int offset, int length, char *text)
{
	memcpy(text, header + offset, length);
	text[length] = 0;
}

/* Fails for no string or one longer than its field; writes nothing then. */
static int write_string(byte *header, int offset, int length, const char *text)
{
	if (text == NULL || strlen(text) > (size_t)length)
		return 0;
	memset(header + offset, 0, length);
	memcpy(header + offset, text, strlen(text));
	return 1;
}

static int job_number_valid(u32 v) { return v >= MIN_JOB_NUMBER && v <= MAX_JOB_NUMBER; }

static int get_u32(u32 handle, int offset, u32 *value)
{
	byte header[HEADER_SIZE];
	if (value == NULL || !load(handle, header))
		return ErrorFail;
	*value = read32(header + offset);
	return Success;
}

static int set_u32(u32 handle, int offset, u32 value)
{
	byte header[HEADER_SIZE];
	if (!load(handle, header))
		return ErrorFail;
	write32(header + offset, value);
	return store(handle, header);
}

static int get_string(u32 handle, int offset, int length, char *text)
{
	byte header[HEADER_SIZE];
	if (text == NULL || !load(handle, header))
		return ErrorFail;
	read_string(header, offset, length, text);
	return Success;
}

static int set_string(u32 handle, int offset, int length, const char *text)
{
	byte header[HEADER_SIZE];
	if (!load(handle, header) || !write_string(header, offset, length, text))
		return ErrorFail;
	return store(handle, header);
}

/* ---------------------------------------------------------------- lists */
/* Index marks (one word an entry) and verbal comments (two words an entry) are kept alike: the
 * entries in use are the leading ones whose first word is not UNUSED, in ascending order of it. */

static u32 list_used(const byte *header, int offset, int words, int capacity)
{
	u32 used = 0;
	while (used < (u32)capacity && read32(header + offset + used * words * 4) != UNUSED)
		used++;
	return used;
}

static u32 list_read(const byte *header, int offset, int words, int capacity, u32 *values, u32 max)
{
	u32 used = list_used(header, offset, words, capacity);
	for (u32 i = 0; i < (used < max ? used : max) * words; i++)
		values[i] = read32(header + offset + i * 4);
	return used;
}

static void list_write(byte *header, int offset, int words, int capacity, const u32 *values, u32 count)
{
	for (u32 i = 0; i < (u32)(capacity * words); i++)
		write32(header + offset + i * 4, i < count * words ? values[i] : UNUSED);
}

static int get_list(u32 handle, int offset, int words, int capacity, u32 *values, u32 *count, u32 max)
{
	byte header[HEADER_SIZE];
	if (values == NULL || count == NULL || !load(handle, header))
		return ErrorFail;
	*count = list_read(header, offset, words, capacity, values, max);
	return Success;
}

static int set_list(u32 handle, int offset, int words, int capacity, const u32 *values, u32 count)
{
	byte header[HEADER_SIZE];
	if (count > (u32)capacity || (count > 0 && values == NULL) || !load(handle, header))
		return ErrorFail;
	list_write(header, offset, words, capacity, values, count);
	return store(handle, header);
}

static int insert_list(u32 handle, int offset, int words, int capacity, const u32 *entry)
{
	byte header[HEADER_SIZE];
	u32 values[SIZE_VERBAL_COMMENT * 2], used, at = 0;
	if (entry[0] == UNUSED || !load(handle, header))
		return ErrorFail;
	used = list_read(header, offset, words, capacity, values, capacity);
	if (used == (u32)capacity)
		return ErrorFail;
	while (at < used && values[at * words] <= entry[0])
		at++;
	memmove(values + (at + 1) * words, values + at * words, (used - at) * words * 4);
	memcpy(values + at * words, entry, words * 4);
	list_write(header, offset, words, capacity, values, used + 1);
	return store(handle, header);
}

static int delete_list(u32 handle, int offset, int words, int capacity, u32 position)
{
	byte header[HEADER_SIZE];
	u32 values[SIZE_VERBAL_COMMENT * 2], used, at = 0;
	if (!load(handle, header))
		return ErrorFail;
	used = list_read(header, offset, words, capacity, values, capacity);
	while (at < used && values[at * words] != position)
		at++;
	if (at == used)
		return ErrorFail;
	memmove(values + at * words, values + (at + 1) * words, (used - at - 1) * words * 4);
	list_write(header, offset, words, capacity, values, used - 1);
	return store(handle, header);
}

/* Option items in use are the leading ones whose Name is not empty. */
static u32 read_items(const byte *header, DSSOPTIONITEM *items, u32 max)
{
	u32 used = 0;
	while (used < SIZE_OPTION_ITEM && header[OFF_ITEMS + used * 36] != 0)
		used++;
	for (u32 i = 0; i < used && i < max; i++)
	{
		read_string(header, OFF_ITEMS + i * 36, LENGTH_ITEM_NAME, items[i].Name);
		read_string(header, OFF_ITEMS + i * 36 + LENGTH_ITEM_NAME, LENGTH_ITEM_ID, items[i].Id);
	}
	return used;
}

static int write_items(byte *header, const DSSOPTIONITEM *items, u32 count)
{
	if (count > SIZE_OPTION_ITEM || (count > 0 && items == NULL))
		return 0;
	memset(header + OFF_ITEMS, 0, SIZE_OPTION_ITEM * 36);
	for (u32 i = 0; i < count; i++)
		if (!write_string(header, OFF_ITEMS + i * 36, LENGTH_ITEM_NAME, items[i].Name)
			|| !write_string(header, OFF_ITEMS + i * 36 + LENGTH_ITEM_NAME, LENGTH_ITEM_ID, items[i].Id))
			return 0;
	return 1;
}

/* ---------------------------------------------------------------- library and file */

int DssHeaderInitialize(void)
{
	initialized = 1;
	return Success;
}

int DssHeaderFinalize(void)
{
	for (int i = 0; i < MAX_OPEN_FILES; i++)
		if (openFiles[i].handle != 0)
		{
			fclose(openFiles[i].file);
			openFiles[i].handle = 0;
		}
	initialized = 0;
	return Success;
}

int DssOpenFileW(u32 *handle, const uint16_t *path)
{
	char name[4096], *in = (char *)path, *out = name;
	size_t inLeft = 0, outLeft = sizeof(name) - 1, converted;
	byte header[HEADER_SIZE];
	int slot = 0;
	FILE *file;
	iconv_t fromUtf16;

	while (slot < MAX_OPEN_FILES && openFiles[slot].handle != 0)
		slot++;
	if (!initialized || handle == NULL || path == NULL || slot == MAX_OPEN_FILES)
		return ErrorFail;

	while (path[inLeft] != 0)
		inLeft++;
	inLeft *= 2;
	fromUtf16 = iconv_open("UTF-8", "UTF-16LE");
	if (fromUtf16 == (iconv_t)-1)
		return ErrorFail;
	converted = iconv(fromUtf16, &in, &inLeft, &out, &outLeft);
	iconv_close(fromUtf16);
	if (converted == (size_t)-1)
		return ErrorFail;
	*out = 0;

	file = fopen(name, "r+b");
	if (file == NULL)
		return ErrorFail;
	if (fread(header, 1, HEADER_SIZE, file) != HEADER_SIZE || file_format(header) == FormatUnknown)
	{
		fclose(file);
		return ErrorFail;
	}
	openFiles[slot].file = file;
	openFiles[slot].handle = *handle = ++lastHandle;
	return Success;
}

int DssCloseFile(u32 handle)
{
	int i = find_file(handle);
	if (i < 0)
		return ErrorFail;
	fclose(openFiles[i].file);
	openFiles[i].handle = 0;
	return Success;
}

int DssGetFileFormat(u32 handle, u32 *format)
{
	byte header[HEADER_SIZE];
	if (format == NULL || !load(handle, header))
		return ErrorFail;
	*format = file_format(header);
	return Success;
}

int DssGetEncryptStatus(u32 handle, u32 *v) { return get_u32(handle, OFF_ENCRYPT, v); }

/* ---------------------------------------------------------------- file header */

int DssGetHeaderInfo(u32 handle, DSSHEADERINFO *info)
{
	byte header[HEADER_SIZE];
	if (info == NULL || !load(handle, header))
		return ErrorFail;
	info->LicenseID = read32(header + OFF_LICENSE);
	read_string(header, OFF_AUTHOR, LENGTH_ID, info->AuthorID);
	info->JobNumber = read32(header + OFF_JOB);
	info->ObjectWord = read32(header + OFF_OBJECT);
	info->ProcessWord = read32(header + OFF_PROCESS);
	info->StatusWord = read32(header + OFF_STATUS_WORD);
	read_time(header + OFF_START, &info->RecStartDateTime);
	read_time(header + OFF_END, &info->RecEndDateTime);
	info->RecTimeLength = read32(header + OFF_LENGTH);
	info->AttributeFlag = read32(header + OFF_ATTRIBUTE);
	info->PriorityLevel = read32(header + OFF_PRIORITY_LEVEL);
	read_string(header, OFF_TYPIST, LENGTH_ID, info->TypistID);
	info->IndexMarkCapacity = SIZE_INDEX_MARK;
	memset(info->IndexMarks, 0xFF, sizeof(info->IndexMarks));
	list_read(header, OFF_MARKS, 1, SIZE_INDEX_MARK, info->IndexMarks, SIZE_INDEX_MARK);
	return Success;
}

int DssSetHeaderInfo(u32 handle, const DSSHEADERINFO *info)
{
	byte header[HEADER_SIZE];
	if (info == NULL || !load(handle, header) || !job_number_valid(info->JobNumber)
		|| info->PriorityLevel > MAX_PRIORITY_LEVEL
		|| !write_string(header, OFF_AUTHOR, LENGTH_ID, info->AuthorID)
		|| !write_string(header, OFF_TYPIST, LENGTH_ID, info->TypistID))
		return ErrorFail;
	write32(header + OFF_JOB, info->JobNumber);
	write32(header + OFF_OBJECT, info->ObjectWord);
	write32(header + OFF_PROCESS, info->ProcessWord);
	write32(header + OFF_STATUS_WORD, info->StatusWord);
	write_time(header + OFF_END, &info->RecEndDateTime);
	write32(header + OFF_LENGTH, info->RecTimeLength);
	write32(header + OFF_ATTRIBUTE, info->AttributeFlag);
	write32(header + OFF_PRIORITY_LEVEL, info->PriorityLevel);
	list_write(header, OFF_MARKS, 1, SIZE_INDEX_MARK, info->IndexMarks,
		list_used((const byte *)info->IndexMarks, 0, 1, SIZE_INDEX_MARK));
	return store(handle, header);
}

int DssGetLicenseID(u32 handle, u32 *v) { return get_u32(handle, OFF_LICENSE, v); }
int DssGetAuthorID(u32 handle, char *text) { return get_string(handle, OFF_AUTHOR, LENGTH_ID, text); }
int DssSetAuthorID(u32 handle, const char *text) { return set_string(handle, OFF_AUTHOR, LENGTH_ID, text); }
int DssGetTypistID(u32 handle, char *text) { return get_string(handle, OFF_TYPIST, LENGTH_ID, text); }
int DssSetTypistID(u32 handle, const char *text) { return set_string(handle, OFF_TYPIST, LENGTH_ID, text); }
int DssGetJobNumber(u32 handle, u32 *v) { return get_u32(handle, OFF_JOB, v); }
int DssSetJobNumber(u32 handle, u32 v) { return job_number_valid(v) ? set_u32(handle, OFF_JOB, v) : ErrorFail; }
int DssGetObjectWord(u32 handle, u32 *v) { return get_u32(handle, OFF_OBJECT, v); }
int DssSetObjectWord(u32 handle, u32 v) { return set_u32(handle, OFF_OBJECT, v); }
int DssGetProcessWord(u32 handle, u32 *v) { return get_u32(handle, OFF_PROCESS, v); }
int DssSetProcessWord(u32 handle, u32 v) { return set_u32(handle, OFF_PROCESS, v); }
int DssGetStatusWord(u32 handle, u32 *v) { return get_u32(handle, OFF_STATUS_WORD, v); }
int DssSetStatusWord(u32 handle, u32 v) { return set_u32(handle, OFF_STATUS_WORD, v); }
int DssGetPriorityLevel(u32 handle, u32 *v) { return get_u32(handle, OFF_PRIORITY_LEVEL, v); }
int DssSetPriorityLevel(u32 handle, u32 v) { return v <= MAX_PRIORITY_LEVEL ? set_u32(handle, OFF_PRIORITY_LEVEL, v) : ErrorFail; }
int DssGetRecTimeLength(u32 handle, u32 *v) { return get_u32(handle, OFF_LENGTH, v); }
int DssSetRecTimeLength(u32 handle, u32 v) { return set_u32(handle, OFF_LENGTH, v); }
int DssGetAttributeFlag(u32 handle, u32 *v) { return get_u32(handle, OFF_ATTRIBUTE, v); }
int DssSetAttributeFlag(u32 handle, u32 v) { return set_u32(handle, OFF_ATTRIBUTE, v); }

static int get_capacity(u32 handle, u32 *capacity, u32 value)
{
	if (capacity == NULL || find_file(handle) < 0)
		return ErrorFail;
	*capacity = value;
	return Success;
}

static int get_time(u32 handle, int offset, DSSTIME *time)
{
	byte header[HEADER_SIZE];
	if (time == NULL || !load(handle, header))
		return ErrorFail;
	read_time(header + offset, time);
	return Success;
}

int DssGetRecStartDateTime(u32 handle, DSSTIME *time) { return get_time(handle, OFF_START, time); }
int DssGetRecEndDateTime(u32 handle, DSSTIME *time) { return get_time(handle, OFF_END, time); }

int DssSetRecEndDateTime(u32 handle, const DSSTIME *time)
{
	byte header[HEADER_SIZE];
	if (time == NULL || !load(handle, header))
		return ErrorFail;
	write_time(header + OFF_END, time);
	return store(handle, header);
}

/* ---------------------------------------------------------------- index marks */

int DssGetIndexMarkCapacity(u32 handle, u32 *capacity) { return get_capacity(handle, capacity, SIZE_INDEX_MARK); }

int DssGetIndexMarks(u32 handle, u32 *marks, u32 *count, u32 max)
{
	return get_list(handle, OFF_MARKS, 1, SIZE_INDEX_MARK, marks, count, max);
}

int DssSetIndexMarks(u32 handle, const u32 *marks, u32 count)
{
	return set_list(handle, OFF_MARKS, 1, SIZE_INDEX_MARK, marks, count);
}

int DssInsertIndexMark(u32 handle, u32 position)
{
	return insert_list(handle, OFF_MARKS, 1, SIZE_INDEX_MARK, &position);
}

int DssDeleteIndexMark(u32 handle, u32 position)
{
	return delete_list(handle, OFF_MARKS, 1, SIZE_INDEX_MARK, position);
}

/* ---------------------------------------------------------------- optional header */

int DssGetOptionalHeaderInfo(u32 handle, DSSOPTIONALINFO *info)
{
	byte header[HEADER_SIZE];
	if (info == NULL || !load(handle, header))
		return ErrorFail;
	memset(info, 0, sizeof(*info));
	info->PlaybackPosition = read32(header + OFF_PLAYBACK);
	info->Quality = read32(header + OFF_QUALITY);
	info->DssStatus = read32(header + OFF_DSS_STATUS);
	info->PriorityStatus = read32(header + OFF_PRIORITY_STATUS);
	read_string(header, OFF_WORKTYPE, LENGTH_ID, info->WorkTypeID);
	info->OptionItemCapacitiy = SIZE_OPTION_ITEM;
	read_items(header, info->OptionItems, SIZE_OPTION_ITEM);
	info->VerbalCommentCapacitiy = SIZE_VERBAL_COMMENT;
	memset(info->VerbalComments, 0xFF, sizeof(info->VerbalComments));
	list_read(header, OFF_COMMENTS, 2, SIZE_VERBAL_COMMENT, (u32 *)info->VerbalComments, SIZE_VERBAL_COMMENT);
	read_string(header, OFF_NOTES, LENGTH_NOTES, info->Notes);
	return Success;
}

int DssSetOptionalHeaderInfo(u32 handle, const DSSOPTIONALINFO *info)
{
	byte header[HEADER_SIZE];
	u32 items = 0;
	if (info == NULL || !load(handle, header))
		return ErrorFail;
	while (items < SIZE_OPTION_ITEM && info->OptionItems[items].Name[0] != 0)
		items++;
	if (!write_string(header, OFF_WORKTYPE, LENGTH_ID, info->WorkTypeID)
		|| !write_string(header, OFF_NOTES, LENGTH_NOTES, info->Notes)
		|| !write_items(header, info->OptionItems, items))
		return ErrorFail;
	write32(header + OFF_PLAYBACK, info->PlaybackPosition);
	write32(header + OFF_DSS_STATUS, info->DssStatus);
	write32(header + OFF_PRIORITY_STATUS, info->PriorityStatus);
	list_write(header, OFF_COMMENTS, 2, SIZE_VERBAL_COMMENT, (const u32 *)info->VerbalComments,
		list_used((const byte *)info->VerbalComments, 0, 2, SIZE_VERBAL_COMMENT));
	return store(handle, header);
}

int DssGetWorkTypeID(u32 handle, char *text) { return get_string(handle, OFF_WORKTYPE, LENGTH_ID, text); }
int DssSetWorkTypeID(u32 handle, const char *text) { return set_string(handle, OFF_WORKTYPE, LENGTH_ID, text); }
int DssGetQuality(u32 handle, u32 *v) { return get_u32(handle, OFF_QUALITY, v); }
int DssGetDssStatus(u32 handle, u32 *v) { return get_u32(handle, OFF_DSS_STATUS, v); }
int DssSetDssStatus(u32 handle, u32 v) { return set_u32(handle, OFF_DSS_STATUS, v); }
int DssGetPriorityStatus(u32 handle, u32 *v) { return get_u32(handle, OFF_PRIORITY_STATUS, v); }
int DssSetPriorityStatus(u32 handle, u32 v) { return set_u32(handle, OFF_PRIORITY_STATUS, v); }
int DssGetPlaybackPosition(u32 handle, u32 *v) { return get_u32(handle, OFF_PLAYBACK, v); }
int DssSetPlaybackPosition(u32 handle, u32 v) { return set_u32(handle, OFF_PLAYBACK, v); }
int DssGetNotes(u32 handle, char *text) { return get_string(handle, OFF_NOTES, LENGTH_NOTES, text); }
int DssSetNotes(u32 handle, const char *text) { return set_string(handle, OFF_NOTES, LENGTH_NOTES, text); }

int DssGetQualityDetail(u32 handle, DSSQUALITYDETAIL *detail)
{
	byte header[HEADER_SIZE];
	if (detail == NULL || !load(handle, header))
		return ErrorFail;
	detail->Quality = read32(header + OFF_QUALITY);
	detail->Channels = read16(header + OFF_CHANNELS);
	detail->BitsPerSample = read16(header + OFF_BITS);
	detail->SamplesPerSec = read32(header + OFF_SAMPLES);
	detail->BitsPerSec = read32(header + OFF_BIT_RATE);
	return Success;
}

int DssGetOptionItemCapacity(u32 handle, u32 *capacity) { return get_capacity(handle, capacity, SIZE_OPTION_ITEM); }

int DssGetOptionItems(u32 handle, DSSOPTIONITEM *items, u32 *count, u32 max)
{
	byte header[HEADER_SIZE];
	if (items == NULL || count == NULL || !load(handle, header))
		return ErrorFail;
	*count = read_items(header, items, max);
	return Success;
}

int DssSetOptionItems(u32 handle, const DSSOPTIONITEM *items, u32 count)
{
	byte header[HEADER_SIZE];
	if (!load(handle, header) || !write_items(header, items, count))
		return ErrorFail;
	return store(handle, header);
}

/* ---------------------------------------------------------------- verbal comments */

int DssGetVerbalCommentCapacity(u32 handle, u32 *capacity) { return get_capacity(handle, capacity, SIZE_VERBAL_COMMENT); }

int DssGetVerbalComments(u32 handle, DSSVERBALCOMMENT *comments, u32 *count, u32 max)
{
	return get_list(handle, OFF_COMMENTS, 2, SIZE_VERBAL_COMMENT, (u32 *)comments, count, max);
}

int DssSetVerbalComments(u32 handle, const DSSVERBALCOMMENT *comments, u32 count)
{
	return set_list(handle, OFF_COMMENTS, 2, SIZE_VERBAL_COMMENT, (const u32 *)comments, count);
}

int DssInsertVerbalComment(u32 handle, const DSSVERBALCOMMENT *comment)
{
	return comment == NULL ? ErrorFail
		: insert_list(handle, OFF_COMMENTS, 2, SIZE_VERBAL_COMMENT, (const u32 *)comment);
}

int DssDeleteVerbalComment(u32 handle, u32 position)
{
	return delete_list(handle, OFF_COMMENTS, 2, SIZE_VERBAL_COMMENT, position);
}
