/* Replacement of the parts of MSVC's C and C++ runtime that src/soln.cs calls by DllImport("msvcrt"),
   over glibc, for 64-bit Linux. The build makes libmsvcrt.so from this file. */
#include <stdio.h>
#include <stdlib.h>

void *new(unsigned size) { return malloc(size); }
void *new_array(unsigned size) { return malloc(size); }
void delete(void *ptr) { free(ptr); }
void delete_array(void *ptr) { free(ptr); }

/* MSVC's rand: RAND_MAX is 32767 */
static unsigned long holdrand = 1;
void srand(unsigned seed) { holdrand = seed; }
int rand(void)
{
	holdrand = holdrand * 214013L + 2531011L;
	return (int)((holdrand >> 16) & 0x7fff);
}

/* an ios block keeps its state at +4; no exceptions are ever asked for */
void ios_base_clear(char *self, int state, int reraise) { *(int *)(self + 4) = state; }

/* opens a C FILE from an MSVC open mode: in 0x01, out 0x02, ate 0x04, app 0x08, trunc 0x10, binary 0x20 */
FILE *_Fiopen(const char *filename, int mode)
{
	static const int modes[] = { 0x01, 0x02, 0x12, 0x0a, 0x03, 0x13, 0x0b };
	static const char *names[] = { "r", "w", "w", "a", "r+", "w+", "a+" };
	char name[4];
	int n;
	for (n = 0; n < 7 && modes[n] != (mode & ~0x24); n++)
		;
	if (n == 7)
		return NULL;
	snprintf(name, sizeof name, "%s%s", names[n], (mode & 0x20) ? "b" : "");
	FILE *file = fopen(filename, name);
	if (file != NULL && (mode & 0x04) && fseek(file, 0, SEEK_END) != 0) {
		fclose(file);
		return NULL;
	}
	return file;
}

/* the C library's stdin, stdout and stderr by number */
FILE *__acrt_iob_func(unsigned index) { return index == 0 ? stdin : index == 1 ? stdout : stderr; }

/* a number from text, times ten to the exponent */
double _Stod(const char *str, char **end, int exponent)
{
	double value = strtod(str, end);
	for (; exponent > 0; exponent--) value *= 10;
	for (; exponent < 0; exponent++) value /= 10;
	return value;
}
