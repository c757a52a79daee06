/* Stand-in of the runtime-system SDK: interface of the made-up runtime component CmpTime.
 * A function the component exports to C code has a USE_<function> line. */
#ifndef CMPTIMEITF_H
#define CMPTIMEITF_H

#include "CmpItf.h"

unsigned int CDECL TimeGetMs(void);
#define USE_TimeGetMs

unsigned long long CDECL TimeGetUs(void);
#define USE_TimeGetUs

#endif
