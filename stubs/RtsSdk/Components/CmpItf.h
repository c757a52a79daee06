/* Stand-in of the runtime-system SDK: common part of the component interfaces. */
#ifndef CMPITF_H
#define CMPITF_H

#include "CmpStd.h"
#include "CmpErrors.h"

#endif
