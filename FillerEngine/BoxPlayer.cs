/*
 * Ownership tag on a Box, holding the owning player's id.
 */
using System;

namespace FillerEngine
{
    [Serializable]
    public class BoxPlayer : TObject<BoxPlayer>
    {
        public int id { get; set; } = 0;
    }
}
