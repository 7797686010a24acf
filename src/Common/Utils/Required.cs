/*
 * Attribute with no members, so it acts purely as a marker.
 */
using System;

namespace Common.Utils
{
    public class Required : Attribute
    {
    }
}
