/* Stand-in of the runtime-system SDK: interface of the made-up runtime component CmpMem.
 * A function the component exports to C code has a USE_<function> line. */
#ifndef CMPMEMITF_H
#define CMPMEMITF_H

#include "CmpItf.h"

void * CDECL MemAlloc(unsigned int ulSize, RTS_RESULT *pResult);
#define USE_MemAlloc

RTS_RESULT CDECL MemFree(void *pMemory);
#define USE_MemFree

#endif
