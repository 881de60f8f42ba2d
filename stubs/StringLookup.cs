// Stand-in: the product's hidden string table, which is not part of this source.
// Its strings are not decoded, replaced or guessed here: every call throws.
using System;

namespace ResourceStrings
{
    public static class StringLookup
    {
        public static string GetString(int id)
        {
            throw new NotSupportedException("The hidden string table (string " + id + ") is not part of this source.");
        }
    }
}
