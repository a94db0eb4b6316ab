/*
 * Participant; id marks owned boxes, color holds its current color.
 */
using System;

namespace FillerEngine
{
    [Serializable]
    public class Player : TObject<Player>
    {        
        public int id { get; set; }
        public int color { get; set; }

        
    }
}
