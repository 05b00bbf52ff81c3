/*
 * Lists four value kinds, numbered zero to three in declaration order.
 */
using System;

namespace Galmevo.EVLibrary.FileImport3D
{
    enum PrototypeType
    {
        Integer,
        ScaledInteger,
        Float,
        String
    }
}
