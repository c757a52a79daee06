/* Stand-in of the runtime-system SDK: interface of the made-up runtime component CmpLog.
 * A function the component exports to C code has a USE_<function> line. */
#ifndef CMPLOGITF_H
#define CMPLOGITF_H

#include "CmpItf.h"

RTS_RESULT CDECL LogAdd(RTS_HANDLE hLogger, int iClass, const char *pszInfo);
#define USE_LogAdd

RTS_RESULT CDECL LogClear(RTS_HANDLE hLogger);
#define USE_LogClear

#endif
