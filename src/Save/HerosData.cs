/*
 * Holds the saved list of Hero records and has no logic.
 */
using System.Collections.Generic;

using SelvaTec.Common;

namespace SelvaTec.Save
{
    public class HerosData
    {
        public List<Hero> hero;
    }
}
