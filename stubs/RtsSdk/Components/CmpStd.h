/* Stand-in of the runtime-system SDK: basic types and calling conventions of runtime components. */
#ifndef CMPSTD_H
#define CMPSTD_H

#define CDECL
#define CDECL_EXT
#define STDCALL

typedef int RTS_RESULT;
typedef void *RTS_HANDLE;
#define RTS_INVALID_HANDLE ((RTS_HANDLE)0)

typedef unsigned char RTS_IEC_BOOL;
typedef unsigned char RTS_IEC_BYTE;
typedef unsigned short RTS_IEC_WORD;
typedef unsigned int RTS_IEC_DWORD;
typedef unsigned long long RTS_IEC_LWORD;
typedef signed char RTS_IEC_SINT;
typedef unsigned char RTS_IEC_USINT;
typedef short RTS_IEC_INT;
typedef unsigned short RTS_IEC_UINT;
typedef int RTS_IEC_DINT;
typedef unsigned int RTS_IEC_UDINT;
typedef long long RTS_IEC_LINT;
typedef unsigned long long RTS_IEC_ULINT;
typedef float RTS_IEC_REAL;
typedef double RTS_IEC_LREAL;
typedef char RTS_IEC_STRING;
typedef unsigned short RTS_IEC_WSTRING;
/* TIME, DATE, TIME_OF_DAY and DATE_AND_TIME are 32 bits; the L forms 64 bits. */
typedef unsigned int RTS_IEC_TIME;
typedef unsigned int RTS_IEC_DATE;
typedef unsigned int RTS_IEC_TOD;
typedef unsigned int RTS_IEC_TIME_OF_DAY;
typedef unsigned int RTS_IEC_DT;
typedef unsigned int RTS_IEC_DATE_AND_TIME;
typedef unsigned long long RTS_IEC_LTIME;
typedef unsigned long long RTS_IEC_LDATE;
typedef unsigned long long RTS_IEC_LTOD;
typedef unsigned long long RTS_IEC_LDT;

#endif
